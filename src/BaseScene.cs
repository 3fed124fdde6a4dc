/*
 * Acts as the base scene. Awake sets the frame rate, screen sleep, encrypted-pref keys and
 * language, and publishes this object as a static Instance. OnEnable and OnDisable attach and
 * detach the offerwall, purchase, restore, coupon and time-event handlers. Each handler grants
 * stars, items, hints or ad removal, then calls CloudManager DataSave. Start hooks the scene
 * manager's change and exit events, waits for the logo animation and picks the first scene. Later
 * scene changes run FadeIn and FadeOut on the shared fadeInOut object, and other public methods
 * toggle the top bar, back wall, bottom area and popup layers.
 */
using UnityEngine;
using System.Collections;

public class BaseScene : BCScene
{
    /// <summary>
    /// Chooses which child of topUI is shown while the bar is in its resting state: freeCharges for
    /// FREE_CHARGE, title for TITLE.
    /// </summary>
    public enum TOP_UI_STATE
    {
        FREE_CHARGE,
        TITLE
    }

    /// <summary>
    /// Awake sets this to the same code it gives Localization.language, so other code can read the
    /// current language without going through Localization.
    /// </summary>
    public static string LANGUAGE_TYPE = "EN";

    public SNSpopup SNSpopup;
    public GameObject fadeInOut;
    public GameObject backWall;
    public GameObject copyRights;

    [Header("공통 레이어")]
    public Animation logoAnim;

    [Header("상단 UI 관련")]
    public TOP_UI_STATE topState = TOP_UI_STATE.FREE_CHARGE;
    public GameObject topUI;
    public GameObject topSocial;
    public GameObject freeCharges;
    public GameObject title;
    public GameObject starBtn;
    public UILabel titleLabel;

    [Header("공통 레이어")]
    public FreeChargeLayer freeChargeLayer;
    public MissionLayer missionLayer;
    public TwitterShareLayer twitterShareLayer;
    public GameObject ShareLayer;
    public IndicatorLayer indicatorLayer;
    public ReviewLayer reviewLayer;


    //FADE 공통 값//
    private const float FADE_DURATION = 0.5f;

    /// <summary>
    /// Assigned in Awake, so it holds whichever BaseScene ran Awake most recently.
    /// </summary>
    public static BaseScene Instance { get; set; }

    public bool isLibADInitSucess { get; set; }

    public string mainCharacter { get; set; }

    public string replaceAfterScene
    {
        get;
        set;
    }
    private void Awake()
    {
        // Publishing Instance in Awake makes it available before any Start method, including this
        // class's own Start coroutine.
        Instance = this;
        // vSyncCount must be 0, or Unity ignores targetFrameRate and follows the display refresh
        // instead.
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 45;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // The keys are assigned in Awake, so they are in place before Start pushes the first
        // scene.
        EncryptedPlayerPrefs.keys = new string[5]
{
    "KEY_PLACEHOLDER_1",
    "KEY_PLACEHOLDER_2",
    "KEY_PLACEHOLDER_3",
    "KEY_PLACEHOLDER_4",
    "KEY_PLACEHOLDER_5"
};

        // Only ChineseTraditional maps to "TW"; every other system language, Simplified Chinese
        // included, falls to "EN".
        switch (Application.systemLanguage)
        {
            case SystemLanguage.ChineseTraditional:
                Localization.language = "TW";
                LANGUAGE_TYPE = "TW";
                break;
            default:
                Localization.language = "EN";
                LANGUAGE_TYPE = "EN";
                break;
        }
    }

    void OnEnable()
    {
        // Each handler added here is removed in OnDisable. Without that, a disabled or destroyed
        // scene would still receive purchase and reward callbacks. CouponManager.Instance and
        // TimeEventManager.Instance must already exist when this runs.
        Day7OfferwallAds.Event_OfferwallSuccess += OnOfferwallSuccess;

        Day7InappManager.PurchaseSucceedEvent += PurchaseSuccess;
        Day7InappManager.RestoreSucceedEvent += RestreSuccess;

        CouponManager.Instance.OnReward += OnCouponReward;
        CouponManager.Instance.OnFailed += OnCouponFail;

        TimeEventManager.Instance.OnHasEvent += OnTImeEventReward;
    }

