// Part of the NGUI replacement (stand-in for the NGUI asset): grids, tables, scroll views, wrap content, centring.
using System;
using System.Collections.Generic;
using UnityEngine;

// Lays its active children out in rows of cells, left to right, top to bottom.
public class UIGrid : UIWidgetContainer
{
	public int maxPerLine;
	public float cellWidth = 200f, cellHeight = 200f;

	protected void Start() { Reposition(); }

	public List<Transform> GetChildList()
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (child.gameObject.activeSelf) list.Add(child);
		}
		return list;
	}

	public virtual void Reposition()
	{
		List<Transform> list = GetChildList();
		for (int i = 0; i < list.Count; i++)
		{
			int col = maxPerLine > 0 ? i % maxPerLine : i, row = maxPerLine > 0 ? i / maxPerLine : 0;
			list[i].localPosition = new Vector3(col * cellWidth, -row * cellHeight, list[i].localPosition.z);
		}
	}

	public static int SortHorizontal(Transform a, Transform b) { return a.localPosition.x.CompareTo(b.localPosition.x); }

	public static int SortVertical(Transform a, Transform b) { return b.localPosition.y.CompareTo(a.localPosition.y); }
}

// Stacks its active children by the bounds of their widgets, `columns` to a row, from the top-left.
public class UITable : UIWidgetContainer
{
	public int columns = 1;

	protected void Start() { Reposition(); }

	public virtual void Reposition()
	{
		float x = 0f, y = 0f, rowHeight = 0f;
		int col = 0;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			Vector3 min, max;
			if (!child.gameObject.activeSelf || !NGUITools.CalcBounds(transform, child, out min, out max)) continue;
			Vector3 p = child.localPosition;
			child.localPosition = new Vector3(p.x + x - min.x, p.y + y - max.y, p.z);
			x += max.x - min.x;
			rowHeight = Math.Max(rowHeight, max.y - min.y);
			if (columns > 0 && ++col >= columns)
			{
				col = 0;
				x = 0f;
				y -= rowHeight;
				rowHeight = 0f;
			}
		}
	}
}

// Scrolls by moving its object and shifting the panel's clip offset back, so the visible region stays put.
[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
	public UIPanel panel { get { return GetComponent<UIPanel>(); } }

	public void ResetPosition() { SetDragAmount(0f, 0f, false); }

	// 0 shows the content's left/top edge, 1 its right/bottom edge, on each axis the content overflows.
	public virtual void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		UIPanel p = panel;
		Vector3 min, max;
		if (p == null || !NGUITools.CalcBounds(transform, transform, out min, out max)) return;
		Vector4 r = p.region;
		float dx = max.x - min.x > r.z ? min.x + r.z * 0.5f + (max.x - min.x - r.z) * x - r.x : 0f;
		float dy = max.y - min.y > r.w ? max.y - r.w * 0.5f - (max.y - min.y - r.w) * y - r.y : 0f;
		if (dx == 0f && dy == 0f) return;
		Vector3 lp = transform.localPosition;
		transform.localPosition = new Vector3(lp.x - dx, lp.y - dy, lp.z);
		p.clipOffset = new Vector2(p.clipOffset.x + dx, p.clipOffset.y + dy);
	}
}

// Recycles a fixed set of children, itemSize apart, as the scroll view's panel moves: a child that
// falls more than half the set's length behind the view's centre jumps to the other end.
public class UIWrapContent : MonoBehaviour
{
	public int itemSize = 100;
	public bool hideInactive;
	protected Transform mTrans;
	protected UIPanel mPanel;
	protected UIScrollView mScroll;
	protected bool mHorizontal;
	protected List<Transform> mChildren = new List<Transform>();

	protected virtual void Start()
	{
		SortBasedOnScrollMovement();
		WrapContent();
		if (mScroll != null)
		{
			UIPanel p = mScroll.GetComponent<UIPanel>();
			p.onClipMove -= OnMove;
			p.onClipMove += OnMove;
		}
	}

	void OnMove(UIPanel _panel) { WrapContent(); }

