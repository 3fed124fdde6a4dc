/*
 * Shows a hint purchase layer for the character in UserInfoManager.storyMan: StartLayer fills the
 * icon and localized item text before activating the object, and EndLayer deactivates it. Buying
 * checks the star balance. Below 2000 it closes and opens the not-enough-star popup; otherwise it
 * records the hint, closes, runs EventManager's popup callback, sends a stats key and saves to the
 * cloud.
 */
using UnityEngine;
using System;

public class AnswerSheetLayer : BCLayer {

	public UISprite icon;
	public UILabel detailLabel;
	
	static System.Action qq = null;

	public override void StartLayer()
	{
		base.StartLayer();
		Set();
		gameObject.SetActive(true);
	}

	public override void EndLayer()
	{
		base.EndLayer();
		gameObject.SetActive(false);
	}

	void Set()
	{
		icon.spriteName = GetIconName();
		detailLabel.text = string.Format(Localization.Get("Text_36"), GetItemName());
	}

	public void OnClose()
	{
		EndLayer();
	}

	public void OnBuyToSheet()
	{
		// The callback handed to the popup opens the free popup only when ads are not turned off
		// and Day7ADLib reports its ads in use.
		if(Singleton<UserInfoManager>.Instance.userStar < 2000)
		{
			PopupManager.Instance.NotEnoughStarPopup(true, delegate {
				if(!Day7ADLib.Instance.GetAdFree())
				{
					if(Day7ADLib.Instance.isUseDay7Ad())
						BaseScene.Instance.OnFreePopup();
				}
				});

			OnClose();
		}
		else
		{
			Singleton<UserInfoManager>.Instance.userStar = -2000;
			Singleton<UserInfoManager>.Instance.BuyHint(((int)Singleton<UserInfoManager>.Instance.storyMan).ToString());

			OnClose();

			// The callback runs after OnClose has already deactivated the layer.
			if(!Equals(Singleton<EventManager>.Instance.OnPopupCallback, null))
				Singleton<EventManager>.Instance.OnPopupCallback();

			// Builds "200_" plus the character's enum value, e.g. "200_3" for a value of 3.
			string temp = string.Format("{0}_{1}", "200", (int)Singleton<UserInfoManager>.Instance.storyMan);
			Singleton<StatsInfoManager>.Instance.SendStats(temp);
			Singleton<CloudManager>.Instance.DataSave();
		}
	}

	string GetIconName()
	{
		string returnName = string.Empty;
		// Characters outside these five leave the sprite name empty; GetItemName below does the
		// same for the item text.
		switch(Singleton<UserInfoManager>.Instance.storyMan)
		{
		case CHARACTERS.WOOBIN: returnName = "09_5_item_box_c_1"; break;
		case CHARACTERS.HAEJIN: returnName = "09_5_item_box_c_2"; break;
		case CHARACTERS.DOWON: returnName = "09_5_item_box_c_3"; break;
		case CHARACTERS.TAEHEE: returnName = "09_5_item_box_c_4"; break;
		case CHARACTERS.PARANG: returnName = "09_5_item_box_c_5"; break;
		}

		return returnName;
	}

	string GetItemName()
	{
		string returnName = string.Empty;
		switch(Singleton<UserInfoManager>.Instance.storyMan)
		{
		case CHARACTERS.WOOBIN: returnName = Localization.Get("Text_37"); break;
		case CHARACTERS.HAEJIN: returnName = Localization.Get("Text_38"); break;
		case CHARACTERS.DOWON: returnName = Localization.Get("Text_39"); break;
		case CHARACTERS.TAEHEE: returnName = Localization.Get("Text_40"); break;
		case CHARACTERS.PARANG: returnName = Localization.Get("Text_41"); break;
		}

		return returnName;
	}
}
