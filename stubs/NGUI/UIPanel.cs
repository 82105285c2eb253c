// Stand-in for NGUI's UIPanel (with this game's CheckVisibility): the clip area of the widgets below it and their alpha.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	Vector4 mClipRange;
	int mClipFrame = Time.frameCount;

	public float alpha { get; set; } = 1f;

	/// <summary>Center (x, y) and size (z, w) of the clip area in the panel's space; zero size clips nothing.</summary>
	public Vector4 clipRange { get { return mClipRange; } set { mClipRange = value; mClipFrame = Time.frameCount; } }

	/// <summary>The game's addition: true in the frame the panel was made, refreshed or its clip area moved, and the next.</summary>
	public bool CheckVisibility { get { return Time.frameCount - mClipFrame <= 1; } }

	public void Refresh() { mClipFrame = Time.frameCount; }

	public bool IsVisible(Vector3 worldPos)
	{
		if (mClipRange.z <= 0f || mClipRange.w <= 0f) return true;
		Vector3 p = transform.InverseTransformPoint(worldPos);
		return Mathf.Abs(p.x - mClipRange.x) <= mClipRange.z / 2f && Mathf.Abs(p.y - mClipRange.y) <= mClipRange.w / 2f;
	}

	public bool IsVisible(UIWidget w) { return IsVisible(w.transform.position); }

	/// <summary>The panel the object belongs to; without one, a new panel on its topmost parent, as NGUI does.</summary>
	public static UIPanel Find(Transform trans)
	{
		Transform origin = trans;
		for (; ; trans = trans.parent)
		{
			UIPanel[] panels = trans.GetComponents<UIPanel>();
			if (panels.Length > 0) return panels[0];
			if (trans.parent == null) break;
		}
		return trans != origin ? trans.gameObject.AddComponent<UIPanel>() : null;
	}
}
