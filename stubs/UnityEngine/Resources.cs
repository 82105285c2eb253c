// Stand-in for Unity's Resources and TextAsset: a text file under Assets/Resources is a TextAsset;
// any other path is a blank placeholder prefab (with the parts its <path>.prefab file lists, see PrefabLayout).
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] m_Bytes;
		public TextAsset(string name, byte[] bytes) { this.name = name; m_Bytes = bytes; }
		public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }
		public override string ToString() { return text; }
	}

	public static class Resources
	{
		static readonly string[] s_TextExtensions = { ".txt", ".xml", ".bytes", ".json", ".csv" };
		static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			if (path == null) return null;
			if (s_Loaded.TryGetValue(path, out Object loaded) && loaded) return loaded;
			Object result = null;
			string basePath = Path.Combine(EngineLoop.AssetsPath ?? "", "Resources", path);
			foreach (string ext in s_TextExtensions)
			{
				if (File.Exists(basePath + ext))
				{
					result = new TextAsset(Path.GetFileName(path), File.ReadAllBytes(basePath + ext));
					break;
				}
			}
			if (result == null) PrefabLayout.Apply((GameObject)(result = EngineLoop.CreatePlaceholderPrefab(Path.GetFileName(path))), basePath + ".prefab");
			s_Loaded[path] = result;
			return result;
		}

		public static T Load<T>(string path) where T : Object { return Load(path) as T; }

		public static void UnloadUnusedAssets() { }
	}
}
