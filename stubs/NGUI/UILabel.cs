// Stand-in for NGUI's UILabel (with this game's m_Gap and m_nStringID): it keeps its text.
using UnityEngine;

public class UILabel : UIWidget
{
	string mText = "";

	/// <summary>The game's addition: the spacing between characters (x) and lines (y).</summary>
	public Vector2 m_Gap;
	/// <summary>The game's addition: the id of the string table entry the label shows; 0 is none.</summary>
	public int m_nStringID;

	public string text { get { return mText; } set { mText = value ?? ""; } }

	/// <summary>One unit a character of the longest line wide and one a line high, as a fixed-width font prints.</summary>
	public override Vector2 relativeSize
	{
		get
		{
			if (mText.Length == 0) return Vector2.one;
			string[] lines = mText.Split('\n');
			int width = 0;
			foreach (string line in lines) width = Mathf.Max(width, line.Length);
			return new Vector2(width, lines.Length);
		}
	}
}
