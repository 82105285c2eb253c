// Stand-in for NGUI's UITweener: each frame moves a value from its start towards its end over duration seconds, then
// ends on the end value and turns itself off.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	float mFactor;

	void Update()
	{
		mFactor += duration > 0f ? Time.deltaTime / duration : 1f;
		if (mFactor >= 1f)
		{
			mFactor = 1f;
			OnUpdate(1f);
			enabled = false;
		}
		else OnUpdate(mFactor);
	}

	/// <summary>Back to the start value.</summary>
	public void Reset()
	{
		mFactor = 0f;
		OnUpdate(0f);
	}

	protected abstract void OnUpdate(float factor);

	/// <summary>The widget the tween drives (alpha, color), if there is one.</summary>
	protected UIWidget Widget()
	{
		UIWidget[] widgets = GetComponentsInChildren<UIWidget>(true);
		return widgets.Length > 0 ? widgets[0] : null;
	}
}
