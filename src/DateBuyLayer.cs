/*
 * Purchase dialog for a character's couple set. Set shows the first of the character's couple item
 * numbers. OnBuy compares the user's stars with that item's price. If there are enough, it grants
 * both items, equips the couple look, opens the share layer, raises the shop-button update and
 * saves. If there are too few, it shows the not-enough-stars popup and closes instead.
 */
using UnityEngine;

public class DateBuyLayer : BCLayer
{
	public EpisodeScene episodeScene;

	public UISprite icon;
	public UILabel itemName;
	public UILabel price;

	private CHARACTERS mChr;
	/// <summary>
	/// Couple item numbers from GetCoupleItemNum. Index 0 supplies the icon, name and price, and
	/// OnBuy also reads index 1, so Set must run before OnBuy.
	/// </summary>
	private int[] mCoupleLook;

	public override void StartLayer()
	{
		base.StartLayer();
		gameObject.SetActive(true);
	}

	public override void EndLayer()
	{
		base.EndLayer();
		gameObject.SetActive(false);
	}

	public void Set(CHARACTERS _manChr)
	{
		mChr = _manChr;

		mCoupleLook = Singleton<ItemManager>.Instance.GetCoupleItemNum(_manChr);

		SetItem _item = Singleton<ItemManager>.Instance.GetItem<SetItem>(mCoupleLook[0]);
		icon.spriteName = _item.icon;
		itemName.text = string.Format(Localization.Get("Text_25"), _item.name);
		price.text = _item.price;
	}

	public void OnBuy()
	{
		SetItem[] _item = new SetItem[2];
		for(int ix = 0; ix < _item.Length; ++ix)
		{
			_item[ix] = Singleton<ItemManager>.Instance.GetItem<SetItem>(mCoupleLook[ix]);
		}

		// The price is stored as a string and parsed here. A non-numeric price throws before any
		// state changes.
		var _needStar = int.Parse(_item[0].price);
		if(Singleton<UserInfoManager>.Instance.userStar < _needStar)
		{
			PopupManager.Instance.NotEnoughStarPopup(
				true,
				() => {
					if(!Day7ADLib.Instance.GetAdFree() && Day7ADLib.Instance.isUseDay7Ad())
					{
						BaseScene.Instance.OnFreePopup();
					}
				});
			OnClose();
			return;
		}

		Singleton<UserInfoManager>.Instance.userStar = -_needStar;
		Singleton<UserInfoManager>.Instance.PossessItem(mCoupleLook[0]);
		Singleton<UserInfoManager>.Instance.PossessItem(mCoupleLook[1]);

		Singleton<MissionManager>.Instance.AddMissionCount(5, 1);
		// The current couple look is stripped before this character's look is equipped.
		Singleton<LookManager>.Instance.StripCoupleLook();
		Singleton<LookManager>.Instance.EquipCoupleLook(mChr);

		BaseScene.Instance.twitterShareLayer.SetCoupleShare(mChr, _item[0].name, GetCoupleShareMent(mChr));
		parentScene.AddLayer(BaseScene.Instance.twitterShareLayer);

		if(Singleton<EventManager>.Instance.OnShopBtnUpdate != null)
			Singleton<EventManager>.Instance.OnShopBtnUpdate();

		OnClose();

		// episodeScene is optional. When it is set, the episode switches to part "3" after the
		// purchase.
		if(episodeScene != null)
		{
			episodeScene.OnPartChange("3");
		}

		Singleton<CloudManager>.Instance.DataSave();

		var _label = mCoupleLook[0].ToString();
		Singleton<StatsInfoManager>.Instance.SendStats(_label, 0, null);
	}


	/// <summary>
	/// HAYAN and any other unlisted value return an empty share text.
	/// </summary>
	private string GetCoupleShareMent(CHARACTERS _chr)
	{
		string _txt = string.Empty;
		switch(_chr)
		{
		case CHARACTERS.WOOBIN:
			_txt = Localization.Get("Text_26");
			break;
		case CHARACTERS.HAEJIN:
			_txt = Localization.Get("Text_27");
			break;
		case CHARACTERS.DOWON:
			_txt = Localization.Get("Text_28");
			break;
		case CHARACTERS.TAEHEE:
			_txt = Localization.Get("Text_29");
			break;
		case CHARACTERS.PARANG:
			_txt = Localization.Get("Text_30");
			break;
		}

		return _txt;
	}


	public void OnClose()
	{
		EndLayer();
	}
}
