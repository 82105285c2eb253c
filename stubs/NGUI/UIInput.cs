// Stand-in for NGUI's UIInput: a text field; its text is what was typed, and its default text what it shows when empty.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public string text { get; set; } = "";
	public string defaultText { get; set; } = "";
}
