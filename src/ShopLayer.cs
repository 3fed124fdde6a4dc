/*
 * Set-item shop panel. Opening slides the heroine and right-side buttons aside, then plays an open
 * animation and, for an unowned set, an automatic whole-outfit preview on a separate preview
 * heroine. Three flags gate re-entry: isOpenClose, isPreview and isEntirePreview. Closing is
 * refused while any of them is set, and set selection and single-item previews are ignored during
 * transitions. Selecting a set fills five part slots and a set slot. Equipping, stripping and the
 * couple-look toggle go through LookManager, spawn pooled particles at the affected body part,
 * refresh shop buttons and save to the cloud.
 */
using System.Collections;
using UnityEngine;

public class ShopLayer : BCLayer
{
	/// <summary>
	/// The set currently shown. Selecting the same set again closes the shop, and both close paths
	/// reset this to null.
	/// </summary>
	private SetItem mSetData;

	[Header("아이템들")]
	public ShopItem hairItem;

	public ShopItem faceItem;

	public ShopItem topItem;

	public ShopItem bottomItem;

	public ShopItem accItem;

	public ShopItem setItem;

	[Header("미리보기 애니메이션")]
	public Animation previewAnim;

	public bool isPreview;

	public GameObject entirePreviewParticle;

	public GameObject lookChangeParticle;

	public GameObject previewParticle;

	public Transform[] particlePartsPos;

	private int mBeforeItemNum;

	/// <summary>
	/// Two pools of 15 particles each, created in Start under the preview animation's transform.
	/// changePool serves real equips and previewPool serves try-ons.
	/// </summary>
	private ObjectPoolParticle<ParticleItem> changePool = new ObjectPoolParticle<ParticleItem>();

	private ObjectPoolParticle<ParticleItem> previewPool = new ObjectPoolParticle<ParticleItem>();

	[Header("미리보기용 여쥔공 캐릭터")]
	public Character previewHeroine;

	private WaitScene waitScene;

	/// <summary>
	/// True for the whole open and close sequence; it blocks EndLayer and set selection.
	/// </summary>
	public bool isOpenClose;

	public bool isEntirePreview;

	/// <summary>
	/// Becomes true only when ShopOpen finishes. Until then a set selection only stores data,
	/// because ShopOpen runs the whole-outfit preview itself.
	/// </summary>
	private bool mIsShopOpen;

	/// <summary>
	/// Assigned in SetItemInfoUpdate. ShopOpen and ShopClose index the Animation with it, so a set
	/// must be selected before StartLayer runs.
	/// </summary>
	private string mAnimName;

	private void Start()
	{
		changePool.Create(lookChangeParticle, 15, previewAnim.transform);
		previewPool.Create(previewParticle, 15, previewAnim.transform);
	}

	public override void StartLayer()
	{
		base.StartLayer();
		// Button colliders are turned off for the whole open sequence and turned back on at the
		// end of ShopOpen.
		if (!object.Equals(Singleton<EventManager>.Instance.OnBtnColliderEnabled, null))
		{
			Singleton<EventManager>.Instance.OnBtnColliderEnabled(false);
		}
		isOpenClose = true;
		base.gameObject.SetActive(true);
		StartCoroutine(ShopOpen());
	}

