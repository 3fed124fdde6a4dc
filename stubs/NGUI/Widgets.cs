// Part of the NGUI replacement (stand-in for the NGUI asset): widgets and panels, kept as data, no rendering.
using System;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
	public abstract Vector3[] worldCorners { get; }
	// No anchors exist in the replacement, so there is nothing to recompute.
	public void ResetAndUpdateAnchors() { }
}

public class UIWidget : UIRect
{
	public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }
	public AspectRatioSource keepAspectRatio;
	Color mColor = Color.white;
	int mWidth = 100, mHeight = 100;
	float mAspect = 1f;

	public Color color { get { return mColor; } set { mColor = value; } }
	public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public int depth { get; set; }
	public int width
	{
		get { return mWidth; }
		set { SetSize(value, keepAspectRatio == AspectRatioSource.BasedOnWidth ? (int)Math.Round(value / mAspect) : mHeight); }
	}
	public int height
	{
		get { return mHeight; }
		set { SetSize(keepAspectRatio == AspectRatioSource.BasedOnHeight ? (int)Math.Round(value * mAspect) : mWidth, value); }
	}
	// Corners 0..3: bottom-left, top-left, top-right, bottom-right, around the widget's centre.
	public override Vector3[] worldCorners { get { return NGUITools.Corners(transform, 0f, 0f, mWidth * 0.5f, mHeight * 0.5f); } }

	public virtual void MakePixelPerfect() { }

	protected void SetSize(int w, int h)
	{
		mWidth = w;
		mHeight = h;
		if (keepAspectRatio == AspectRatioSource.Free && h > 0) mAspect = (float)w / h;
	}
}

public class UIBasicSprite : UIWidget
{
	float mFill = 1f;
	public float fillAmount { get { return mFill; } set { mFill = Math.Max(0f, Math.Min(1f, value)); } }
}

public class UISprite : UIBasicSprite
{
	public string spriteName { get; set; }
}

public class UI2DSprite : UIBasicSprite
{
	public Sprite sprite2D { get; set; }

	// Native size: the sprite's own rectangle.
	public override void MakePixelPerfect()
	{
		if (sprite2D == null) return;
		Rect r = sprite2D.rect;
		SetSize((int)Math.Round(r.width), (int)Math.Round(r.height));
	}
}

public class UILabel : UIWidget
{
	string mText = "";
	public string text { get { return mText; } set { mText = value ?? ""; } }
	public int fontSize { get; set; } = 16;
}

public class UIPanel : UIRect
{
	public delegate void OnClippingMoved(UIPanel panel);
	public OnClippingMoved onClipMove;
	float mAlpha = 1f;
	Vector2 mOffset;

	public override float alpha { get { return mAlpha; } set { mAlpha = Math.Max(0f, Math.Min(1f, value)); } }
	public int depth { get; set; }
	// x, y: centre, z, w: size; a zero size clips nothing and covers the screen.
	public Vector4 baseClipRegion { get; set; }
	public Vector2 clipOffset
	{
		get { return mOffset; }
		set
		{
			if (mOffset.x == value.x && mOffset.y == value.y) return;
			mOffset = value;
			if (onClipMove != null) onClipMove(this);
		}
	}
	// The visible region in the panel's own space, offset included.
	internal Vector4 region
	{
		get
		{
			Vector4 r = baseClipRegion;
			return new Vector4(r.x + mOffset.x, r.y + mOffset.y, r.z > 0f ? r.z : Screen.width, r.w > 0f ? r.w : Screen.height);
		}
	}
	public override Vector3[] worldCorners { get { Vector4 r = region; return NGUITools.Corners(transform, r.x, r.y, r.z * 0.5f, r.w * 0.5f); } }
}

// Carries an animated alpha value over to the widget or panel on the same object.
public class AnimatedAlpha : MonoBehaviour
{
	public float alpha = 1f;

	protected void OnEnable() { Update(); }

	protected void Update()
	{
		UIRect rect = GetComponent<UIRect>();
		if (rect != null) rect.alpha = alpha;
	}
}

// Reveals the text of the label on the same object a few characters at a time, in game time.
public class TypewriterEffect : MonoBehaviour
{
	public int charsPerSecond = 20;
	string mFull, mShown;
	float mTime;

	protected void OnEnable() { ResetToBeginning(); }

	public void ResetToBeginning()
	{
		UILabel label = GetComponent<UILabel>();
		if (label == null) return;
		if (mFull == null || label.text != mShown) mFull = label.text;
		mTime = 0f;
		Show(label, 0);
	}

	public void Finish()
	{
		UILabel label = GetComponent<UILabel>();
		if (label != null && mFull != null) Show(label, mFull.Length);
	}

	protected void Update()
	{
		UILabel label = GetComponent<UILabel>();
		if (label == null || mFull == null) return;
		if (label.text != mShown)
		{
			ResetToBeginning();
			return;
		}
		mTime += Time.deltaTime;
		Show(label, (int)Math.Min(mFull.Length, mTime * charsPerSecond));
	}

	void Show(UILabel _label, int _count)
	{
		mShown = _label.text = mFull.Substring(0, _count);
		if (_count >= mFull.Length) mFull = null;
	}
}
