// Stand-in for NGUI's UISprite (with this game's CustomInner and GetSize): it keeps its atlas, sprite name and fill.
using UnityEngine;

public class UISprite : UIWidget
{
	UIAtlas mAtlas = UIAtlas.blank;

	public string spriteName { get; set; }
	public float fillAmount { get; set; } = 1f;
	/// <summary>The game's addition: the part of the sprite that is shown, in pixels.</summary>
	public Rect CustomInner { get; set; }

	/// <summary>Setting the atlas also takes its material, as NGUI does.</summary>
	public UIAtlas atlas
	{
		get { return mAtlas; }
		set { if (mAtlas != value) { mAtlas = value; mMat = value != null ? value.spriteMaterial : null; } }
	}

	public override Material material
	{
		get { return mMat != null ? mMat : mAtlas != null ? mAtlas.spriteMaterial : null; }
		set { mMat = value; }
	}

	/// <summary>The game's addition: the sprite's size in pixels. Blank art is as large as the widget is scaled.</summary>
	public Vector2 GetSize() { return new Vector2(transform.localScale.x, transform.localScale.y); }
}