	private IEnumerator ShopOpen()
	{
		if (object.Equals(waitScene, null))
		{
			waitScene = WaitScene.Instance;
		}
		// Both tweens last 0.4 s, and the following 0.4 s wait lets the slide finish before the
		// panel animation starts.
		Vector3 endPos1 = new Vector3(129f, -878f, 0f);
		TweenPosition.Begin(waitScene.heroineObj, 0.4f, endPos1).from = waitScene.heroineObj.transform.localPosition;
		Vector3 endPos2 = new Vector3(243f, -117f, 0f);
		TweenPosition.Begin(waitScene.rightBtns, 0.4f, endPos2).from = waitScene.rightBtns.transform.localPosition;
		yield return new WaitForSeconds(0.4f);
		Animation _anim = GetComponent<Animation>();
		// Speed 1.5 plays the open animation faster; ShopClose plays the same clip at -1.5 to run
		// it backward.
		_anim[mAnimName].speed = 1.5f;
		_anim.Play(mAnimName);
		// The whole-outfit preview runs to completion here; for an owned set it returns at once.
		yield return StartCoroutine(EntirePreview());
		while (_anim.isPlaying)
		{
			yield return new WaitForEndOfFrame();
		}
		if (!object.Equals(Singleton<EventManager>.Instance.OnBtnColliderEnabled, null))
		{
			Singleton<EventManager>.Instance.OnBtnColliderEnabled(true);
		}
		// The clip time is pinned to its end so the panel rests in the open pose, which is where
		// the reverse play in ShopClose starts.
		_anim["Set_Shop_Anim"].time = _anim["Set_Shop_Anim"].length;
		isOpenClose = false;
		mIsShopOpen = true;
	}

	public override void EndLayer()
	{
		if (isOpenClose || isPreview || isEntirePreview)
		{
			return;
		}
		if (!object.Equals(Singleton<EventManager>.Instance.OnBtnColliderEnabled, null))
		{
			Singleton<EventManager>.Instance.OnBtnColliderEnabled(false);
		}
		isOpenClose = true;
		// Clearing the set means picking the same set after reopening starts a preview again
		// instead of closing.
		mSetData = null;
		StartCoroutine(ShopClose());
	}

	private IEnumerator ShopClose()
	{
		Animation _anim = GetComponent<Animation>();
		_anim[mAnimName].speed = -1.5f;
		_anim.Play(mAnimName);
		while (_anim.isPlaying)
		{
			yield return new WaitForEndOfFrame();
		}
		// The clip is rewound to 0 so the next open plays from the start.
		_anim["Set_Shop_Anim"].time = 0f;
		// The slide-back targets differ from the open ones, e.g. heroine x goes from 129 back to
		// 177 and button y from -117 to -73.
		Vector3 endPos1 = new Vector3(177f, -841f, 0f);
		TweenPosition.Begin(waitScene.heroineObj, 0.4f, endPos1).from = waitScene.heroineObj.transform.localPosition;
		Vector3 endPos2 = new Vector3(243f, -73f, 0f);
		TweenPosition.Begin(waitScene.rightBtns, 0.4f, endPos2).from = waitScene.rightBtns.transform.localPosition;
		isOpenClose = false;
		base.EndLayer();
		base.gameObject.SetActive(false);
		if (!object.Equals(Singleton<EventManager>.Instance.OnBtnColliderEnabled, null))
		{
			Singleton<EventManager>.Instance.OnBtnColliderEnabled(true);
		}
		if (!object.Equals(Singleton<EventManager>.Instance.OnToggleDeactive, null))
		{
			Singleton<EventManager>.Instance.OnToggleDeactive();
		}
		mIsShopOpen = false;
	}

	/// <summary>
	/// Closes at once without the reverse animation or slide-back tweens: it samples frame 0,
	/// resets the flags and hides the panel, bypassing the guards in EndLayer.
	/// </summary>
	public void OnShopClose()
	{
		base.EndLayer();
		mSetData = null;
		Animation _anim = GetComponent<Animation>();
		_anim.clip.SampleAnimation(_anim.gameObject, 0f);
		_anim["Set_Shop_Anim"].time = 0f;
		isOpenClose = false;
		base.gameObject.SetActive(false);
		if (!object.Equals(Singleton<EventManager>.Instance.OnToggleDeactive, null))
		{
			Singleton<EventManager>.Instance.OnToggleDeactive();
		}
		mIsShopOpen = false;
		Singleton<AudioManager>.Instance.PlaySFX("button");
	}

