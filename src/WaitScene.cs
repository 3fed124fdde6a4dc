/*
 * Drives the home scene: button handlers open its layers or push other scenes, it plays the entry
 * animation sequence, and after a fade-out it shows any pending popups. Awake sets Instance for
 * global access. WaitSceneAnimStart runs when EventManager reports a fade-out end while the scene
 * is enabled; it starts WaitSceneAnim and opens pending layers. OnPoster and PosterChangeEndCheck
 * run the poster change, which hides and resets the button groups for the next entry animation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class WaitScene : BCScene
{
	public bool isBackKeyLock;
	public bool isSubStory;
	public bool isLeoSide;
	/// <summary>
	/// True while WaitSceneAnim plays the button animations; OnPoster and OnShopOpen ignore taps
	/// then.
	/// </summary>
	private bool mIsAnimationPlay;
	private bool mIsReverseSetChangeAnim;
	private bool mIsShopOpen;
	private bool mIsPlayAnim;
	[Header("레이어")]
	public SNSLayer snsLayer;
	public FavoriteLayer favoriteLayer;
	public PosterLayer posterLayer;
	public ShopLayer shopLayer;
	public ShopBuyLayer shopBuyLayer;
	public DrawLayer drawLayer;
	public HeroShopLayer heroShopLayer;
	public DrawPopupLayer drawPopupLayer;
	public IllustPreviewLayer previewLayer;
	public PackageLayer packageLayer;
	public AlbumLayer albumLayer;
	[Header("애니메이션들")]
	public Animation wheelAnim;
	public Animation btnsAnim;
	public Animation leftBtnsAnim;
	public Animation posterAnim;
	public Animation heartAnim;
	public Animation heroineAnim;
	[Header("여쥔공 오브젝트")]
	public GameObject heroineObj;
	[Header("컨트롤 필요한 오브젝트")]
	public GameObject rightBtns;
	public UILabel dayLabel;
	public AttractiveGraph attractiveGraph;
	public GameObject[] storyAndEndingBtn = new GameObject[2];
	public static WaitScene Instance
	{
		get;
		set;
	}
	private void Awake()
	{
		WaitScene.Instance = this;
	}
	private void OnEnable()
	{
		// Subscribing here and unsubscribing in OnDisable means only an enabled scene reacts to
		// fade-outs.
		Singleton<EventManager>.Instance.OnFadeOutEnd += new Action(this.WaitSceneAnimStart);
		if (this.isSubStory)
		{
			BaseScene.Instance.ChangeTopUI(BaseScene.TOP_UI_STATE.FREE_CHARGE, false);
			BaseScene.Instance.ShowTopBar(false, true);
			BaseScene.Instance.topSocial.SetActive(true);
		}
		if (this.isLeoSide)
		{
			// The flag is cleared on use, so this bottom bar and music setup runs once each time
			// it is set.
			this.isLeoSide = false;
			BaseScene.Instance.BottomActive(true, false);
			Singleton<AudioManager>.Instance.PlayBGM("bgm_room");
		}
	}
	private void OnDisable()
	{
		Singleton<EventManager>.Instance.OnFadeOutEnd -= new Action(this.WaitSceneAnimStart);
	}
	private void Start()
	{
		Day7ADLib.Instance.HideADMainIcon();
		BaseScene.Instance.ShowTopBar(false, true);
		BaseScene.Instance.topSocial.SetActive(true);
		BaseScene.Instance.BottomActive(true, false);
		BaseScene.Instance.ChangeTopUI(BaseScene.TOP_UI_STATE.FREE_CHARGE, false);
		string day = Singleton<UserInfoManager>.Instance.GetDay(Singleton<UserInfoManager>.Instance.attackMan);
		this.dayLabel.text = string.Format("DAY {0}", day);
		// From day 16 on, the first button of the pair is hidden and the second shown.
		if (int.Parse(day) >= 16)
		{
			this.storyAndEndingBtn[0].SetActive(false);
			this.storyAndEndingBtn[1].SetActive(true);
		}
		// Poses the wheel at time 0 of its clip so it waits in its start pose until WaitSceneAnim
		// plays it.
		this.wheelAnim.clip.SampleAnimation(this.wheelAnim.gameObject, 0f);
		Singleton<AudioManager>.Instance.PlayBGM("bgm_room");
	}
	public override void BackPressed()
	{
		// Back presses are dropped while the poster change animation is still running.
		if (this.isBackKeyLock)
		{
			return;
		}
		base.BackPressed();
	}
	public void WaitSceneAnimStart()
	{
		if (this.isSubStory)
		{
			// After a sub story only the back-key lock and the flag are cleared; no entry
			// animation or popup runs.
			this.isBackKeyLock = false;
			this.isSubStory = false;
			return;
		}
		base.StartCoroutine(this.WaitSceneAnim());
		// The package offer shows until the stored flag is set, and not at all once every package
		// is owned.
		if (!Prefs.Load<bool>("packagePopupKey") && !Singleton<UserInfoManager>.Instance.AllPackage())
		{
			this.AddLayer(this.packageLayer);
		}
		if (Singleton<DrawManager>.Instance.isDrawing)
		{
			// If a layer is already open the new one is queued to open later, otherwise it opens
			// now; the blocks below follow the same pattern.
			if (base.GetLayerCount() > 0)
			{
				this.AddWaitLayer(this.drawPopupLayer);
			}
			else
			{
				this.AddLayer(this.drawPopupLayer);
			}
		}
		if (Singleton<EventManager>.Instance.openFavoriteLayer)
		{
			if (base.GetLayerCount() > 0)
			{
				this.AddWaitLayer(this.favoriteLayer);
			}
			else
			{
				this.AddLayer(this.favoriteLayer);
			}
			// Flags are cleared and saved at once so each popup shows only once.
			Singleton<EventManager>.Instance.openFavoriteLayer = false;
			Singleton<CloudManager>.Instance.DataSave();
		}
		if (Singleton<EventManager>.Instance.openReviewLayer && !Prefs.HasKey("sawReviewKey"))
		{
			if (base.GetLayerCount() > 0)
			{
				this.AddWaitLayer(BaseScene.Instance.reviewLayer);
			}
			else
			{
				this.AddLayer(BaseScene.Instance.reviewLayer);
			}
			Singleton<EventManager>.Instance.openReviewLayer = false;
			Singleton<CloudManager>.Instance.DataSave();
		}
		if (Singleton<EventManager>.Instance.midAD)
		{
			if (!Prefs.Load<bool>("adDeleteKey"))
			{
				Day7ADLib.Instance.ShowADMid(Day7ADLib.AniType.scale);
			}
			Singleton<EventManager>.Instance.midAD = false;
			Singleton<CloudManager>.Instance.DataSave();
		}
		if (Singleton<EventManager>.Instance.spinOffCheck && !Singleton<DrawManager>.Instance.isDrawing)
		{
			Singleton<EventManager>.Instance.spinOffCheck = false;
			CHARACTERS spinChr = Singleton<EventManager>.Instance.spinChr;
			Profile profile = Singleton<CharacterManager>.Instance.GetProfile(spinChr);
			this.posterLayer.UpdateInfo(spinChr);
			// The toggle index is the character value minus one, so character values here start at
			// 1.
			this.posterLayer.manToggles[(int)spinChr - 1].Set(true, true);
			string displayName = string.Empty;
			if (BaseScene.LANGUAGE_TYPE == "TW")
			{
				displayName = profile.fullName;
			}
			else
			{
				displayName = string.Format("{0} {1}", profile.firstName, profile.lastName);
			}
			string msg = string.Format(Localization.Get("Text_112"), displayName);
			// On yes the popup calls EventManager.OnSpinoff; it is queued when a layer is already
			// open.
			if (base.GetLayerCount() > 0)
			{
				PopupManager.Instance.CallWaitPopup(PopupManager.POPUP_TYPE.YES_NO, Localization.Get("Text_344"), msg, true, new Action(Singleton<EventManager>.Instance.OnSpinoff), null, true);
			}
			else
			{
				PopupManager.Instance.CallPopup(PopupManager.POPUP_TYPE.YES_NO, Localization.Get("Text_344"), msg, true, new Action(Singleton<EventManager>.Instance.OnSpinoff), null, true);
			}
		}
	}
	public void OnDrawLayer()
	{
		this.AddLayer(this.drawLayer);
	}
	private IEnumerator WaitSceneAnim()
	{
		if (!this.heroineObj.activeSelf)
		{
			this.heroineObj.SetActive(true);
			this.heroineAnim.Play();
		}
		// The back key stays locked while the poster change animation plays, checked once per
		// frame.
		if (this.posterLayer.changeAnim.isPlaying)
		{
			this.isBackKeyLock = true;
		}
		while (this.posterLayer.changeAnim.isPlaying)
		{
			yield return new WaitForEndOfFrame();
		}
		this.isBackKeyLock = false;
		this.mIsAnimationPlay = true;
		// Button colliders are turned off for the entry animation when a handler is subscribed.
		if (!object.Equals(Singleton<EventManager>.Instance.OnBtnColliderEnabled, null))
		{
			Singleton<EventManager>.Instance.OnBtnColliderEnabled(false);
		}
		this.wheelAnim.Play();
		this.btnsAnim.gameObject.SetActive(true);
		this.btnsAnim.Play();
		// The left buttons wait until the wheel clip is past 80% of its length, then play at
		// double speed.
		while (this.wheelAnim["WheelUI_Anim"].normalizedTime <= 0.8f)
		{
			yield return new WaitForEndOfFrame();
		}
		this.leftBtnsAnim.gameObject.SetActive(true);
		this.leftBtnsAnim["Wait_Left_Btn_Anim"].speed = 2f;
		this.leftBtnsAnim.Play();
		if (!object.Equals(Singleton<EventManager>.Instance.OnAttractivePoint, null))
		{
			Singleton<EventManager>.Instance.OnAttractivePoint();
		}
		this.posterAnim.gameObject.SetActive(true);
		this.posterAnim.Play();
		this.mIsAnimationPlay = false;
		if (!object.Equals(Singleton<EventManager>.Instance.OnBtnColliderEnabled, null))
		{
			Singleton<EventManager>.Instance.OnBtnColliderEnabled(true);
		}
		yield break;
	}
	public void OnSNS()
	{
		this.AddLayer(this.snsLayer);
		Singleton<AudioManager>.Instance.PlaySFX("button");
	}
	public void OnMission()
	{
		this.AddLayer(BaseScene.Instance.missionLayer);
		Singleton<AudioManager>.Instance.PlaySFX("button");
	}
	public void OnFavorite()
	{
		this.AddLayer(this.favoriteLayer);
		Singleton<AudioManager>.Instance.PlaySFX("button");
	}
	public void OnPoster()
	{
		// While a poster change, the entry animation or a shop transition is busy, a tap only
		// plays the click sound.
		if (this.posterLayer.isChange || this.mIsAnimationPlay || this.shopLayer.isOpenClose || this.shopLayer.isEntirePreview)
		{
			Singleton<AudioManager>.Instance.PlaySFX("button");
			return;
		}
		this.shopLayer.OnPreviewInit();
		this.posterLayer.isChange = true;
		this.AddLayer(this.posterLayer);
		// PosterChangeEndCheck clears isChange once the scene animation ends.
		base.StartCoroutine(this.PosterChangeEndCheck());
		Singleton<AudioManager>.Instance.PlaySFX("button");
	}
	public void OnStory()
	{
		// With the stored flag set, the current character's story opens directly in CoverScene;
		// otherwise ManSelectScene opens so a character can be picked.
		if (Prefs.Load<bool>("eventCheckStoryKey"))
		{
			Dictionary<string, object> dictionary = new Dictionary<string, object>();
			dictionary.Add("chr", Singleton<UserInfoManager>.Instance.attackMan);
			dictionary.Add("dayPartLine", Singleton<UserInfoManager>.Instance.GetDayPartLine(Singleton<UserInfoManager>.Instance.attackMan));
			dictionary.Add("isReplay", false);
			BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, "CoverScene", dictionary);
		}
		else
		{
			BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, "ManSelectScene", null);
		}
		Singleton<AudioManager>.Instance.PlaySFX("button");
	}
	public void OnEnding()
	{
		// Same split as OnStory: EpisodeScene directly, or EndingSelectScene.
		if (Prefs.Load<bool>("watchingEnding"))
		{
			Dictionary<string, object> dictionary = new Dictionary<string, object>();
			dictionary.Add("chr", Singleton<UserInfoManager>.Instance.attackMan);
			dictionary.Add("dayPartLine", Singleton<UserInfoManager>.Instance.GetDayPartLine(Singleton<UserInfoManager>.Instance.attackMan));
			dictionary.Add("isReplay", false);
			BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, "EpisodeScene", dictionary);
		}
		else
		{
			BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, "EndingSelectScene", null);
		}
		Singleton<AudioManager>.Instance.PlaySFX("button");
	}
	public void OnDateRoom()
	{
		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, "DateRoomScene", null);
		Singleton<AudioManager>.Instance.PlaySFX("button");
	}
	public void OnPandora()
	{
		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, "PandoraScene", null);
		Singleton<AudioManager>.Instance.PlaySFX("button");
	}
	private IEnumerator PosterChangeEndCheck()
	{
		Animation _anim = base.GetComponent<Animation>();
		while (_anim.isPlaying)
		{
			// The heroine is hidden once the scene animation is 80% through.
			if (_anim["WaitScene_Anim"].normalizedTime >= 0.8f)
			{
				this.heroineObj.SetActive(false);
			}
			yield return new WaitForEndOfFrame();
		}
		// After the scene animation ends, the poster tab plays at normal speed and button
		// colliders are turned off.
		this.posterLayer.tabAnim["Poster_Tab"].speed = 1f;
		this.posterLayer.tabAnim.Play();
		if (!object.Equals(Singleton<EventManager>.Instance.OnBtnColliderEnabled, null))
		{
			Singleton<EventManager>.Instance.OnBtnColliderEnabled(false);
		}
		if (base.IsActiveLayer(this.shopLayer))
		{
			this.shopLayer.OnShopClose();
			// The right buttons return to a fixed local position when the shop was open.
			this.rightBtns.transform.localPosition = new Vector3(243f, -73f, 0f);
		}
		this.attractiveGraph.GraphInit();
		// Button groups return to their pre-animation state so WaitSceneAnim can play them again
		// on the next entry.
		this.wheelAnim.clip.SampleAnimation(this.wheelAnim.gameObject, 0f);
		this.btnsAnim.gameObject.SetActive(false);
		this.leftBtnsAnim.gameObject.SetActive(false);
		this.posterAnim.gameObject.SetActive(false);
		this.posterLayer.isChange = false;
		yield break;
	}
	public void OnShopOpen(SetItem _setData)
	{
		if (this.mIsAnimationPlay)
		{
			return;
		}
		// Item info is always refreshed but the layer is added only if not open, so a second tap
		// updates the shop that is already showing.
		this.shopLayer.SetItemInfoUpdate(_setData);
		if (!base.IsActiveLayer(this.shopLayer))
		{
			this.AddLayer(this.shopLayer);
		}
		Singleton<AudioManager>.Instance.PlaySFX("button");
	}
	public void OnPostChange()
	{
		// Raises the event only when a handler is subscribed.
		if (!object.Equals(Singleton<EventManager>.Instance.OnPostChange, null))
		{
			Singleton<EventManager>.Instance.OnPostChange();
		}
	}
	public void OnPackage()
	{
		this.AddLayer(this.packageLayer);
	}
}