	protected bool CacheScrollView()
	{
		mTrans = transform;
		mPanel = NGUITools.FindInParents<UIPanel>(mTrans);
		mScroll = mPanel != null ? mPanel.GetComponent<UIScrollView>() : null;
		return mScroll != null;
	}

	public virtual void SortBasedOnScrollMovement()
	{
		if (!CacheScrollView()) return;
		mChildren.Clear();
		for (int i = 0; i < mTrans.childCount; i++)
		{
			Transform child = mTrans.GetChild(i);
			if (!hideInactive || child.gameObject.activeInHierarchy) mChildren.Add(child);
		}
		mChildren.Sort(mHorizontal ? new Comparison<Transform>(UIGrid.SortHorizontal) : UIGrid.SortVertical);
		ResetChildPositions();
	}

	protected virtual void ResetChildPositions()
	{
		for (int i = 0; i < mChildren.Count; i++)
		{
			mChildren[i].localPosition = mHorizontal ? new Vector3(i * itemSize, 0f, 0f) : new Vector3(0f, -i * itemSize, 0f);
			UpdateItem(mChildren[i], i);
		}
	}

	public virtual void WrapContent()
	{
		if (mPanel == null || mChildren.Count == 0) return;
		float extents = itemSize * mChildren.Count * 0.5f;
		Vector3[] c = mPanel.worldCorners;
		Vector3 a = mTrans.InverseTransformPoint(c[0]), b = mTrans.InverseTransformPoint(c[2]);
		float center = mHorizontal ? (a.x + b.x) * 0.5f : (a.y + b.y) * 0.5f;
		foreach (Transform child in mChildren)
		{
			Vector3 p = child.localPosition;
			float d = (mHorizontal ? p.x : p.y) - center;
			float shift = d < -extents ? extents * 2f : d > extents ? -extents * 2f : 0f;
			if (shift == 0f) continue;
			if (mHorizontal) p.x += shift;
			else p.y += shift;
			child.localPosition = p;
			UpdateItem(child, (int)Math.Round((mHorizontal ? p.x : -p.y) / itemSize));
		}
	}

	// Fills a child with the data of the item at index; the base list has no data of its own.
	protected virtual void UpdateItem(Transform item, int index) { }
}

// Centres the scroll view above it on one of its children by springing the panel there.
public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);
	public OnCenterCallback onCenter;
	GameObject mCentered;

	public GameObject centeredObject { get { return mCentered; } }

	// Starts centred on the child nearest the view's centre (with no view, the first).
	protected void Start()
	{
		UIScrollView sv = NGUITools.FindInParents<UIScrollView>(transform);
		if (mCentered != null) return;
		Transform best = null;
		float bestDist = float.MaxValue;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			Vector3 o = sv != null ? Offset(sv.panel, child) : new Vector3(i, 0f, 0f);
			float d = child.gameObject.activeSelf ? o.x * o.x + o.y * o.y : float.MaxValue;
			if (d < bestDist)
			{
				bestDist = d;
				best = child;
			}
		}
		if (best != null) CenterOn(best);
	}

	// Springs the view (where there is one) to the target, which becomes the centred object.
	public void CenterOn(Transform target)
	{
		UIScrollView sv = NGUITools.FindInParents<UIScrollView>(transform);
		if (target == null) return;
		if (sv != null)
		{
			UIPanel p = sv.panel;
			Vector3 offset = Offset(p, target), lp = p.transform.localPosition;
			SpringPanel.Begin(p.gameObject, new Vector3(lp.x - offset.x, lp.y - offset.y, lp.z), 8f);
		}
		mCentered = target.gameObject;
		if (onCenter != null) onCenter(mCentered);
	}

	// The target's offset from the view's centre, in the panel's space.
	static Vector3 Offset(UIPanel _panel, Transform _target)
	{
		Vector4 r = _panel.region;
		Vector3 p = _panel.transform.InverseTransformPoint(_target.position);
		return new Vector3(p.x - r.x, p.y - r.y, 0f);
	}
}