	public void SetItemInfoUpdate(SetItem _setData)
	{
		// Ignored during open, close and the whole-outfit preview. Any single-item preview flag is
		// cleared first.
		if (!isOpenClose && !isEntirePreview)
		{
			isPreview = false;
			// Tapping the selected set again goes through EndLayer, which can still refuse while a
			// preview flag is set.
			if (object.Equals(mSetData, _setData))
			{
				EndLayer();
				return;
			}
			mSetData = _setData;
			// Set 140 clears all five part slots to 0 and keeps only the set number; its preview
			// equips the set's face and package instead of parts.
			if (mSetData.num.Equals(140))
			{
				hairItem.itemNum = 0;
				faceItem.itemNum = 0;
				topItem.itemNum = 0;
				bottomItem.itemNum = 0;
				accItem.itemNum = 0;
				setItem.itemNum = mSetData.num;
			}
			else
			{
				hairItem.itemNum = mSetData.hair;
				faceItem.itemNum = mSetData.face;
				topItem.itemNum = mSetData.top;
				bottomItem.itemNum = mSetData.bottom;
				accItem.itemNum = mSetData.acc;
				setItem.itemNum = mSetData.num;
			}
			mAnimName = "Set_Shop_Anim";
			// When the shop is already open the preview starts now; otherwise ShopOpen will run it
			// after the slide.
			if (mIsShopOpen)
			{
				StartCoroutine(EntirePreview());
			}
		}
	}

	private IEnumerator EntirePreview()
	{
		// Owned sets get no preview, and set 140 is also skipped while the HAYAN couple look is
		// worn.
		if (Singleton<UserInfoManager>.Instance.IsPossessSetItem(mSetData))
		{
			yield break;
		}
		if (mSetData.num.Equals(140) && 
			Singleton<UserInfoManager>.Instance.coupleLook.Equals(CHARACTERS.HAYAN))
		{
			yield break;
		}
		Singleton<AudioManager>.Instance.PlaySFX("change");
		// Cancels a pending single-item revert. This works only because OnPreviewProcess is always
		// started by its string name.
		StopCoroutine("OnPreviewProcess");
		entirePreviewParticle.SetActive(true);
		isEntirePreview = true;
		if (!object.Equals(Singleton<EventManager>.Instance.OnBtnColliderEnabled, null))
		{
			Singleton<EventManager>.Instance.OnBtnColliderEnabled(false);
		}
		previewHeroine.Init();
		if (mSetData.num.Equals(140))
		{
			previewHeroine.DefaultItemEquip();
			previewHeroine.isPackage = true;
			previewHeroine.EquipItem(mSetData.face);
			previewHeroine.EquipItem(mSetData.package);
		}
		else
		{
			// With a couple look set (value not 0), default items go on first and package mode is
			// cleared, so the five parts replace the couple outfit.
			if (Singleton<UserInfoManager>.Instance.coupleLook != 0)
			{
				previewHeroine.DefaultItemEquip();
				previewHeroine.isPackage = false;
			}
			previewHeroine.EquipItem(hairItem.itemNum);
			previewHeroine.EquipItem(faceItem.itemNum);
			previewHeroine.EquipItem(topItem.itemNum);
			previewHeroine.EquipItem(bottomItem.itemNum);
			previewHeroine.EquipItem(accItem.itemNum);
		}
		// The clip plays forward at half speed, holds for 1 s, then jumps to its end and plays
		// backward at -0.5 to return.
		previewAnim["SetChange_Anim"].speed = 0.5f;
		previewAnim.Play("SetChange_Anim");
		while (previewAnim.isPlaying)
		{
			yield return new WaitForEndOfFrame();
		}
		yield return new WaitForSeconds(1f);
		previewAnim["SetChange_Anim"].time = previewAnim["SetChange_Anim"].length;
		previewAnim["SetChange_Anim"].speed = -0.5f;
		previewAnim.Play("SetChange_Anim");
		while (previewAnim.isPlaying)
		{
			yield return new WaitForEndOfFrame();
		}
		if (!object.Equals(Singleton<EventManager>.Instance.OnBtnColliderEnabled, null))
		{
			Singleton<EventManager>.Instance.OnBtnColliderEnabled(true);
		}
		// Colliders come back before the flag clears; when called from ShopOpen, the open sequence
		// re-enables them once more afterwards.
		isEntirePreview = false;
		yield return null;
	}

