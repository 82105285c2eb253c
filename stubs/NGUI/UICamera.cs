// Stand-in for NGUI's UICamera: the camera that turns touches into events; currentTouch is the last touch.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		/// <summary>Where the touch is, in screen pixels.</summary>
		public Vector2 pos;
		/// <summary>How far it moved since it began.</summary>
		public Vector2 totalDelta;
	}

	public static MouseOrTouch currentTouch;
}
