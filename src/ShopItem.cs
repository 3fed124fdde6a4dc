/*
 * One shop slot. Assigning itemNum hides the slot for 0, shows the package button for 140, and
 * otherwise fills the name and price and shows pivot. ItemUpdate runs on enable and on every
 * OnShopBtnUpdate. It shows one of btns for not owned, owned or equipped, and it adjusts the set
 * price, pivot and preview button.
 */
using UnityEngine;

public class ShopItem : MonoBehaviour {
	//-------- Private Variable --------//
	private int mItemNum;

	//-------- Inspector Variable --------//
	[Header("컨트롤 필요 컴포넌트")]
	public UILabel itemName;
	public UILabel itemPrice;
	public GameObject pivot;
	public GameObject[] btns;
	public GameObject previewBtn;
	public GameObject packageBtn;

	//-------- Property --------//
	public int itemNum {
		get { return mItemNum; }
		set {
			// * 전혀 쓰이지 않는 공간이면 비활성화 처리
			if(0 == value) {
				gameObject.SetActive(false);
				return;
			}

			if(140 == value) { // 패키지 아이템
				mItemNum = value;
				gameObject.SetActive(true);
				if(null != pivot) pivot.SetActive(false);
				if(null != packageBtn) packageBtn.SetActive(true);
				return;
			}

			// Activating here runs OnEnable, and so ItemUpdate, before mItemNum changes; the
			// broadcast below refreshes again with the new number.
			gameObject.SetActive(true);
			if(null != pivot) pivot.SetActive(true);
			if(null != packageBtn) packageBtn.SetActive(false);

			mItemNum = value;
			Item _item = Singleton<ItemManager>.Instance.GetItem<Item>(value);
			itemName.text = _item.name;
			itemPrice.text = _item.price;

			if (!Equals(Singleton<EventManager>.Instance.OnShopBtnUpdate, null)) {
				Singleton<EventManager>.Instance.OnShopBtnUpdate();
			}
		}
	}

	//-------- Unity Control Function --------//
	private void OnEnable () {
		Singleton<EventManager>.Instance.OnShopBtnUpdate += ItemUpdate;
		ItemUpdate();
	}

	private void OnDisable() {
		Singleton<EventManager>.Instance.OnShopBtnUpdate -= ItemUpdate;
	}

	//-------- Function --------//
	private void ItemUpdate () {
		// Empty and package slots have no item to look up.
		if (mItemNum <= 0 || mItemNum.Equals(140)) { return; }
		LookManager lookManager = Singleton<LookManager>.Instance;
		// * 	0 : no, 1 : possess, 2 : equip
		int _state = 0;
		Item _item = Singleton<ItemManager>.Instance.GetItem<Item>(mItemNum);
		if (_item.itemType.Equals((int)ITEM_TYPE.SETITEM)) {
			// * 세트일 때
			SetItem setItem = (SetItem)_item;
			_state = lookManager.IsEquipSetItem(setItem) ? 2 : (Singleton<UserInfoManager>.Instance.IsPossessSetItem(setItem) ? 1 : 0);
			for (int i = 0; i < btns.Length; i++) {
				btns[i].SetActive(i.Equals(_state));
			}
			// This is the same reduced price that ShopBuyLayer charges: GetSetItemPrice minus
			// 1000.
			itemPrice.text = (Singleton<UserInfoManager>.Instance.GetSetItemPrice(setItem) - 1000).ToString();
 
			if (!Equals(pivot, null)) {
				// pivot hides only when the user has the set's parts but not the set itself.
				if (Singleton<UserInfoManager>.Instance.IsPossessSetItem(setItem) || !Singleton<UserInfoManager>.Instance.HasSetItemParts(setItem)) {
					pivot.SetActive(true);
				} else {
					pivot.SetActive(false);
				}
			}
		} else {
			// * 아이템일 때
			_state = lookManager.IsEquipItem(mItemNum) ? 2 : (Singleton<UserInfoManager>.Instance.IsPossessItem(mItemNum) ? 1 : 0);
			for (int i = 0; i < btns.Length; i++) {
				btns[i].SetActive(i.Equals(_state));
			}

			if (!Equals(previewBtn, null)) {
				// The preview button shows only while the item is not owned.
				if (!_state.Equals(0)) {
					previewBtn.SetActive(false);
				} else {
					previewBtn.SetActive(true);
				}
			}
		}
	}
}
