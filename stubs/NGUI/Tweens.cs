// Replaces the NGUI UI kit's tweens: while enabled a tween advances in unscaled time, writes its
// value and reaches `to` after `duration`.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1;
	public AnimationCurve animationCurve;
	float factor;

	void Update()
	{
		factor = duration > 0 ? factor + Engine.FrameTime / duration : 1;
		if (factor >= 1)
		{
			factor = 1;
			enabled = false;
		}
		Sample(factor);
	}

	public void ResetToBeginning()
	{
		factor = 0;
		Sample(0);
	}

	public void PlayForward() { enabled = true; }

	protected abstract void Sample(float t);

	/// <summary>Adds or reuses the tween on go, lets set give it its values, and plays it from the start.</summary>
	protected static T Begin<T>(GameObject go, float duration, System.Action<T> set) where T : UITweener, new()
	{
		T tw = go.GetComponent<T>() ?? go.AddComponent<T>();
		set(tw);
		tw.duration = duration;
		tw.factor = 0;
		tw.enabled = duration > 0;
		if (duration <= 0) tw.Sample(1);
		return tw;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	protected override void Sample(float t) { transform.localScale = Vector3.Lerp(from, to, t); }

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		return Begin<TweenScale>(go, duration, tw => { tw.from = go.transform.localScale; tw.to = scale; });
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	protected override void Sample(float t) { transform.localPosition = Vector3.Lerp(from, to, t); }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		return Begin<TweenPosition>(go, duration, tw => { tw.from = go.transform.localPosition; tw.to = pos; });
	}
}

/// <summary>Fades the rect on its object: a panel or a widget.</summary>
public class TweenAlpha : UITweener
{
	public float from = 1, to = 1;
	UIRect Rect { get { return GetComponent<UIRect>(); } }
	protected override void Sample(float t) { if (Rect != null) Rect.alpha = Mathf.Lerp(from, to, t); }

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		UIRect rect = go.GetComponent<UIRect>();
		return Begin<TweenAlpha>(go, duration, tw => { tw.from = rect != null ? rect.alpha : 1; tw.to = alpha; });
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white, to = Color.white;
	protected override void Sample(float t) { GetComponent<UIWidget>().color = Color.Lerp(from, to, t); }
}
