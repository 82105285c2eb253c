// Stand-in for NGUI's UIWidget, the base of the things it draws: it keeps color, alpha, pivot and material; nothing is drawn.
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	protected Material mMat;
	Color mColor = Color.white;

	public Color color { get { return mColor; } set { mColor = value; } }
	public float alpha { get { return mColor.a; } set { Color c = mColor; c.a = value; mColor = c; } }
	public Pivot pivot { get; set; } = Pivot.Center;
	public virtual Material material { get { return mMat; } set { mMat = value; } }

	public Texture mainTexture
	{
		get { Material mat = material; return mat != null ? mat.mainTexture : null; }
		set
		{
			if (material == null) material = new Material(Shader.Find("Unlit/Transparent Colored"));
			material.mainTexture = value;
		}
	}

	/// <summary>The printed size in units of the widget's scale.</summary>
	public virtual Vector2 relativeSize { get { return Vector2.one; } }

	/// <summary>Blank art has no pixel size, so the widget keeps its size.</summary>
	public virtual void MakePixelPerfect() { }
}
