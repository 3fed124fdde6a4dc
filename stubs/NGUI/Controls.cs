// Part of the NGUI replacement (stand-in for the NGUI asset): buttons, toggles, inputs, sliders, touch state, helpers.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour { }

public class UIButtonColor : UIWidgetContainer { }

public class UIButton : UIButtonColor
{
	Sprite mNormal2D;

	// The sprite the button shows when idle; it is put on the button's own UI2DSprite.
	public Sprite normalSprite2D
	{
		get { return mNormal2D; }
		set
		{
			mNormal2D = value;
			UI2DSprite sprite = GetComponent<UI2DSprite>();
			if (sprite != null) sprite.sprite2D = value;
		}
	}
}

// The press offset of a button; it provides the TweenPosition on its object that plays the move.
public class UIButtonOffset : MonoBehaviour
{
	protected void Awake()
	{
		if (GetComponent<TweenPosition>() == null) gameObject.AddComponent<TweenPosition>().enabled = false;
	}
}

public class UIToggle : UIWidgetContainer
{
	// Toggles sharing a non-zero group act as radio buttons.
	public int group;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	bool mValue;

	public bool value { get { return mValue; } set { Set(value, true); } }

	public void Set(bool state, bool notify = true)
	{
		if (mValue == state) return;
		mValue = state;
		if (state && group != 0)
		{
			foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(UIToggle)))
			{
				UIToggle other = (UIToggle)o;
				if (other != this && other.group == group) other.Set(false, notify);
			}
		}
		if (notify) EventDelegate.Execute(onChange);
	}
}

public class UIInput : MonoBehaviour
{
	// The label that shows what was typed.
	public UILabel label;
	string mValue = "";

	public string value
	{
		get { return mValue; }
		set
		{
			mValue = value ?? "";
			if (label != null) label.text = mValue;
		}
	}
}

public class UIProgressBar : UIWidgetContainer
{
	public delegate void OnDragFinished();
	public OnDragFinished onDragFinished;
	float mValue = 1f;

	public float value { get { return mValue; } set { mValue = Math.Max(0f, Math.Min(1f, value)); } }

	// NGUI's press message: the touch holds the bar while pressed, and releasing it ends a drag.
	protected void OnPress(bool isPressed)
	{
		UICamera.currentTouch.pressed = isPressed ? gameObject : null;
		if (!isPressed && onDragFinished != null) onDragFinished();
	}
}

public class UISlider : UIProgressBar { }

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 pos;
		public GameObject pressed;
	}

	public static MouseOrTouch currentTouch = new MouseOrTouch();
	public static Camera currentCamera;

	protected void Awake() { currentCamera = GetComponent<Camera>(); }

	public static bool IsPressed(GameObject go) { return go != null && currentTouch.pressed == go; }
}

public class EventDelegate
{
	public delegate void Callback();
	readonly Callback mCall;

	public EventDelegate(Callback call) { mCall = call; }

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate d in list.ToArray())
		{
			if (d != null && d.mCall != null) d.mCall();
		}
	}
}

public static class NGUITools
{
	public static T FindInParents<T>(Transform trans) where T : Component
	{
		for (; trans != null; trans = trans.parent)
		{
			T comp = trans.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	public static void SetChildLayer(Transform t, int layer)
	{
		for (int i = 0; i < t.childCount; i++)
		{
			Transform child = t.GetChild(i);
			child.gameObject.layer = layer;
			SetChildLayer(child, layer);
		}
	}

	internal static Vector3[] Corners(Transform t, float cx, float cy, float hx, float hy)
	{
		return new Vector3[] {
			t.TransformPoint(new Vector3(cx - hx, cy - hy, 0f)), t.TransformPoint(new Vector3(cx - hx, cy + hy, 0f)),
			t.TransformPoint(new Vector3(cx + hx, cy + hy, 0f)), t.TransformPoint(new Vector3(cx + hx, cy - hy, 0f)) };
	}

	// Bounds of the active widgets under root, in the space of rel; false when there are none.
	internal static bool CalcBounds(Transform rel, Transform root, out Vector3 min, out Vector3 max)
	{
		min = new Vector3(float.MaxValue, float.MaxValue, 0f);
		max = new Vector3(float.MinValue, float.MinValue, 0f);
		bool any = false;
		foreach (UIWidget w in root.GetComponentsInChildren<UIWidget>())
		{
			if (!w.gameObject.activeInHierarchy) continue;
			foreach (Vector3 c in w.worldCorners)
			{
				Vector3 p = rel.InverseTransformPoint(c);
				min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), 0f);
				max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), 0f);
				any = true;
			}
		}
		return any;
	}
}
