/*
 * Confirmation popup for buying one hero costume item with stars. SetItem fills the icon, name and
 * price from ItemManager and keeps the price as a string. OnBuy later parses that string, charges
 * stars, grants and equips the item, then opens the share layer. OnBuy broadcasts OnShopBtnUpdate
 * after PossessItem, so shop rows and cards re-read ownership only once it has changed. StartLayer
 * and EndLayer only toggle the GameObject on top of the base layer behaviour.
 */
using System;
using UnityEngine;

public class HeroShopLayer : BCLayer {
	/// <summary>
	/// Character whose look the item belongs to; it decides the couple-look strip in OnBuy and
	/// which share message is used.
	/// </summary>
	private CHARACTERS equipChracter;
	private EquipItem mItem;
	private string mPrice;

	public UISprite icon;
	public UILabel itemName;
	public UILabel price;
	public UILabel point;

	public override void StartLayer() {
		base.StartLayer();
		gameObject.SetActive(true);
	}

	public override void EndLayer() {
		base.EndLayer();
		gameObject.SetActive(false);
	}

	public void SetItem(int _itemNum, CHARACTERS _equipchr) {
		equipChracter = _equipchr;
		mItem = Singleton<ItemManager>.Instance.GetItem<EquipItem>(_itemNum);
		mPrice = mItem.price;
		icon.spriteName = mItem.icon;
		icon.MakePixelPerfect();
		itemName.text = string.Format(Localization.Get("Text_25"), mItem.name);
		price.text = mItem.price;
	}

	public void OnClose() {
		EndLayer();
		Singleton<AudioManager>.Instance.PlaySFX("button");
	}

	public void OnBuy() {
		// int.Parse throws FormatException if the stored price text is not a plain integer. The
		// check below is strict: with 500 stars and a price of 500 the purchase goes through,
		// while 499 stars opens the not-enough-stars popup.
		int price = int.Parse(mPrice);

		// 구매 가능한지 확인
		if (Singleton<UserInfoManager>.Instance.userStar < price) {
			OnClose();
			// The popup's callback offers the free popup only when ads are in use and the user is
			// not ad-free.
			PopupManager.Instance.NotEnoughStarPopup(true, () => {
				if (!Day7ADLib.Instance.GetAdFree() && Day7ADLib.Instance.isUseDay7Ad()) {
					BaseScene.Instance.OnFreePopup();
				}
			});
			return;
		}

		Singleton<UserInfoManager>.Instance.userStar = -price;

		string itemName = string.Empty;
		itemName = mItem.name;

		Singleton<UserInfoManager>.Instance.PossessItem(mItem.num);

		// If this hero is the current couple look, that look is stripped first and only then is
		// the bought item equipped.
		if (equipChracter.Equals(Singleton<UserInfoManager>.Instance.coupleLook)) {
			Singleton<LookManager>.Instance.StripCoupleLook();
		}

		Singleton<LookManager>.Instance.Equip(mItem.num);
   
		BaseScene.Instance.twitterShareLayer.SetShareChr(equipChracter, itemName, GetHeroShareMent(equipChracter), ITEM_TYPE.EQUIP);
		WaitScene.Instance.AddLayer(BaseScene.Instance.twitterShareLayer);

		// Fires only when something is subscribed; ManItem, ShopItem, SecretCard and PremiumBox
		// listen to refresh their buttons.
		if (!Equals(Singleton<EventManager>.Instance.OnShopBtnUpdate, null)) {
			Singleton<EventManager>.Instance.OnShopBtnUpdate();
		}
		OnClose();
		Singleton<CloudManager>.Instance.DataSave();

		string itemNum = mItem.num.ToString();
		Singleton<StatsInfoManager>.Instance.SendStats(itemNum);
	}

	/// <summary>
	/// Picks the localized share text for each listed hero; any other character, such as HAYAN,
	/// gets an empty string.
	/// </summary>
	private string GetHeroShareMent (CHARACTERS _chr) {
		string message = string.Empty;

		switch(_chr)
		{
			case CHARACTERS.WOOBIN:
				message = Localization.Get("Text_96");
				break;
			case CHARACTERS.HAEJIN:
				message = Localization.Get("Text_97");
				break;
			case CHARACTERS.DOWON:
				message = Localization.Get("Text_98");
				break;
			case CHARACTERS.TAEHEE:
				message = Localization.Get("Text_99");
				break;
			case CHARACTERS.PARANG:
				message = Localization.Get("Text_100");
				break;
		}

		return message;
	}
}
