// Stand-in for NGUI's UIAtlas: the material its sprites are drawn with and the sprites it holds. Art is missing, so an
// atlas is blank: it answers every sprite name with a blank sprite and lists none.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	public class Sprite
	{
		public string name;
	}

	static UIAtlas s_Blank;

	/// <summary>The atlas a sprite has before the game gives it one: the one its missing prefab had.</summary>
	public static UIAtlas blank
	{
		get
		{
			if (s_Blank == null) s_Blank = ((GameObject)Resources.Load("NGUI/BlankAtlas")).GetComponent<UIAtlas>();
			return s_Blank;
		}
	}

	public Material spriteMaterial { get; set; } = new Material(Shader.Find("Unlit/Transparent Colored"));
	public List<Sprite> spriteList { get; set; } = new List<Sprite>();

	public Sprite GetSprite(string name)
	{
		foreach (Sprite s in spriteList) if (s.name == name) return s;
		return new Sprite { name = name };
	}
}
