// Stand-in for Unity's AssetBundle: a zip whose entries are its assets; a text entry is a TextAsset named
// by its file name, any other entry a blank placeholder prefab.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		static readonly string[] s_TextExtensions = { ".txt", ".xml", ".bytes", ".json", ".csv" };

		/// <summary>By entry path without extension, e.g. "Data/aloaduse/string".</summary>
		readonly Dictionary<string, Object> m_Assets = new Dictionary<string, Object>();

		internal AssetBundle(byte[] bytes)
		{
			using (ZipArchive zip = new ZipArchive(new MemoryStream(bytes)))
			{
				foreach (ZipArchiveEntry entry in zip.Entries)
				{
					if (entry.Name == string.Empty)
						continue;
					string name = Path.GetFileNameWithoutExtension(entry.Name);
					Object asset;
					if (Array.IndexOf(s_TextExtensions, Path.GetExtension(entry.Name).ToLowerInvariant()) >= 0)
					{
						MemoryStream data = new MemoryStream();
						using (Stream stream = entry.Open()) stream.CopyTo(data);
						asset = new TextAsset(name, data.ToArray());
					}
					else
						asset = EngineLoop.CreatePlaceholderPrefab(name);
					m_Assets[Path.ChangeExtension(entry.FullName, null)] = asset;
				}
			}
		}

		public Object Load(string name)
		{
			Object asset;
			m_Assets.TryGetValue(name, out asset);
			return asset;
		}

		public Object[] LoadAll() { return new List<Object>(m_Assets.Values).ToArray(); }

		/// <summary>The bundle loads nothing more; assets already loaded stay usable.</summary>
		public void Unload(bool unloadAllLoadedObjects) { m_Assets.Clear(); }
	}
}
