/*
 * Purchase popup for the heroine's shop. SetItem loads an equip or set item and fills the icon,
 * name, price and point labels, while SetDrawItem loads a draw-set entry instead. OnBuy routes by
 * mDrawData: a set entry goes to OnDrawItemBuy. Otherwise the parsed price is checked and charged,
 * points are added to the heroine, the item or set is granted and equipped, and the share layer
 * opens. Each successful path fires an EventManager event, closes the layer and saves to the
 * cloud.
 */
using UnityEngine;
using System.Collections;

public class ShopBuyLayer : BCLayer {

	private Item mItem;
	private string mPrice;
	/// <summary>
	/// Non-null only between SetDrawItem and a purchase; it decides which buy path OnBuy takes.
	/// </summary>
	private DrawSet mDrawData;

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

	/// <summary>
	/// Plays Popup_Anim backwards, waits frame by frame until it stops, then hides the popup.
	/// </summary>
	private IEnumerator PopupExit () {
		Animation _anim = GetComponent<Animation>();
		_anim["Popup_Anim"].speed = -1.0f;
		_anim.Play();
		while (_anim.isPlaying) {
			yield return new WaitForEndOfFrame();
		}
		gameObject.SetActive(false);
	}

	public void SetItem (int _itemNum) {
		// Clearing the draw entry makes a later OnBuy take the item path.
		mDrawData = null;
		mItem = Singleton<ItemManager>.Instance.GetItem<Item>(_itemNum);
		switch((ITEM_TYPE)mItem.itemType) {
			case ITEM_TYPE.EQUIP:
				EquipItem _equipItem = (EquipItem)mItem;
				mPrice = _equipItem.price;
				icon.spriteName = _equipItem.icon;
				icon.MakePixelPerfect();
				itemName.text = string.Format(Localization.Get("Text_25"), _equipItem.name);
				price.text = _equipItem.price;
				point.text = string.Format(Localization.Get("Text_110"), _equipItem.point);
				// The point row is hidden when the item gives 0 or fewer points; int.Parse needs
				// the point text to be an integer.
				if (int.Parse(_equipItem.point) <= 0) {
					point.transform.parent.gameObject.SetActive(false);
				} else {
					point.transform.parent.gameObject.SetActive(true);
				}
				break;
			case ITEM_TYPE.SETITEM:
				SetItem _setItem = (SetItem)mItem;
				// The charged price is the set price minus 1000: 5000 from GetSetItemPrice gives
				// 4000, which matches what ShopItem lists.
				int _priceInt = Singleton<UserInfoManager>.Instance.GetSetItemPrice(_setItem) - 1000;
				mPrice = _priceInt.ToString();
				icon.spriteName = _setItem.icon;
				icon.MakePixelPerfect();
				itemName.text = string.Format(Localization.Get("Text_25"), _setItem.name);
				price.text = mPrice;
				string _pointString = Singleton<UserInfoManager>.Instance.GetSetItemPoint(_setItem).ToString();
				point.text = string.Format(Localization.Get("Text_110"), _pointString);
				if (int.Parse(_pointString) <= 0) {
					point.transform.parent.gameObject.SetActive(false);
				} else {
					point.transform.parent.gameObject.SetActive(true);
				}
				break;
		}
	}

	public void SetDrawItem (DrawSet _data) {
		mDrawData = _data;
		icon.spriteName = _data.imgName;
		itemName.text = string.Format(Localization.Get("Text_25"), _data.name);
		price.text = _data.price;
		// mPrice is not set here; OnDrawItemBuy reads the price from the draw entry instead.
		point.transform.parent.gameObject.SetActive(false);
	}

	public void OnClose () {
		EndLayer();
		Singleton<AudioManager>.Instance.PlaySFX("button");
	}

