/*
 * Shows a long list of SNS messages with a small fixed set of rows that are moved and refilled as
 * the panel scrolls. Init, run on enable and on each data-change event, stacks the rows down from
 * the panel's top and fills row i with message i. OnMove turns panel movement into a direction.
 * ScrollUpdate then either moves the top row below the others with the next unused message, or
 * undoes the newest such move. mDataBoxList records those moves as a stack.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using UnityEngine;
public class SNSTable : MonoBehaviour
{
	private enum DRAG_DIRECTION
	{
		UP,
		DOWN
	}
	/// <summary>
	/// One recycle step: which row was moved and the local y it had before, so an upward drag can
	/// put it back.
	/// </summary>
	private class DataBox
	{
		public int index;
		public float oldY;
	}
	public bool isFavorite;
	private Transform mMyTrans;
	private UIScrollView mScroll;
	private UIPanel mPanel;
	private SNSLayer mLayer;
	private bool mIsInit;
	private List<Transform> mChildList = new List<Transform>();
	/// <summary>
	/// Recycle steps, newest last; their count plus the row count is how many messages have been
	/// handed out so far.
	/// </summary>
	private List<DataBox> mDataBoxList = new List<DataBox>();
	private DRAG_DIRECTION mDragDir;
	private float mOldY;
	/// <summary>
	/// Row that sits highest and is moved next on a downward scroll; Sort resets it to 0.
	/// </summary>
	private int mTopChildIndex;
	private void Awake()
	{
		this.mMyTrans = base.transform;
		this.mScroll = base.GetComponentInParent<UIScrollView>();
		this.mPanel = this.mScroll.GetComponent<UIPanel>();
		this.mLayer = base.GetComponentInParent<SNSLayer>();
		this.mChildList.Clear();
		for (int i = 0; i < this.mMyTrans.childCount; i++)
		{
			this.mChildList.Add(base.transform.GetChild(i));
		}
		this.Init();
	}
	private void OnEnable()
	{
		this.mPanel.onClipMove += new UIPanel.OnClippingMoved(this.OnMove);
		Singleton<EventManager>.Instance.OnSNSDataChange += new Action(this.Init);
		this.Init();
	}
	private void OnDisable()
	{
		this.mPanel.onClipMove -= new UIPanel.OnClippingMoved(this.OnMove);
		Singleton<EventManager>.Instance.OnSNSDataChange -= new Action(this.Init);
	}
	public virtual void Init()
	{
		this.mDataBoxList.Clear();
		this.mScroll.SetDragAmount(0f, 0f, false);
		// With no rows nothing is laid out and mIsInit keeps its old value, so OnMove stays idle
		// until a later Init finds rows.
		if (this.mMyTrans.childCount <= 0)
		{
			return;
		}
		this.Sort();
		this.mScroll.ResetPosition();
		this.mIsInit = true;
	}
	public void Sort()
	{
		if (this.mChildList.Count <= 0)
		{
			return;
		}
		this.mScroll.SetDragAmount(0f, 0f, false);
		Vector3 position = Vector3.zero;
		// Layout starts at the panel's top edge, halfway between corners 1 and 2, in world space.
		position.x = (this.mPanel.worldCorners[1].x + this.mPanel.worldCorners[2].x) * 0.5f;
		position.y = this.mPanel.worldCorners[1].y;
		for (int i = 0; i < this.mChildList.Count; i++)
		{
			this.SetMessageData(this.mChildList[i], i);
			this.mChildList[i].position = position;
			// The next row is placed at this row's collider bottom, so rows stack downward without
			// gaps.
			position.y = this.mChildList[i].GetComponent<Collider2D>().bounds.min.y;
		}
		this.mTopChildIndex = 0;
	}
	public void SetMessageData(Transform _item, int _index)
	{
		SNSData messageData = this.mLayer.GetMessageData(_index, this.isFavorite);
		_item.GetComponent<SNSMessage>().UpdateData(messageData);
	}
	private void OnMove(UIPanel _panel)
	{
		if (!this.mIsInit)
		{
			return;
		}
		// A lower panel y counts as UP and a higher one as DOWN; an unchanged y returns before
		// mOldY is stored.
		if (this.mOldY > _panel.transform.localPosition.y)
		{
			this.mDragDir = DRAG_DIRECTION.UP;
		}
		else
		{
			if (this.mOldY >= _panel.transform.localPosition.y)
			{
				return;
			}
			this.mDragDir = DRAG_DIRECTION.DOWN;
		}
		this.mOldY = _panel.transform.localPosition.y;
		this.ScrollUpdate(this.mDragDir);
	}
	/// <summary>
	/// Synchronized makes each call hold a lock on this instance for its whole run.
	/// </summary>
	[MethodImpl(MethodImplOptions.Synchronized)]
	private void ScrollUpdate(DRAG_DIRECTION _dir)
	{
		Vector3[] worldCorners = this.mPanel.worldCorners;
		for (int i = 0; i < 4; i++)
		{
			// Panel corners are turned into this table's local space so they compare directly with
			// the rows' localPosition.
			worldCorners[i] = this.mMyTrans.InverseTransformPoint(worldCorners[i]);
		}
		Vector3 center = Vector3.Lerp(worldCorners[0], worldCorners[2], 0.5f);
		float totalHeight = 0f;
		for (int j = 0; j < this.mChildList.Count; j++)
		{
			Collider2D component = this.mChildList[j].GetComponent<Collider2D>();
			Vector3 min = this.mMyTrans.InverseTransformPoint(component.bounds.min);
			Vector3 max = this.mMyTrans.InverseTransformPoint(component.bounds.max);
			// Total stack height; a recycled row jumps by exactly this amount, one full cycle of
			// rows.
			totalHeight += max.y - min.y;
		}
		switch (_dir)
		{
		case DRAG_DIRECTION.DOWN:
		{
			int messageCount = (!this.isFavorite) ? this.mLayer.GetMessageCount : this.mLayer.GetFavoriteMessageCount;
			// Messages already assigned: 5 rows and 3 moves gives 8, so the next recycled row gets
			// message 8; once this reaches the total, rows stop moving.
			int usedCount = this.mChildList.Count + this.mDataBoxList.Count;
			if (usedCount >= messageCount)
			{
				return;
			}
			float limitY = center.y + totalHeight * 0.5f;
			Transform topChild = this.mChildList[this.mTopChildIndex];
			// Only the top row is tested, once it is more than half the stack above the panel
			// centre, so at most one row moves per call.
			if (topChild.localPosition.y >= limitY)
			{
				DataBox dataBox = new DataBox();
				dataBox.index = this.mTopChildIndex;
				dataBox.oldY = topChild.localPosition.y;
				Vector3 localPosition = topChild.localPosition;
				localPosition.y -= totalHeight;
				topChild.localPosition = localPosition;
				this.SetMessageData(topChild, usedCount);
				this.mDataBoxList.Add(dataBox);
				this.mTopChildIndex++;
				// The index wraps, so with 5 rows the move order runs 0,1,2,3,4,0 and so on.
				if (this.mTopChildIndex >= this.mChildList.Count)
				{
					this.mTopChildIndex = 0;
				}
			}
			break;
		}
		case DRAG_DIRECTION.UP:
		{
			if (this.mDataBoxList.Count <= 0)
			{
				return;
			}
			float limitY = center.y - totalHeight * 0.5f;
			DataBox lastBox = this.mDataBoxList[this.mDataBoxList.Count - 1];
			Transform lastChild = this.mChildList[lastBox.index];
			if (lastChild.localPosition.y <= limitY)
			{
				Vector3 restoredPosition = lastChild.localPosition;
				restoredPosition.y = lastBox.oldY;
				lastChild.localPosition = restoredPosition;
				// The k-th move took a row that held message k-1, so with the stack count k before
				// RemoveAt this reloads what the row showed before.
				this.SetMessageData(lastChild, this.mDataBoxList.Count - 1);
				this.mTopChildIndex = lastBox.index;
				this.mDataBoxList.RemoveAt(this.mDataBoxList.Count - 1);
			}
			break;
		}
		}
	}
}
