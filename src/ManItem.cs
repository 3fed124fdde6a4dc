/*
 * One row in a hero's item list. Set binds the row to an item and a character and shows a lock
 * while the item is not owned. BtnUpdate then shows exactly one of btns for not owned, owned or
 * equipped. Buying opens HeroShopLayer for this item, while equip and strip act through
 * LookManager and then save. While enabled the row listens to OnShopBtnUpdate, so purchases
 * elsewhere refresh it; Set must run before such an event, because BtnUpdate reads mItem.
 */
using UnityEngine;

public class ManItem : MonoBehaviour {
	//--------------- Private Variable -------------//
	private EquipItem mItem;
	private CHARACTERS mEquipCharacter;

	//--------------- Inspector Variable ------------//
	[Header("컨트롤 필요 UI or Obj")]
	public UISprite icon;
	public UILabel itemName;
	public GameObject lockObj;
	public GameObject[] btns;

	//--------------- Unity Control Function -------------//
	private void OnEnable () {
		Singleton<EventManager>.Instance.OnShopBtnUpdate += BtnUpdate;
	}

	private void OnDisable() {
		Singleton<EventManager>.Instance.OnShopBtnUpdate -= BtnUpdate;
	}

	//------------------- Public Function -----------------//
	public void Set (CHARACTERS _equipChr, int _itemNum) {
		mEquipCharacter = _equipChr;
		mItem = Singleton<ItemManager>.Instance.GetItem<EquipItem>(_itemNum);
		icon.spriteName = mItem.icon;
		itemName.text = mItem.name;
		lockObj.SetActive(!Singleton<UserInfoManager>.Instance.IsPossessItem(_itemNum));
		BtnUpdate();
	}

	public void OnBuy () {
		// The layer is filled before it is added, so it opens already showing this item.
		WaitScene.Instance.heroShopLayer.SetItem(mItem.num, mEquipCharacter);
		WaitScene.Instance.AddLayer(WaitScene.Instance.heroShopLayer);
		Singleton<AudioManager>.Instance.PlaySFX("button");
	}

	public void OnEquipItem () {
		// The couple look is stripped only when it belongs to this row's character.
		if (mEquipCharacter.Equals(Singleton<UserInfoManager>.Instance.coupleLook)) {
			Singleton<LookManager>.Instance.StripCoupleLook();
		}

		Singleton<LookManager>.Instance.EquipItem(mItem.num, mEquipCharacter);

		BtnUpdate();
		Singleton<AudioManager>.Instance.PlaySFX("change");
		Singleton<CloudManager>.Instance.DataSave();
	}

	public void OnStripItem () {
		// Resets only this item's equip slot, found from its EQUIP_TYPE, to the character's
		// default.
		EQUIP_TYPE manItemType = Singleton<ItemManager>.Instance.GetEquipItemType(mItem.num);
		Singleton<LookManager>.Instance.DefaultItem((int)mEquipCharacter, manItemType);

		BtnUpdate();
		Singleton<AudioManager>.Instance.PlaySFX("change");
		Singleton<CloudManager>.Instance.DataSave();
	}

	//-------------------- Private Function --------------------- //
	private void BtnUpdate () {
		LookManager lookManager = Singleton<LookManager>.Instance;
		// * 	0 : no, 1 : possess, 2 : equip
		int state = 0;

		lockObj.SetActive(!Singleton<UserInfoManager>.Instance.IsPossessItem(mItem.num));

		// Equipped wins over owned, so an equipped item gives 2 even though it is also owned. An
		// item that is owned but not equipped gives 1, so only btns[1] is active. If btns has
		// fewer than three entries, a state can show no button.
		state = lookManager.IsEquipItem(mItem.num) ? 2 : (Singleton<UserInfoManager>.Instance.IsPossessItem(mItem.num) ? 1 : 0);

		for (int i = 0; i < btns.Length; i++) {
			btns[i].SetActive(i.Equals(state));
		}
	}
}