    void OnDisable()
    {
        Day7OfferwallAds.Event_OfferwallSuccess -= OnOfferwallSuccess;
        Day7InappManager.PurchaseSucceedEvent -= PurchaseSuccess;
        Day7InappManager.RestoreSucceedEvent -= RestreSuccess;

        CouponManager.Instance.OnReward -= OnCouponReward;
        CouponManager.Instance.OnFailed -= OnCouponFail;

        TimeEventManager.Instance.OnHasEvent -= OnTImeEventReward;
    }

    void OnOfferwallSuccess(int _point)
    {
        // The offerwall amount goes to the userStar setter unchanged, and the alert shows the same
        // number.
        UserInfoManager.Instance.userStar = _point;
        PopupManager.Instance.CallAlert(string.Empty, string.Format(Localization.Get("Text_10"), _point), _isDetailOnly: true, _showTime: 1.5f);
        MissionManager.Instance.AddMissionCount(1, 1);
    }
    void OnCouponReward(CouponServerData.Reward[] _rewards)
    {
        // The loading indicator is closed before any reward is applied. OnCouponFail does the
        // same, so the indicator ends whichever outcome arrives.
        indicatorLayer.LoadingEnd();
        
        // An empty rewards array closes the indicator and grants nothing. GetCouponReward is never
        // reached, so no cloud save happens either.
        for (int i = 0; i < _rewards.Length; i++)
        {
            GetCouponReward(_rewards[i]);
        }
    }

    void OnCouponFail(string _code, string _des)
    {
        indicatorLayer.LoadingEnd();
        // Formatting through "{0}" turns a null description into an empty string instead of
        // passing null to the alert.
        string message = string.Format("{0}", _des);
        // For code "IC" the server's description is replaced by the localized Text_11 message. Any
        // other code shows the server's text as it is.
        if (string.Equals(_code, "IC"))
        {
            message = Localization.Get("Text_11");
        }
        PopupManager.Instance.CallAlert(string.Empty, message, _isDetailOnly: true, _showTime: 1.5f);
    }

