// Stand-in for NGUI's UIFont: a font that can hand its labels over to a replacement font.
using UnityEngine;

public class UIFont : MonoBehaviour
{
	public UIFont replacement { get; set; }
}
