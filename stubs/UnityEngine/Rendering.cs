// Stand-in for Unity's drawing types (Shader, Material, Texture, RenderTexture, Graphics, Matrix4x4, Renderer):
// plain holders of the values the game sets; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader, so this never returns null, while Unity returns null for a
		/// shader it cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();
		readonly HashSet<string> m_Keywords = new HashSet<string>();

		Material() { }
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			color = source.color;
			m_Values = new Dictionary<string, object>(source.m_Values);
			m_Keywords = new HashSet<string>(source.m_Keywords);
		}

		public Shader shader { get; set; }
		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		public void SetTexture(string name, Texture value) { m_Values[name] = value; }
		public Texture GetTexture(string name) { return m_Values.TryGetValue(name, out object v) ? v as Texture : null; }
		public void SetFloat(string name, float value) { m_Values[name] = value; }
		public float GetFloat(string name) { return m_Values.TryGetValue(name, out object v) && v is float f ? f : 0f; }
		public void SetVector(string name, Vector4 value) { m_Values[name] = value; }
		public void SetMatrix(string name, Matrix4x4 value) { m_Values[name] = value; }
		public void EnableKeyword(string keyword) { m_Keywords.Add(keyword); }
		public void DisableKeyword(string keyword) { m_Keywords.Remove(keyword); }
	}

	public enum FilterMode { Point = 0, Bilinear = 1 }
	public enum TextureWrapMode { Repeat = 0 }
	public enum RenderTextureFormat { ARGB32 = 0, RGB565 = 4 }

	public class Texture : Object
	{
		public TextureWrapMode wrapMode { get; set; }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public int anisoLevel { get; set; } = 1;
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
		public int width { get; set; }
		public int height { get; set; }
		public int depth { get; set; }
		public RenderTextureFormat format { get; set; }
	}

	public static class Graphics
	{
		/// <summary>
		/// Both overloads do nothing, so dest keeps what it held, while Unity copies source into
		/// dest, through mat's shader in the second overload.
		/// </summary>
		public static void Blit(Texture source, RenderTexture dest) { }
		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
	}

	/// <summary>Holds a translation only: the stand-in's cameras do not turn.</summary>
	public struct Matrix4x4
	{
		public Vector3 translation;
		public Matrix4x4 inverse { get { return new Matrix4x4 { translation = -translation }; } }
	}

	public class Renderer : Component
	{
		Material[] m_Materials = new Material[] { new Material((Shader)null) };
		Renderer m_MaterialOwner;

		public Material sharedMaterial { get { return m_Materials.Length > 0 ? m_Materials[0] : null; } set { m_Materials = new Material[] { value }; } }
		public Material[] sharedMaterials { get { return m_Materials; } set { m_Materials = value; } }
		public Material[] materials { get { return m_Materials; } set { m_Materials = value; } }
		/// <summary>As in Unity, the first use gives this renderer a copy of its shared material of its own.</summary>
		public Material material
		{
			get
			{
				if (m_MaterialOwner != this)
				{
					// The copy keeps the shared material's name, while Unity appends " (Instance)"
					// to it.
					m_Materials = new Material[] { new Material(sharedMaterial) };
					m_MaterialOwner = this;
				}
				return m_Materials[0];
			}
		}
	}
}