    void GetCouponReward(CouponServerData.Reward _reward) //쿠폰, 타임이벤트 보상
    {
        // compIdx picks the reward kind: 0 stars, 1 item 115, 2 the HAYAN couple items, 3 hints 1
        // to 5, 4 ad removal. Any other index grants nothing but still reaches the cloud save.
        int rewardIdx = _reward.compIdx;

        int starValue = 0;

        switch (rewardIdx)
        {
            case 0: //별
                starValue = _reward.compCnt;
                UserInfoManager.Instance.userStar = starValue;
                string starMsg = string.Format(Localization.Get("Text_12"), starValue);
                PopupManager.Instance.CallAlert(Localization.Get("Text_13"), starMsg, _isDetailOnly: false, _showTime: 1.5f);

                break;
            case 1: //마야 의상
                // The 20 heroine points are given only the first time item 115 is owned. A
                // repeated coupon still calls PossessItem and adds the 150 stars, but skips the
                // points.
                if (UserInfoManager.Instance.IsPossessItem(115) == false)
                {
                    CharacterManager.Instance.AddPoint(CHARACTERS.HEROINE, 20);
                }
                UserInfoManager.Instance.PossessItem(115);
                UserInfoManager.Instance.userStar = 150;
                PopupManager.Instance.CallAlert(string.Empty, Localization.Get("Text_14"), _isDetailOnly: true, _showTime: 1.5f);
                break;
            case 2: //하얀찾기 프리미엄
                // GetCoupleItemNum must return at least two indices, because both [0] and [1] are
                // read.
                int[] _itemIndex = ItemManager.Instance.GetCoupleItemNum(CHARACTERS.HAYAN);

                UserInfoManager.Instance.PossessItem(_itemIndex[0]);
                UserInfoManager.Instance.PossessItem(_itemIndex[1]);
                CharacterManager.Instance.AddPoint(CHARACTERS.HEROINE, 200);
                // This sets the same "maidPackageKey" flag that RestreSuccess checks, so a later
                // restore of gs_glo_package_13000 returns before granting the package again.
                Prefs.Save("maidPackageKey", true);

                if (EventManager.Instance.OnShopBtnUpdate != null)
                {
                    EventManager.Instance.OnShopBtnUpdate();
                }
                PopupManager.Instance.CallAlert(string.Empty, Localization.Get("Text_15"), _isDetailOnly: true, _showTime: 1.5f);

                break;
            case 3:
                // Passes the strings "1" through "5" to BuyHint, one call per hint.
                for (int i = 1; i <= 5; i++)
                {
                    UserInfoManager.Instance.BuyHint(i.ToString());
                }

                if (EventManager.Instance.OnShopBtnUpdate != null)
                {
                    EventManager.Instance.OnShopBtnUpdate();
                }
                PopupManager.Instance.CallAlert(string.Empty, Localization.Get("Text_15"), _isDetailOnly: true, _showTime: 1.5f);
                break;
            case 4: //광고 제거
                // AdDelete saves "adDeleteKey" and hides the main ad icon but, unlike the purchase
                // path, leaves UserInfoManager.isAdFree unchanged.
                AdDelete(); 
                break;
        }

        // Runs after every switch branch, including an unmatched index, so the cloud copy is saved
        // once per reward.
        CloudManager.Instance.DataSave();
    }

    void OnTImeEventReward(DataServerEvent _data)
    {
        string eventName = _data.evtName;

        // Each entry in compList is granted separately, and each one triggers its own DataSave.
        for (int i = 0; i < _data.compList.Length; i++)
        {
            GetTImeEventReward(_data.compList[i], eventName);
        }
    }
    void GetTImeEventReward(DataServerEvent.Reward _reward, string _eventName) //타임 이벤트 보상
    {
        int rewardIdx = _reward.compIdx;
        int rewardCount = _reward.compCnt;
        // rewardDesc is used only in the error log of the default branch.
        string rewardDesc = _reward.compDesc;

        int starValue = 0;

        // Cases 0 to 3 match GetCouponReward but show Text_16 instead of Text_15 for cases 2 and
        // 3. There is no case 4, so index 4 here is treated as an item id in the default branch.
        switch (rewardIdx)
        {
            case 0: //별
                starValue = _reward.compCnt;
                UserInfoManager.Instance.userStar = starValue;
                string starMsg = string.Format(Localization.Get("Text_12"), starValue);
                PopupManager.Instance.CallAlert(Localization.Get("Text_13"), starMsg, _isDetailOnly: false, _showTime: 1.5f);

                break;
            case 1: //마야 의상
                if (UserInfoManager.Instance.IsPossessItem(115) == false)
                {
                    CharacterManager.Instance.AddPoint(CHARACTERS.HEROINE, 20);
                }
                UserInfoManager.Instance.PossessItem(115);
                UserInfoManager.Instance.userStar = 150;
                PopupManager.Instance.CallAlert(string.Empty, Localization.Get("Text_14"), _isDetailOnly: true, _showTime: 1.5f);
                break;
            case 2: //하얀찾기 프리미엄
                int[] _itemIndex = ItemManager.Instance.GetCoupleItemNum(CHARACTERS.HAYAN);

                UserInfoManager.Instance.PossessItem(_itemIndex[0]);
                UserInfoManager.Instance.PossessItem(_itemIndex[1]);
                CharacterManager.Instance.AddPoint(CHARACTERS.HEROINE, 200);
                Prefs.Save("maidPackageKey", true);

                if (EventManager.Instance.OnShopBtnUpdate != null)
                {
                    EventManager.Instance.OnShopBtnUpdate();
                }
                PopupManager.Instance.CallAlert(string.Empty, Localization.Get("Text_16"), _isDetailOnly: true, _showTime: 1.5f);

                break;
            case 3:
                for (int i = 1; i <= 5; i++)
                {
                    UserInfoManager.Instance.BuyHint(i.ToString());
                }

                if (EventManager.Instance.OnShopBtnUpdate != null)
                {
                    EventManager.Instance.OnShopBtnUpdate();
                }
                PopupManager.Instance.CallAlert(string.Empty, Localization.Get("Text_16"), _isDetailOnly: true, _showTime: 1.5f);
                break;

            default:
                // Any other index is checked against ItemManager. For example, index 120 is
                // possessed only if ItemContains(120) is true; otherwise it is logged and skipped.
                if (ItemManager.Instance.ItemContains(rewardIdx))
                {
                    UserInfoManager.Instance.PossessItem(rewardIdx);
                    PopupManager.Instance.CallAlert(Localization.Get("Text_13"), Localization.Get("Text_17"), false, true, 1.5f, false);
                }
                else
                {
                    Debug.LogError("TimeEventReward itemID error. desc : " + rewardDesc + " rewardIdx : " + rewardIdx);
                }
                break;

        }

        CloudManager.Instance.DataSave();
    }

