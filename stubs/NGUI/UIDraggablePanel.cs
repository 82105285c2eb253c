// Stand-in for NGUI's UIDraggablePanel: a panel whose content is dragged; it goes back to where it started.
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
	Vector3 mStartPosition;
	Vector4 mStartClip;

	void Awake()
	{
		mStartPosition = transform.localPosition;
		UIPanel[] panels = GetComponents<UIPanel>();
		if (panels.Length > 0) mStartClip = panels[0].clipRange;
	}

	public void ResetPosition() { SetDragAmount(0f, 0f, true); }

	/// <summary>Without art the content's bounds are unknown, so every amount is the start.</summary>
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		transform.localPosition = mStartPosition;
		UIPanel[] panels = GetComponents<UIPanel>();
		if (panels.Length > 0) panels[0].clipRange = mStartClip;
	}
}