	public void OnPreview(int _itemNum)
	{
		// Try-ons are ignored while the whole-outfit preview runs; otherwise the previous try-on's
		// revert is cancelled and its particle hidden.
		if (!isEntirePreview)
		{
			StopCoroutine("OnPreviewProcess");
			entirePreviewParticle.SetActive(false);
			isPreview = true;
			if (Singleton<UserInfoManager>.Instance.coupleLook != 0)
			{
				previewHeroine.DefaultItemEquip();
				previewHeroine.isPackage = false;
			}
			else
			{
				previewHeroine.Init();
			}
			previewHeroine.EquipItem(_itemNum);
			EQUIP_TYPE equipItemType = Singleton<ItemManager>.Instance.GetEquipItemType(_itemNum);
			// Item 125 is forced to the second accessory slot for particle placement, index 5
			// instead of the type's own index.
			if (_itemNum.Equals(125))
			{
				equipItemType = EQUIP_TYPE.acc_2;
			}
			int particlePosPartIndex = GetParticlePosPartIndex(equipItemType);
			ParticleItem particleItem = previewPool.Spawn(2f);
			particleItem.transform.position = particlePartsPos[particlePosPartIndex].transform.position;
			// Sampling the clip's last frame shows the preview heroine at once. OnPreviewProcess
			// samples frame 0 after 2 s to hide it again, so each new try-on restarts that 2 s
			// timer.
			previewAnim["SetChange_Anim"].clip.SampleAnimation(previewAnim.gameObject, previewAnim["SetChange_Anim"].length);
			StartCoroutine("OnPreviewProcess");
			Singleton<AudioManager>.Instance.PlaySFX("change");
		}
	}

	private IEnumerator OnPreviewProcess()
	{
		// If a whole-outfit preview has started, the try-on is reset immediately instead of after
		// the delay.
		if (isEntirePreview)
		{
			previewAnim["SetChange_Anim"].clip.SampleAnimation(previewAnim.gameObject, 0f);
			isPreview = false;
			yield break;
		}
		yield return new WaitForSeconds(2f);
		previewAnim["SetChange_Anim"].clip.SampleAnimation(previewAnim.gameObject, 0f);
		isPreview = false;
	}

	public void OnPreviewInit()
	{
		previewAnim["SetChange_Anim"].clip.SampleAnimation(previewAnim.gameObject, 0f);
		isPreview = false;
	}

	public void OnBuy(int _itemNum)
	{
		waitScene.shopBuyLayer.SetItem(_itemNum);
		waitScene.AddLayer(waitScene.shopBuyLayer);
		Singleton<AudioManager>.Instance.PlaySFX("button");
	}

	public void OnEquipItem(int _itemNum)
	{
		Item item = Singleton<ItemManager>.Instance.GetItem<Item>(_itemNum);
		LookManager lookManager = Singleton<LookManager>.Instance;
		// A worn couple look is stripped first so the single item equips onto the normal look.
		if (Singleton<UserInfoManager>.Instance.coupleLook != 0)
		{
			Singleton<LookManager>.Instance.StripCoupleLook();
		}
		ParticleItem particleItem = changePool.Spawn(2f);
		EQUIP_TYPE equipItemType = Singleton<ItemManager>.Instance.GetEquipItemType(_itemNum);
		// Set items equip every part through SetItemEquip and get a larger particle at the
		// top-body position; other items equip only their own slot.
		if (item.itemType.Equals((int)ITEM_TYPE.SETITEM))
		{
			SetItem setItem = (SetItem)item;
			lookManager.SetItemEquip(setItem, false);
			equipItemType = EQUIP_TYPE.top;
			particleItem.SetSize(2f, 20, 0.2f);
		}
		else
		{
			lookManager.Equip(_itemNum);
		}
		if (_itemNum.Equals(125))
		{
			equipItemType = EQUIP_TYPE.acc_2;
		}
		int particlePosPartIndex = GetParticlePosPartIndex(equipItemType);
		particleItem.transform.position = particlePartsPos[particlePosPartIndex].transform.position;
		if (!object.Equals(Singleton<EventManager>.Instance.OnShopBtnUpdate, null))
		{
			Singleton<EventManager>.Instance.OnShopBtnUpdate();
		}
		Singleton<AudioManager>.Instance.PlaySFX("change");
		Singleton<CloudManager>.Instance.DataSave();
	}