    public void RestreSuccess(string _productId)
    {

        // A restore grants entitlements without telling the user and without sending stats. The
        // star products restore only the ad-free state; their stars are not granted again.
        switch (_productId)
        {
            case "gs_glo_star_11000":
                UserInfoManager.Instance.isAdFree = true;
                AdDelete();
                break;
            case "gs_glo_star_16500":
                UserInfoManager.Instance.isAdFree = true;
                AdDelete();
                break;
            case "gs_glo_package_13000":
                // The saved flag stops a package from being granted twice. This early return also
                // skips the "Restore" flag and DataSave below.
                if (Prefs.Load<bool>("maidPackageKey"))
                {
                    return;
                }
                // This mirrors the purchase branch (items, couple look, stars, points, ad removal)
                // but does not show the share layer.
                int[] _itemIndex = ItemManager.Instance.GetCoupleItemNum(CHARACTERS.HAYAN);
                UserInfoManager.Instance.PossessItem(_itemIndex[0]);
                UserInfoManager.Instance.PossessItem(_itemIndex[1]);
                LookManager.Instance.StripCoupleLook();
                LookManager.Instance.EquipCoupleLook(CHARACTERS.HAYAN);
                UserInfoManager.Instance.userStar = 33000;
                CharacterManager.Instance.AddPoint(CHARACTERS.HEROINE, 200);
                Prefs.Save("maidPackageKey", true);
                AdDelete();
                if (EventManager.Instance.OnShopBtnUpdate != null)
                {
                    EventManager.Instance.OnShopBtnUpdate();
                }
                break;

            case "gs_glo_package_5500":
                // "starPacakageKey" must keep this exact spelling, because PurchaseSuccess writes
                // the same key that this check reads.
                if (Prefs.Load<bool>("starPacakageKey"))
                {
                    return;
                }
                UserInfoManager.Instance.userStar = 20000;
                Prefs.Save("starPacakageKey", true);
                if (EventManager.Instance.OnShopBtnUpdate != null)
                {
                    EventManager.Instance.OnShopBtnUpdate();
                }
                break;
            case "gs_glo_package_3300":
                if (Prefs.Load<bool>("inappHintKey"))
                {
                    return;
                }
                UserInfoManager.Instance.userStar = 5000;
                for (int i = 1; i <= 5; i++)
                {
                    UserInfoManager.Instance.BuyHint(i.ToString());
                }
                Prefs.Save("inappHintKey", true);
                if (EventManager.Instance.OnShopBtnUpdate != null)
                {
                    EventManager.Instance.OnShopBtnUpdate();
                }
                break;
        }

        // Reached for product ids that did nothing and for restores that granted something, but
        // not after one of the early returns above.
        Prefs.Save("Restore", true);

        CloudManager.Instance.DataSave();
    }

