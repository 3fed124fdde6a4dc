/*
 * Recycles the rows of an NGUI wrap container to page through SNS messages. OnEnable fills each
 * child with message i and repositions the UITable. WrapContent compares the panel's y with the
 * previous value to pick a direction, then moves rows by the summed row height. mMoveTransList
 * keeps the indexes of moved rows so they can be moved back. UpdateItem loads the message for a
 * list position through SNSLayer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class SNSWrapContent : UIWrapContent
{
	private enum DRAG_DIRECTION
	{
		UP,
		DOWN
	}
	public bool isTra;
	private DRAG_DIRECTION dragDir;
	private float oldY;
	private Transform mPanelTrans;
	private SNSLayer mSNSLayer;
	private float mOldTIme;
	/// <summary>
	/// Minimum seconds between two rows being moved back up during a DOWN drag.
	/// </summary>
	private float mIntervalTime = 0.2f;
	private int beforItemIndex;
	/// <summary>
	/// Indexes into mChildren of rows moved below the others, newest last.
	/// </summary>
	private List<int> mMoveTransList = new List<int>();
	protected override void Start()
	{
		base.Start();
		this.oldY = this.mPanelTrans.localPosition.y;
		base.GetComponent<UITable>().Reposition();
	}
	private void OnEnable()
	{
		if (object.Equals(this.mScroll, null))
		{
			this.mScroll = base.GetComponentInParent<UIScrollView>();
		}
		if (object.Equals(this.mPanelTrans, null))
		{
			this.mPanelTrans = this.mScroll.GetComponent<UIPanel>().transform;
		}
		for (int i = 0; i < base.transform.childCount; i++)
		{
			this.ScrollDown(base.transform.GetChild(i), i);
		}
		base.GetComponent<UITable>().Reposition();
	}
	private void OnDisable()
	{
		SpringPanel component = this.mScroll.GetComponent<SpringPanel>();
		// Stops any running SpringPanel so it does not keep moving the view after the reset below.
		if (!object.Equals(component, null))
		{
			component.enabled = false;
		}
		this.mMoveTransList.Clear();
		Vector3 localPosition = this.mScroll.transform.localPosition;
		localPosition.y = 16f;
		this.mScroll.transform.localPosition = localPosition;
		this.mScroll.panel.clipOffset = new Vector2(0f, 4f);
		// Re-runs the base setup at the reset position, then stores that y so the jump is not read
		// as a drag.
		base.Start();
		this.oldY = this.mPanelTrans.localPosition.y;
	}
	public override void SortBasedOnScrollMovement()
	{
		if (!this.CacheScrollView())
		{
			return;
		}
		this.mChildren.Clear();
		for (int i = 0; i < this.mTrans.childCount; i++)
		{
			this.mChildren.Add(this.mTrans.GetChild(i));
		}
		if (this.mHorizontal)
		{
			this.mChildren.Sort(new Comparison<Transform>(UIGrid.SortHorizontal));
		}
		else
		{
			this.mChildren.Sort(new Comparison<Transform>(UIGrid.SortVertical));
		}
		this.ResetChildPositions();
	}
	public override void WrapContent()
	{
		// An unchanged y counts as UP.
		this.dragDir = ((this.oldY <= this.mPanelTrans.localPosition.y) ? DRAG_DIRECTION.UP : DRAG_DIRECTION.DOWN);
		this.oldY = this.mPanelTrans.localPosition.y;
		Vector3[] worldCorners = this.mPanel.worldCorners;
		int totalHeight = 0;
		for (int i = 0; i < this.mChildren.Count; i++)
		{
			totalHeight += this.mChildren[i].GetComponent<UIWidget>().height;
		}
		int j = 0;
		int count = this.mChildren.Count;
		while (j < count)
		{
			Transform child = this.mChildren[j];
			UIWidget widget = child.GetComponent<UIWidget>();
			switch (this.dragDir)
			{
			case DRAG_DIRECTION.DOWN:
				// mOldTIme is set on the first child checked, so within one interval at most one
				// row comes back, however many children there are.
				if (this.mOldTIme <= Time.time)
				{
					this.mOldTIme = Time.time + this.mIntervalTime;
					if (this.mMoveTransList.Count > 0)
					{
						Transform lastMoved = this.mChildren[this.mMoveTransList[this.mMoveTransList.Count - 1]];
						UIWidget lastWidget = lastMoved.GetComponent<UIWidget>();
						// A row whose top is below the panel's bottom moves up one cycle of
						// height, and its index is popped.
						if (lastWidget.worldCorners[1].y < worldCorners[0].y)
						{
							Vector3 localPosition = lastMoved.localPosition;
							localPosition.y += totalHeight;
							lastMoved.localPosition = localPosition;
							this.UpdateItem(lastMoved, this.mMoveTransList.Count - 1);
							this.mMoveTransList.RemoveAt(this.mMoveTransList.Count - 1);
						}
					}
				}
				break;
			case DRAG_DIRECTION.UP:
				// Stops once every message has a row, for example 6 rows and 14 moves against 20
				// messages.
				if (this.mChildren.Count + this.mMoveTransList.Count >= this.mSNSLayer.GetMessageCount)
				{
					return;
				}
				// A row whose bottom is more than 0.3 world units above the panel's top moves down
				// one cycle of height.
				if (widget.worldCorners[0].y > worldCorners[1].y + 0.3f)
				{
					Vector3 movedPosition = child.localPosition;
					movedPosition.y -= totalHeight;
					child.localPosition = movedPosition;
					// An index equal to the newest entry is not pushed twice.
					if (this.mMoveTransList.Count <= 0 || (this.mMoveTransList.Count > 0 && !this.mMoveTransList[this.mMoveTransList.Count - 1].Equals(j)))
					{
						this.mMoveTransList.Add(j);
					}
					// After the push the position is the number of messages handed out minus one,
					// so 6 rows and 1 move loads message 6.
					this.UpdateItem(child, this.mChildren.Count + this.mMoveTransList.Count - 1);
				}
				break;
			}
			j++;
		}
	}
	protected override void UpdateItem(Transform _item, int _index)
	{
		// A position at or below the previous call's goes to ScrollUp and a higher one to
		// ScrollDown; both run the same steps.
		if (this.beforItemIndex >= _index)
		{
			this.ScrollUp(_item, _index);
		}
		if (this.beforItemIndex < _index)
		{
			this.ScrollDown(_item, _index);
		}
		this.beforItemIndex = _index;
	}
	private void ScrollUp(Transform _item, int _index)
	{
		if (object.Equals(this.mSNSLayer, null))
		{
			this.mSNSLayer = base.GetComponentInParent<SNSLayer>();
		}
		// SNSLayer is looked up on first use, and hideInactive is passed as the second
		// GetMessageData argument.
		SNSData messageData = this.mSNSLayer.GetMessageData(_index, this.hideInactive);
		_item.GetComponent<SNSMessage>().UpdateData(messageData);
	}
	private void ScrollDown(Transform _item, int _index)
	{
		if (object.Equals(this.mSNSLayer, null))
		{
			this.mSNSLayer = base.GetComponentInParent<SNSLayer>();
		}
		SNSData messageData = this.mSNSLayer.GetMessageData(_index, this.hideInactive);
		_item.GetComponent<SNSMessage>().UpdateData(messageData);
	}
}
