// Stand-in for NGUI's UITexture: a widget showing a whole texture (blank, as all missing art is), with its shader and uv rect.
using UnityEngine;

public class UITexture : UIWidget
{
	public UITexture() { mMat = new Material(Shader.Find("Unlit/Texture")) { mainTexture = new Texture() }; }

	public Rect uvRect { get; set; } = new Rect(0f, 0f, 1f, 1f);
	public Shader shader { get { return material.shader; } set { material.shader = value; } }
}