    public void PurchaseSuccess(Day7InappManager.Product _product)
    {
        // Unlike RestreSuccess, none of these branches checks a saved flag first, so each
        // completed purchase grants its contents again. Unknown product ids grant nothing but
        // still reach DataSave.
        switch (_product.product_id)
        {
            //일반 결제
            case "gs_glo_star_3300":
                UserInfoManager.Instance.userStar = 6000;
                // SendStats takes a label, an amount and the product. Package labels carry a
                // leading 2, for example "25500" for gs_glo_package_5500, which keeps them apart
                // from the plain star labels.
                StatsInfoManager.Instance.SendStats("3300", 3300, _product);
                break;
            case "gs_glo_star_5500":
                UserInfoManager.Instance.userStar = 10000;
                StatsInfoManager.Instance.SendStats("5500", 5500, _product);
                break;
            case "gs_glo_star_11000":
                UserInfoManager.Instance.userStar = 22000;
                UserInfoManager.Instance.isAdFree = true;
                AdDelete();
                StatsInfoManager.Instance.SendStats("11000", 11000, _product);
                break;
            case "gs_glo_star_16500":
                UserInfoManager.Instance.userStar = 36000;
                UserInfoManager.Instance.isAdFree = true;
                AdDelete();
                StatsInfoManager.Instance.SendStats("16500", 16500, _product);
                break;

            //패키지
            case "gs_glo_package_13000":
                int[] _itemIndex = ItemManager.Instance.GetCoupleItemNum(CHARACTERS.HAYAN);

                UserInfoManager.Instance.PossessItem(_itemIndex[0]);
                UserInfoManager.Instance.PossessItem(_itemIndex[1]);
                // The current couple look is removed before the HAYAN look is equipped, so the two
                // looks are never worn together.
                LookManager.Instance.StripCoupleLook();
                LookManager.Instance.EquipCoupleLook(CHARACTERS.HAYAN);
                twitterShareLayer.SetCoupleShare(CHARACTERS.HAYAN, Localization.Get("Text_18"), Localization.Get("Text_19"));
                // The share layer is added to whichever scene is current at purchase time, not to
                // this BaseScene.
                BCSceneManager.Instance.CurrentScene().scene.GetComponent<BCScene>().AddLayer(twitterShareLayer);
                UserInfoManager.Instance.userStar = 33000;
                CharacterManager.Instance.AddPoint(CHARACTERS.HEROINE, 200);
                Prefs.Save("maidPackageKey", true);
                AdDelete();
                if (EventManager.Instance.OnShopBtnUpdate != null)
                {
                    EventManager.Instance.OnShopBtnUpdate();
                }
                StatsInfoManager.Instance.SendStats("213000", 13000, _product);
                break;

            case "gs_glo_package_5500":
                UserInfoManager.Instance.userStar = 20000;
                // Saving this flag lets RestreSuccess skip this package later. The same holds for
                // "maidPackageKey" and "inappHintKey" in the other package branches.
                Prefs.Save("starPacakageKey", true);
                if (EventManager.Instance.OnShopBtnUpdate != null)
                {
                    EventManager.Instance.OnShopBtnUpdate();
                }

                StatsInfoManager.Instance.SendStats("25500", 5500, _product);

                break;

            case "gs_glo_package_3300":
                UserInfoManager.Instance.userStar = 5000;

                for (int i = 1; i <= 5; i++)
                {
                    UserInfoManager.Instance.BuyHint(i.ToString());
                }

                Prefs.Save("inappHintKey", true);
                if (EventManager.Instance.OnShopBtnUpdate != null)
                {
                    EventManager.Instance.OnShopBtnUpdate();
                }

                StatsInfoManager.Instance.SendStats("23300", 3300, _product);

                break;

        }

        CloudManager.Instance.DataSave();
    }
    public static void ShowBannerAD()
    {
    }

