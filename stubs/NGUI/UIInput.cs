// Stand-in for NGUI's UIInput: a text field; its text is what was typed (shown on its label when it has one),
// and its default text what it shows when empty.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public UILabel label;
	string mText = "";

	public string text
	{
		get { return label != null ? label.text : mText; }
		set { if (label != null) label.text = value; else mText = value; }
	}

	public string defaultText { get; set; } = "";
}
