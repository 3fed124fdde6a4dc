// Part of the NGUI replacement (stand-in for the NGUI asset): tweens and the panel spring, run in game time.
using System;
using UnityEngine;

/// <summary>
/// Moves each tween from factor 0 to 1 in a straight line after its delay, then disables it. Unlike
/// NGUI's UITweener, this stub has no animation curve, no loop or ping-pong style and no onFinished
/// callbacks. Its PlayForward only re-enables the tween and sets no play direction.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
	public float delay;
	public float duration = 1f;
	float mFactor, mElapsed;

	protected static T Begin<T>(GameObject go, float duration, float delay) where T : UITweener
	{
		T tw = go.GetComponent<T>();
		if (tw == null) tw = go.AddComponent<T>();
		tw.duration = duration;
		tw.delay = delay;
		tw.mFactor = 0f;
		tw.mElapsed = 0f;
		tw.enabled = true;
		return tw;
	}

	// A tween with no duration jumps to its end at once.
	protected static T Finish<T>(T tw) where T : UITweener
	{
		if (tw.duration <= 0f && tw.delay <= 0f)
		{
			tw.mFactor = 1f;
			tw.Sample(1f, true);
			tw.enabled = false;
		}
		return tw;
	}

	protected void Update()
	{
		mElapsed += Time.deltaTime;
		if (mElapsed <= delay) return;
		mFactor = duration > 0f ? Math.Min(1f, mFactor + Time.deltaTime / duration) : 1f;
		Sample(mFactor, mFactor >= 1f);
		if (mFactor >= 1f) enabled = false;
	}

	public void PlayForward() { enabled = true; }

	public void ResetToBeginning()
	{
		mFactor = 0f;
		mElapsed = 0f;
		Sample(0f, false);
	}

	public void Sample(float factor, bool isFinished)
	{
		OnUpdate(Math.Max(0f, Math.Min(1f, factor)), isFinished);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	protected static float Lerp(float a, float b, float f) { return f >= 1f ? b : a + (b - a) * f; }

	protected static Vector3 Lerp(Vector3 a, Vector3 b, float f)
	{
		return f >= 1f ? b : new Vector3(Lerp(a.x, b.x, f), Lerp(a.y, b.y, f), Lerp(a.z, b.z, f));
	}
}

// Fades the widget or panel on its object; with neither, it keeps the alpha itself.
public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;
	float mOwn = 1f;

	float value
	{
		get { UIRect r = GetComponent<UIRect>(); return r != null ? r.alpha : mOwn; }
		set { UIRect r = GetComponent<UIRect>(); if (r != null) r.alpha = value; else mOwn = value; }
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha, float delay = 0f)
	{
		TweenAlpha tw = Begin<TweenAlpha>(go, duration, delay);
		tw.from = tw.value;
		tw.to = alpha;
		return Finish(tw);
	}

	protected override void OnUpdate(float factor, bool isFinished) { value = Lerp(from, to, factor); }
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition tw = Begin<TweenPosition>(go, duration, 0f);
		tw.from = go.transform.localPosition;
		tw.to = pos;
		return Finish(tw);
	}

	protected override void OnUpdate(float factor, bool isFinished) { transform.localPosition = Lerp(from, to, factor); }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale tw = Begin<TweenScale>(go, duration, 0f);
		tw.from = go.transform.localScale;
		tw.to = scale;
		return Finish(tw);
	}

	protected override void OnUpdate(float factor, bool isFinished) { transform.localScale = Lerp(from, to, factor); }
}

// Springs a panel's object to a local position, moving its clip offset the other way so the
// visible region stays put while the content moves; it disables itself on arrival.
[RequireComponent(typeof(UIPanel))]
public class SpringPanel : MonoBehaviour
{
	Vector3 mTarget;
	float mStrength = 10f;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.mTarget = pos;
		sp.mStrength = strength;
		sp.enabled = true;
		return sp;
	}

	protected void Update()
	{
		Vector3 before = transform.localPosition;
		float k = 1f - (float)Math.Exp(-mStrength * Time.deltaTime);
		Vector3 after = Vector3.Lerp(before, mTarget, k);
		if (Vector3.Distance(after, mTarget) < 0.01f)
		{
			after = mTarget;
			enabled = false;
		}
		transform.localPosition = after;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null) panel.clipOffset = new Vector2(panel.clipOffset.x - (after.x - before.x), panel.clipOffset.y - (after.y - before.y));
	}
}