	public void OnBuy () {
		if (!Equals(mDrawData, null)) {
			OnDrawItemBuy();
			return;
		}
		int price = int.Parse(mPrice);

		// 구매 가능한지 확인
		if (Singleton<UserInfoManager>.Instance.userStar < price) {
			// Here the popup opens before the layer closes; its callback offers the free popup
			// only when ads are in use and the user is not ad-free.
			PopupManager.Instance.NotEnoughStarPopup(true, () => {
				if (!Day7ADLib.Instance.GetAdFree() && Day7ADLib.Instance.isUseDay7Ad()) {
					BaseScene.Instance.OnFreePopup();
				}
			});
			OnClose();
			return;
		}

		Singleton<UserInfoManager>.Instance.userStar = -price;
		// Any active couple look is stripped before the item is granted, whichever character it
		// belongs to.
		if ((int)Singleton<UserInfoManager>.Instance.coupleLook > 0) {
			Singleton<LookManager>.Instance.StripCoupleLook();
		}

		string itemName = string.Empty;
		switch((ITEM_TYPE)mItem.itemType) {
			case ITEM_TYPE.EQUIP:
				EquipItem equipItem = (EquipItem)mItem;
				itemName = equipItem.name;
				// Equip items add their own point value. Sets add GetSetItemPoint, the same value
				// SetItem showed.
				Singleton<CharacterManager>.Instance.AddPoint(CHARACTERS.HEROINE, int.Parse(equipItem.point));
				Singleton<UserInfoManager>.Instance.PossessItem(equipItem.num);
				Singleton<LookManager>.Instance.Equip(equipItem.num);

				string itemValue2 = equipItem.num.ToString();
				Singleton<StatsInfoManager>.Instance.SendStats(itemValue2);
				break;
			case ITEM_TYPE.SETITEM:
				SetItem setItem = (SetItem)mItem;
				itemName = setItem.name;
				string _setItemPointString = Singleton<UserInfoManager>.Instance.GetSetItemPoint(setItem).ToString();
				Singleton<CharacterManager>.Instance.AddPoint(CHARACTERS.HEROINE, int.Parse(_setItemPointString));
				Singleton<UserInfoManager>.Instance.PossessSetItem(setItem);
				Singleton<LookManager>.Instance.SetItemEquip(setItem, false);
				// Mission progress is counted only for set purchases, one per set.
				Singleton<MissionManager>.Instance.AddMissionCount(4, 1);

				string itemValue = setItem.num.ToString();
				Singleton<StatsInfoManager>.Instance.SendStats(itemValue);
				break;
		}

		// Fires first so listeners update the heroine's points. OnShopBtnUpdate then refreshes
		// shop rows after ownership has changed.
		if (!Equals(Singleton<EventManager>.Instance.OnAttractivePoint, null)) {
			Singleton<EventManager>.Instance.OnAttractivePoint();
		}
		BaseScene.Instance.twitterShareLayer.SetShareChr(CHARACTERS.HEROINE, itemName, Localization.Get("Text_111"), (ITEM_TYPE)mItem.itemType);
		WaitScene.Instance.AddLayer(BaseScene.Instance.twitterShareLayer);

		if (!Equals(Singleton<EventManager>.Instance.OnShopBtnUpdate, null)) {
			Singleton<EventManager>.Instance.OnShopBtnUpdate();
		}
		OnClose();
		Singleton<CloudManager>.Instance.DataSave();
	}

	private void OnDrawItemBuy () {
		// Unlike the item path, a shortfall here leaves the layer open.
		if (Singleton<UserInfoManager>.Instance.userStar < int.Parse(mDrawData.price)) {
			PopupManager.Instance.NotEnoughStarPopup(true, () => {
				if (!Day7ADLib.Instance.GetAdFree() && Day7ADLib.Instance.isUseDay7Ad()) {
					BaseScene.Instance.OnFreePopup();
				}
			});
			return;
		}

		Singleton<UserInfoManager>.Instance.userStar = -int.Parse(mDrawData.price);
		Singleton<DrawManager>.Instance.OnBuyToSetDrawItem((DrawSetType)mDrawData.setType);

		// The reward message is inserted only when this purchase completes the set.
		if (Singleton<DrawManager>.Instance.IsSetComplete((DrawSetType)mDrawData.setType)) {
			Singleton<UserInfoManager>.Instance.InsertSNSMessageData(mDrawData.reward, null);
		}

		// The stats key is "300_" plus the set type, so set type 2 sends "300_2".
		string itemNum = string.Format("300_{0}", mDrawData.setType);
		Singleton<StatsInfoManager>.Instance.SendStats(itemNum);

		mDrawData = null;

		// Draw purchases fire OnPopupCallback, not OnShopBtnUpdate.
		if (!Equals(Singleton<EventManager>.Instance.OnPopupCallback, null)) {
			Singleton<EventManager>.Instance.OnPopupCallback();
		}
		OnClose();
		Singleton<CloudManager>.Instance.DataSave();
	}
}