    IEnumerator Start()
    {
        // Action 선언
        BCSceneManager.Instance.SceneChageStart += SceneChangeStart;
        // These subscriptions are made in Start and are not removed anywhere in this class.
        BCSceneManager.Instance.SceneChageEnd += SceneChangeEnd;
        BCSceneManager.Instance.Exit += Exit;
        BCSceneManager.Instance.resourceAutoUnLoad = true;

        // Polls once per frame, at end of frame, until the logo animation stops, so the first
        // scene change waits for the logo to finish.
        while (logoAnim.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }
        // If equalsBundleVersion is true, the bundle download starts and no scene is pushed here.
        // Otherwise a stored "Permission" of 0 (also the default when the key was never set) sends
        // the player to PermissionScene, and any other value goes to IntroScene.
        if(Singleton<BundleDownload>.Instance.equalsBundleVersion)
           Singleton<BundleDownload>.Instance.BundleDownloadStart(false);
        else if (PlayerPrefs.GetInt("Permission", 0) == 0)
        {
            BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, "PermissionScene");
        }
        else
        {
            BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, "IntroScene");
        }
    }

    void SceneChangeStart(string _sceneName)
    {
        // Sets the scene manager's start delay to the same 0.5 s used for the fade-in, so the two
        // share one duration.
        BCSceneManager.Instance.sceneChageStartDelay = FADE_DURATION;
        StartCoroutine(FadeIn(fadeInOut, FADE_DURATION));
    }

    void SceneChangeEnd(string _sceneName)
    {
        // The fade-out starts when the change ends, reversing the overlay that SceneChangeStart
        // faded in.
        StartCoroutine(FadeOut(fadeInOut, FADE_DURATION));
    }

    void Exit()
    {
        // Once ads have been removed through AdDelete, exit quits at once. Otherwise the
        // end-of-app ad is shown instead, and DataSave runs in both cases.
        if (Prefs.Load<bool>("adDeleteKey"))
        {
            Application.Quit();
        }
        else
        {
            Day7ADLib.Instance.ShowADEnd();
        }

        CloudManager.Instance.DataSave();
    }

    public IEnumerator FadeIn(GameObject _obj, float _duration)
    {
        // The tween is set up while the object is still inactive and starts from alpha 0. Waiting
        // one frame before SetActive keeps the overlay from flashing fully opaque. If the object
        // is already active, no tween is started and the method only waits.
        if (_obj.activeSelf == false)
        {
            TweenAlpha.Begin(_obj, _duration, 1).from = 0f;
            yield return new WaitForEndOfFrame();
            _obj.SetActive(true);
        }
        // Waits the fade duration plus 0.1 s, which is 0.6 s with FADE_DURATION, so a caller that
        // yields on this coroutine resumes after the fade has finished.
        yield return new WaitForSeconds(_duration + 0.1f);
    }

    public IEnumerator FadeOut(GameObject _obj, float _duration)
    {
        // Always tweens from fully opaque to transparent, whatever alpha the overlay had before.
        TweenAlpha.Begin(_obj, _duration, 0).from = 1f;
        yield return new WaitForSeconds(_duration + 0.1f);
        // The overlay is disabled after the tween has had 0.1 s of margin, so FadeIn's activeSelf
        // check sees it as inactive next time.
        _obj.SetActive(false);
        if (Equals(EventManager.Instance.OnFadeOutEnd, null) == false)
        {
            EventManager.Instance.OnFadeOutEnd();
        }
        if (backWall.activeSelf)
            SetActiveBackWall(false);

        // Resets the overlay to black after each fade-out, so a color set through FadeColorChange
        // lasts for one fade cycle only.
        FadeColorChange(Color.black);
    }

    public void ShowTopBar(bool _isShow,bool _showStarBar = true)
    {
        // topSocial is hidden on every call, whichever arguments are passed.
        topSocial.SetActive(false);
        topUI.SetActive(_isShow);
        starBtn.SetActive(_showStarBar);
        // When the bar is hidden, its children are reset to match topState. A later show then
        // starts in the right layout even if a change animation was cut off.
        if (!_isShow)
        {
            if (topState.Equals(TOP_UI_STATE.FREE_CHARGE))
            {
                freeCharges.transform.localPosition = Vector3.zero;
                freeCharges.SetActive(true);
                title.SetActive(false);
            }
            else if (topState.Equals(TOP_UI_STATE.TITLE))
            {
                title.transform.localPosition = Vector3.zero;
                freeCharges.SetActive(false);
                title.SetActive(true);
            }
        }
    }

    public void ChangeTopUI(TOP_UI_STATE _showUIType, bool _isAnimRun = false)
    {
        // A request for the state already stored returns at once, so no animation is replayed.
        if (topState.Equals(_showUIType))
        {
            return;
        }
        topState = _showUIType;
        // With animation, the clip alone is trusted to move and toggle freeCharges and title. This
        // branch only starts playback.
        if (_isAnimRun)
        {
            if (_showUIType.Equals(TOP_UI_STATE.FREE_CHARGE))
            {
                topUI.GetComponent<Animation>().Play("Top_Change_Show_Free_Anim");
            }
            else if (_showUIType.Equals(TOP_UI_STATE.TITLE))
            {
                topUI.GetComponent<Animation>().Play("Top_Change_Show_Title_Anim");
            }
        }
        else
        {
            // Stopping the clip first keeps it from overriding the positions and active flags set
            // below. localPosition is zeroed because the animation may have left the child moved.
            topUI.GetComponent<Animation>().Stop();
            if (_showUIType.Equals(TOP_UI_STATE.FREE_CHARGE))
            {
                freeCharges.transform.localPosition = Vector3.zero;
                freeCharges.SetActive(true);
                title.SetActive(false);
            }
            else if (_showUIType.Equals(TOP_UI_STATE.TITLE))
            {
                title.transform.localPosition = Vector3.zero;
                freeCharges.SetActive(false);
                title.SetActive(true);
            }
        }
    }

    public void TitleChange(string _title)
    {
        titleLabel.text = _title;
    }

    public void FadeColorChange(Color _color)
    {
        // fadeInOut must have a UISprite component, or GetComponent returns null and setting the
        // color throws.
        fadeInOut.GetComponent<UISprite>().color = _color;
    }

    public void SetActiveBackWall(bool _isActive)
    {
        backWall.SetActive(_isActive);
    }

    public void BottomActive(bool _isActive, bool _isAdOnly = false)
    {
        if (_isAdOnly)
        {
            copyRights.SetActive(false);
            ShowBannerAD();
            return;
        }

        copyRights.SetActive(_isActive);

        if (_isActive)
        {
            ShowBannerAD();
        }
    }

    public void SnsPopup(FreeChargeLayer.SOCIAL_TYPE _type, System.Action<FreeChargeLayer.SOCIAL_TYPE, bool> _popupEvent)
    {
        // The popup is set up with the social type and callback before it is pushed as a layer, so
        // the layer has its data when it appears.
        SNSpopup.PopSetting(_type, _popupEvent);
        AddLayer(SNSpopup);
    }

    public bool ShareLayerType()
    {
        // Reports whether the share layer GameObject is currently active.
        return ShareLayer.active;
    }

    public void AdDelete()
    {
        // This flag is what Exit checks to decide between quitting at once and showing the end ad.
        Prefs.Save("adDeleteKey", true);
        Day7ADLib.Instance.HideADMainIcon();
    }

    public void OnFreePopup()
    {
        // Pushes the free-charge layer onto this base scene, not onto the currently active scene.
        AddLayer(freeChargeLayer);
    }
}
