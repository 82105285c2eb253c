// Stand-in for NGUI's tweens: TweenPosition, TweenScale, TweenRotation (of the transform), TweenAlpha and TweenColor
// (of the widget, or held when there is none).
using UnityEngine;

/// <summary>
/// Each tween lerps from its from to its to by the factor UITweener passes; alpha and color set the
/// first widget on or below the object, else a held field.
/// </summary>
public class TweenPosition : UITweener
{
	public Vector3 from, to;
	public Vector3 position { get { return transform.localPosition; } set { transform.localPosition = value; } }
	protected override void OnUpdate(float factor) { position = Vector3.Lerp(from, to, factor); }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	public Vector3 scale { get { return transform.localScale; } set { transform.localScale = value; } }
	protected override void OnUpdate(float factor) { scale = Vector3.Lerp(from, to, factor); }
}

public class TweenRotation : UITweener
{
	public Vector3 from, to;
	public Quaternion rotation { get { return transform.localRotation; } set { transform.localRotation = value; } }
	protected override void OnUpdate(float factor) { rotation = Quaternion.Euler(Vector3.Lerp(from, to, factor)); }
}

public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;
	float mAlpha = 1f;

	public float alpha
	{
		get { UIWidget w = Widget(); return w != null ? w.alpha : mAlpha; }
		set { UIWidget w = Widget(); if (w != null) w.alpha = value; else mAlpha = value; }
	}

	protected override void OnUpdate(float factor) { alpha = Mathf.Lerp(from, to, factor); }
}

public class TweenColor : UITweener
{
	public Color from = Color.white, to = Color.white;
	Color mColor = Color.white;

	public Color color
	{
		get { UIWidget w = Widget(); return w != null ? w.color : mColor; }
		set { UIWidget w = Widget(); if (w != null) w.color = value; else mColor = value; }
	}

	protected override void OnUpdate(float factor) { color = Color.Lerp(from, to, factor); }
}