	public void OnStripItem(int _itemNum)
	{
		Item item = Singleton<ItemManager>.Instance.GetItem<Item>(_itemNum);
		LookManager lookManager = Singleton<LookManager>.Instance;
		// Removing a set restores the heroine's whole default set; removing a part restores only
		// that slot's default.
		if (item.itemType.Equals((int)ITEM_TYPE.SETITEM))
		{
			lookManager.SetItemEquip(lookManager.GetDefaultInfo((int)CHARACTERS.HEROINE), false);
		}
		else
		{
			EQUIP_TYPE equipItemType = Singleton<ItemManager>.Instance.GetEquipItemType(_itemNum);
			lookManager.DefaultItem((int)CHARACTERS.HEROINE, equipItemType);
		}
		if (!object.Equals(Singleton<EventManager>.Instance.OnShopBtnUpdate, null))
		{
			Singleton<EventManager>.Instance.OnShopBtnUpdate();
		}
		Singleton<AudioManager>.Instance.PlaySFX("change");
		Singleton<CloudManager>.Instance.DataSave();
	}

	/// <summary>
	/// Maps a part to an index into particlePartsPos, 0 for hair through 5 for the second
	/// accessory, so that array needs at least six entries. Types not listed fall back to 0.
	/// </summary>
	public int GetParticlePosPartIndex(EQUIP_TYPE _type)
	{
		int index = 0;
		switch (_type)
		{
		case EQUIP_TYPE.hair:
			index = 0;
			break;
		case EQUIP_TYPE.face:
			index = 1;
			break;
		case EQUIP_TYPE.top:
			index = 2;
			break;
		case EQUIP_TYPE.bottom:
			index = 3;
			break;
		case EQUIP_TYPE.acc:
			index = 4;
			break;
		case EQUIP_TYPE.acc_2:
			index = 5;
			break;
		}
		return index;
	}

	public void OnMaid()
	{
		// When the saved maidPackageKey flag is true, the HAYAN couple look is toggled. Putting it
		// on strips any other couple look first and plays a top-body particle. When the flag is
		// false, the package layer opens instead.
		bool flag = Prefs.Load<bool>("maidPackageKey");
		if (flag)
		{
			if (!Singleton<UserInfoManager>.Instance.coupleLook.Equals(CHARACTERS.HAYAN))
			{
				Singleton<LookManager>.Instance.StripCoupleLook();
				Singleton<LookManager>.Instance.EquipCoupleLook(CHARACTERS.HAYAN);
				ParticleItem particleItem = changePool.Spawn(2f);
				particleItem.SetSize(2f, 20, 0.2f);
				int particlePosPartIndex = GetParticlePosPartIndex(EQUIP_TYPE.top);
				particleItem.transform.position = particlePartsPos[particlePosPartIndex].transform.position;
			}
			else
			{
				Singleton<LookManager>.Instance.StripCoupleLook();
			}
			if (Singleton<EventManager>.Instance.OnShopBtnUpdate != null)
			{
				Singleton<EventManager>.Instance.OnShopBtnUpdate();
			}
			Singleton<CloudManager>.Instance.DataSave();
		}
		else
		{
			WaitScene.Instance.AddLayer(WaitScene.Instance.packageLayer);
		}
	}
}
