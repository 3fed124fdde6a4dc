/*
 * Date room screen where a tab picks a male character. Each tab drives the two DateCards, the
 * special card, the acrylic figures and the price tag for character tabType + 1. A tab change
 * plays the cards and price tag out, swaps their content, then plays them back in. Buying opens
 * DateBuyLayer. Equipping, stripping and the shop-update event change the couple look, refresh the
 * price tag, turn the acrylic figures and save. Colliders are off during these animations, which
 * blocks further taps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DateRoomScene : BCScene
{
	/// <summary>
	/// The tab index plus one is used as the CHARACTERS value, so PARANG (4) becomes CHARACTERS
	/// value 5. The tabs array is indexed by the same tab number.
	/// </summary>
	public enum TAB_TYPE
	{
		WOOBIN,
		HAEJIN,
		DOWON,
		TAEHEE,
		PARANG
	}

	[Header("레이어")]
	public DateBuyLayer dateBuyLayer;

	[Header("애니매이션")]
	public Animation changeAnim;
	public Animation cardsAnim;
	public Animation priceTagAnim;
	public Animation buyTagAnim;

	public TAB_TYPE tabType;
	public UIToggle[]		tabs;
	public AcrylicInfo[]	acrylicInfos;
	public DateCard[]		cards;
	public SpecialDateCard specialCard;

	[Header("미리보기")]
	public Transform panel_3D;
	public GameObject[] acrylicObj;
	public Animation[] acrylicAnim;

	/// <summary>
	/// Guards OnPreview so that a tap during a running preview is ignored.
	/// </summary>
	private bool mIsPreview;

	[Header("콜라이더 관리")]
	public BoxCollider2D[] colliders;
	/// <summary>
	/// Write-only switch that enables or disables every collider in colliders, used to block input
	/// during animations.
	/// </summary>
	private bool collidersEnabled
	{
		set
		{
			for(int ix = 0; ix < colliders.Length; ++ix)
			{
				colliders[ix].enabled = value;
			}
		}
	}

	[Header("가격표")]
	public UILabel nameTag;
	public UILabel priceTag;
	/// <summary>
	/// Indexed by price tag state: 0 when not owned, 1 when owned but not worn, 2 when worn. buyTag
	/// uses 0 for not owned and 1 for owned.
	/// </summary>
	public GameObject [] btns = new GameObject[3];
	public GameObject preivewBtn;
	public GameObject [] buyTag = new GameObject[2];

	/// <summary>
	/// Original parents saved while Preview moves the acrylic objects under panel_3D. It is indexed
	/// with the acrylicObj indices, so it holds two entries.
	/// </summary>
	private Transform[] oldParent = new Transform[2];
	private Vector3 backRot = new Vector3(0f, 270f, 0f);
	private Vector3 frontRot = new Vector3(0f, 360f, 0f);

	private void OnEnable()
	{
		Singleton<EventManager>.Instance.OnShopBtnUpdate += OnShopBuyUpdate;

		Singleton<AudioManager>.Instance.PlayBGM("bgm_date");

		BaseScene.Instance.ShowTopBar(false, true);
		BaseScene.Instance.topSocial.SetActive(true);
		BaseScene.Instance.BottomActive(true, false);
		BaseScene.Instance.ChangeTopUI(BaseScene.TOP_UI_STATE.FREE_CHARGE, false);

		// Init waits until the end of the frame and then applies tabType to the tab, cards,
		// acrylics and price tag.
		StartCoroutine(Init(tabType));
	}

	private void OnDisable()
	{
		Singleton<EventManager>.Instance.OnShopBtnUpdate -= OnShopBuyUpdate;
	}

	void Start()
	{
	}


	public override void StartWithData (Dictionary<string, object> datas)
	{
		base.StartWithData (datas);
	}

	private IEnumerator Init(TAB_TYPE _type)
	{
		yield return new WaitForEndOfFrame();

		tabType = _type;

		UpdateTab();
		PriceTagUpdate();
	}


	private void UpdateTab()
	{
		tabs[(int)tabType].Set(true, true);
		for(int ix = 0; ix < cards.Length; ++ix)
		{
			cards[ix].Set((CHARACTERS)((int)tabType + 1), ix);
		}

		specialCard.Set((CHARACTERS)((int)tabType + 1));

		AcrylicChange();
	}


	public void OnTabChange()
	{
		StartCoroutine(ChangeChracter());
	}


	private IEnumerator ChangeChracter()
	{
		// Finds the toggle that is on. If it is already the current tab, the loop stops; otherwise
		// the transition runs for it.
		for(int ix = 0; ix < tabs.Length; ++ix)
		{
			if(tabs[ix].value)
			{
				if(ix.Equals((int)tabType)) break;
				else
				{
					// Setting Date_Cards to its end time with speed -1 plays it backwards, taking
					// the cards out. The clip is reset to time 0 and speed 1 further down to bring
					// them back in.
					cardsAnim["Date_Cards"].time = cardsAnim["Date_Cards"].length;
					cardsAnim["Date_Cards"].speed = -1.0f;
					cardsAnim.Play();
					priceTagAnim.Play("PriceTag_Out");
					buyTagAnim.enabled = false;
					collidersEnabled = false;

					// tabType changes before the wait, so the refresh after the wait uses the new
					// character.
					tabType = (TAB_TYPE)ix;

					changeAnim.Play("Date_Product_Change_Anim");
					// Content is swapped only once the change animation, the cards and the price
					// tag have all finished.
					while(changeAnim.IsPlaying("Date_Product_Change_Anim") || cardsAnim.isPlaying || priceTagAnim.isPlaying)
					{
						yield return new WaitForEndOfFrame();
					}

					for(int iy = 0; iy < cards.Length; ++iy)
					{
						cards[iy].Set((CHARACTERS)((int)tabType + 1), iy);
					}

					specialCard.Set((CHARACTERS)((int)tabType + 1));

					PriceTagUpdate();

					yield return new WaitForSeconds(0.1f);

					cardsAnim["Date_Cards"].time = 0;
					cardsAnim["Date_Cards"].speed = 1.0f;
					cardsAnim.Play();
					AcrylicChange();

					priceTagAnim.Play("PriceTag_In");
					changeAnim.Play("Date_Product_Change_End_Anim");
					buyTagAnim.enabled = true;
					while(changeAnim.IsPlaying("Date_Product_Change_End_Anim"))
					{
						yield return new WaitForEndOfFrame();
					}

					collidersEnabled = true;
				}
			}
		}
	}


	/// <summary>
	/// When the user's couple look is this tab's character, the heroine figure gets _num and the
	/// man's figure gets 2; otherwise both get 0. For example, the HAEJIN tab (1) gives _num 2.
	/// </summary>
	private void AcrylicChange()
	{
		int _num = (int)tabType + 1;
		if(Singleton<UserInfoManager>.Instance.coupleLook.Equals((CHARACTERS)_num))
		{
			acrylicInfos[0].OnChangeAcrylic(CHARACTERS.HEROINE, _num);
			// The man's character comes from the CharacterType component on the current tab, not
			// from tabType + 1.
			acrylicInfos[1].OnChangeAcrylic(tabs[(int)tabType].GetComponent<CharacterType>().chr, 2);
		}
		else
		{
			acrylicInfos[0].OnChangeAcrylic(CHARACTERS.HEROINE, 0);
			acrylicInfos[1].OnChangeAcrylic(tabs[(int)tabType].GetComponent<CharacterType>().chr, 0);
		}
	}


	public void OnPreview()
	{
		if(mIsPreview) return;

		mIsPreview = true;
		collidersEnabled = false;

		StartCoroutine(Preview());
	}

	/// <summary>
	/// Moves the acrylic objects onto panel_3D's transform and layer, turns them to the couple
	/// look, holds for 2 seconds and turns them back. Then it restores the saved parents and layers
	/// and re-enables input.
	/// </summary>
	private IEnumerator Preview()
	{
		for(int ix = 0; ix < acrylicObj.Length; ++ix)
		{
			oldParent[ix] = acrylicObj[ix].transform.parent;
			acrylicObj[ix].transform.parent = panel_3D;
			acrylicObj[ix].layer = panel_3D.gameObject.layer;
		}

		yield return StartCoroutine(CoupleLookChange());
		yield return new WaitForSeconds(2.0f);
		yield return StartCoroutine(BaseLookChange());

		for(int ix = 0; ix < acrylicObj.Length; ++ix)
		{
			acrylicObj[ix].transform.parent = oldParent[ix];
			acrylicObj[ix].layer = oldParent[ix].gameObject.layer;
		}

		mIsPreview = false;
		collidersEnabled = true;
	}


	/// <summary>
	/// Plays AcrylicRot_1 on every figure, switches to the couple look while the figures are
	/// turned, then plays AcrylicRot_2. Each wait checks only acrylicAnim[0].
	/// </summary>
	private IEnumerator CoupleLookChange()
	{
		for(int ix = 0; ix < acrylicAnim.Length; ++ix)
		{
			acrylicAnim[ix]["AcrylicRot_1"].speed = 1.0f;
			acrylicAnim[ix].Play("AcrylicRot_1");
		}

		while(acrylicAnim[0].isPlaying)
		{
			yield return new WaitForEndOfFrame();
		}

		var _manNum = (int)tabType + 1;
		acrylicInfos[0].OnChangeAcrylic(CHARACTERS.HEROINE, _manNum);
		acrylicInfos[1].OnChangeAcrylic(tabs[(int)tabType].GetComponent<CharacterType>().chr, 2);

		for(int ix = 0; ix < acrylicAnim.Length; ++ix)
		{
			acrylicAnim[ix]["AcrylicRot_2"].speed = 1.0f;
			acrylicAnim[ix].Play("AcrylicRot_2");
		}

		while(acrylicAnim[0].isPlaying)
		{
			yield return new WaitForEndOfFrame();
		}
	}


	/// <summary>
	/// Mirror of CoupleLookChange. AcrylicRot_2 and then AcrylicRot_1 play backwards from their
	/// ends, with the base look set between them.
	/// </summary>
	private IEnumerator BaseLookChange()
	{
		for(int ix = 0; ix < acrylicAnim.Length; ++ix)
		{
			acrylicAnim[ix]["AcrylicRot_2"].time = acrylicAnim[ix]["AcrylicRot_2"].length;
			acrylicAnim[ix]["AcrylicRot_2"].speed = -1.0f;
			acrylicAnim[ix].Play("AcrylicRot_2");
		}

		while(acrylicAnim[0].isPlaying)
		{
			yield return new WaitForEndOfFrame();
		}

		acrylicInfos[0].OnChangeAcrylic(CHARACTERS.HEROINE, 0);
		acrylicInfos[1].OnChangeAcrylic(tabs[(int)tabType].GetComponent<CharacterType>().chr, 0);

		for(int ix = 0; ix < acrylicAnim.Length; ++ix)
		{
			acrylicAnim[ix]["AcrylicRot_1"].time = acrylicAnim[ix]["AcrylicRot_1"].length;
			acrylicAnim[ix]["AcrylicRot_1"].speed = -1.0f;
			acrylicAnim[ix].Play("AcrylicRot_1");
		}

		while(acrylicAnim[0].isPlaying)
		{
			yield return new WaitForEndOfFrame();
		}
	}


	/// <summary>
	/// Shows the name and price of the character's first couple item. If the item is owned, the
	/// preview button is hidden, the name sits at x 0 and buy tag 1 shows. Button 1 shows, or
	/// button 2 if that couple look is worn. If it is not owned, the name sits at x -10, the
	/// preview button shows, and button 0 and buy tag 0 are active.
	/// </summary>
	private void PriceTagUpdate()
	{
		int _manNum = (int)tabType + 1;
		int _itemNum = Singleton<ItemManager>.Instance.GetCoupleItemNum((CHARACTERS)_manNum)[0];

		int _buttons = 0;
		int _center_tags = 0;

		var _item = Singleton<ItemManager>.Instance.GetItem<SetItem>(_itemNum);
		nameTag.text = _item.name;
		priceTag.text = _item.price;

		if(Singleton<UserInfoManager>.Instance.IsPossessItem(_itemNum))
		{
			nameTag.transform.localPosition = new Vector3(0f, 17.6f, 0f);
			preivewBtn.SetActive(false);
			_center_tags = 1;
			if(Singleton<UserInfoManager>.Instance.coupleLook.Equals((CHARACTERS)_manNum))
			{
				_buttons = 2;
			}
			else
			{
				_buttons = 1;
			}
		}
		else
		{
			nameTag.transform.localPosition = new Vector3(-10f, 17.6f, 0f);
			preivewBtn.SetActive(true);
		}

		for(int ix = 0; ix < btns.Length; ++ix)
		{
			if(ix.Equals(_buttons))
			{
				btns[ix].SetActive(true);
			}
			else
			{
				btns[ix].SetActive(false);
			}
		}

		for(int ix = 0; ix < buyTag.Length; ++ix)
		{
			if(ix.Equals(_center_tags))
			{
				buyTag[ix].SetActive(true);
			}
			else
			{
				buyTag[ix].SetActive(false);
			}
		}
	}


	/// <summary>
	/// Set must run before AddLayer so that the layer holds this character's item numbers before it
	/// opens.
	/// </summary>
	public void OnBuy()
	{
		var _chr = (int)tabType + 1;

		dateBuyLayer.Set((CHARACTERS)_chr);
		AddLayer(dateBuyLayer);
	}


	public void OnEquip()
	{
		var _chr = (int)tabType + 1;

		Singleton<LookManager>.Instance.StripCoupleLook();
		Singleton<LookManager>.Instance.EquipCoupleLook((CHARACTERS)_chr);

		PriceTagUpdate();

		StartCoroutine(EquipDirect());

		// The save runs right after the turn animation starts; it does not wait for the animation
		// to finish.
		Singleton<CloudManager>.Instance.DataSave();
	}

	private IEnumerator EquipDirect()
	{
		collidersEnabled = false;
		yield return StartCoroutine(CoupleLookChange());
		collidersEnabled = true;
	}

	public void OnStrip()
	{
		Singleton<LookManager>.Instance.StripCoupleLook();

		PriceTagUpdate();

		StartCoroutine(StripDirect());

		Singleton<CloudManager>.Instance.DataSave();
	}


	private IEnumerator StripDirect()
	{
		collidersEnabled = false;
		yield return StartCoroutine(BaseLookChange());
		collidersEnabled = true;
	}

	/// <summary>
	/// Handles the shop-update event. DateBuyLayer raises it after a purchase that has already
	/// equipped the look, so the figures turn to it here.
	/// </summary>
	private void OnShopBuyUpdate()
	{
		PriceTagUpdate();
		StartCoroutine(EquipDirect());
	}

	public void OnDateLock()
	{
		PopupManager.Instance.CallAlert(string.Empty, Localization.Get("Text_31"), true, true, 1.5f, false);
	}
}
