/*
 * Star-earning screen with a charge tab and an event tab: offerwall and rewarded video ads, in-app
 * purchases, and social actions that each pay a one-time reward. While enabled it listens for star
 * changes and finished videos and updates the star label and the daily video counter. Each user
 * action sets isFlag. On close, EndLayer checks isFlag and, if nothing was tried and ads are in
 * use, offers the offerwall in a yes/no popup. Social rewards save a per-action pref flag, raise
 * OnSocialEvent and trigger a cloud save.
 */
using System;
using System.Collections;
using UnityEngine;

public class FreeChargeLayer : BCLayer {

    public enum TAP_TYPE
    {
        CHARGE,
        EVENT,
    }

    public enum INAPP_TYPE
    {
        INAPP_1,
        INAPP_2,
        INAPP_3,
        INAPP_4,
    }

    public enum SOCIAL_TYPE
    {
        TWITTER_SHARE,
        ADD_YELLOW_FRIEND,
        FACEBOOK_LIKE,
        TWITTER_FOLLOW,
        YOUTUBE,
        INSTAGRAM,
        TUMBLR,
    }

    public UIToggle[]       toggles;            // 충전 , 이벤트 토글버튼
    public UILabel starLabel;
    public UILabel videoCount;
    public UISlider videoSlider;

    public GameObject freeObj;
    public GameObject mTumblr;
    public GameObject mInstar;

    public GameObject Label_tipMent;
    public GameObject [] adText;

    public Transform btnFreeAd;
    public Transform btnRestore;

    public GameObject mRestore;
    public GameObject mFreeBtnIOS;
    public GameObject mFreeBtnAOS;

    /// <summary>
    /// Set by OnFreeCharge, OnBuy and OnSocialEvent; EndLayer reads it to decide on the offerwall
    /// popup and leaves it false either way.
    /// </summary>
    private bool isFlag = false;

    #region MonoBehaviour
    private bool isRestore = false;
    /// <summary>
    /// Resets the restore and platform buttons on each enable; the subscriptions are paired with
    /// OnDisable so handlers do not stack across enable cycles.
    /// </summary>
    private void OnEnable()
    {
        mRestore.SetActive(false);
        mFreeBtnIOS.SetActive(false);
        mFreeBtnAOS.SetActive(true);
        Singleton<EventManager>.Instance.OnStarPoint += StarPointUpdate;

        Singleton<Day7VideoAdManager>.Instance.Day7VideoAdFinished += OnVideoReward;

        // Runs once immediately so the label is current before any star event arrives.
        StarPointUpdate();
    }
    private void OnDisable()
    {
        Singleton<EventManager>.Instance.OnStarPoint -= StarPointUpdate;
        Singleton<Day7VideoAdManager>.Instance.Day7VideoAdFinished -= OnVideoReward;
    }

	private void Start () {
      
        // Start runs once, so this layout choice is fixed for the object's lifetime.
        if (!Day7ADLib.Instance.isUseDay7Ad())
        {
            btnRestore.localPosition = new Vector3(0, 210, 0);
            freeObj.SetActive(false);
            Label_tipMent.SetActive(false);
            for (int i = 0; i < adText.Length; i++)
            {
                adText[i].SetActive(false);
            }
        }
        else
        {
            btnFreeAd.localPosition = new Vector3(-140, 60, 0);
            btnRestore.localPosition = new Vector3(140, 265, 0);
            mRestore.SetActive(false);
            mFreeBtnIOS.SetActive(false);
            mFreeBtnAOS.SetActive(true);
        }

        // The TW build shows the Instagram entry in place of Tumblr.
        if (BaseScene.LANGUAGE_TYPE == "TW") {mTumblr.SetActive(false); mInstar.SetActive(true); }
        else {mTumblr.SetActive(true); mInstar.SetActive(false); }
    }
    #endregion
    #region public Func
    public override void StartLayer()
    {
        base.StartLayer();
        // Each open starts on the charge tab.
        toggles[0].Set(true, true);
        toggles[1].Set(false, true);
        gameObject.SetActive(true);
        VideoRefresh();

        // The main ad icon is hidden only on the title scene, and only after the ad library has
        // initialised.
        if (string.Equals(parentScene.gameObject.name, "TitleScene")
            && BaseScene.Instance.isLibADInitSucess)
        {
            Day7ADLib.Instance.HideADMainIcon();
        }
    }

    public override void EndLayer()
    {
        // Closing without any action, with ads in use, offers the offerwall before the layer ends.
        if (!isFlag &&  Day7ADLib.Instance.isUseDay7Ad()) {
            PopupManager.Instance.CallPopup(
                _type: PopupManager.POPUP_TYPE.YES_NO, 
                _title: Localization.Get("Text_344"), 
                _detail: Localization.Get("Text_3"),
                isBackWall: true, 
                okEvent: () => {
                    Day7OfferwallAds.Instance.ShowOfferwall4();
                }
                );
        }
        else
        {
            isFlag = false;
        }

        // The icon hidden by StartLayer is shown again unless the adDeleteKey pref is set.
        if (string.Equals(parentScene.gameObject.name, "TitleScene")
            && BaseScene.Instance.isLibADInitSucess 
            && !Prefs.Load<bool>("adDeleteKey"))
        {
            Day7ADLib.Instance.ShowADMainIcon();
        }

        base.EndLayer();
        gameObject.SetActive(false);
    }
    #endregion
    #region private Func
    private void StarPointUpdate()
    {
        starLabel.text = Singleton<UserInfoManager>.Instance.userStar.ToString();
    }

    private void VideoRefresh()
    {
        int count = Singleton<UserInfoManager>.Instance.dayVideoCount;
        // The daily video limit is 5, and each view fills 0.2 of the slider; 3 views show "3/5"
        // and 0.6.
        videoCount.text = count.ToString() + "/5";
        videoSlider.value = count * 0.2f;
    }
    #endregion
    #region Event Func

    public void OnFreeCharge(FREE_CHARGE_TYPE _type)
    {
        switch (_type)
        {
            case FREE_CHARGE_TYPE.AD_1:
                Day7OfferwallAds.Instance.ShowOfferwall4();
                break;
            case FREE_CHARGE_TYPE.AD_2:
                Day7OfferwallAds.Instance.ShowOfferwall4();
                break;
            case FREE_CHARGE_TYPE.AD_3:
                Day7OfferwallAds.Instance.ShowOfferwall4();
                break;
            case FREE_CHARGE_TYPE.AD_4:
                Day7OfferwallAds.Instance.ShowOfferwall4();
                break;
            case FREE_CHARGE_TYPE.AD_5:
                // At the daily limit an OK popup replaces the video; the reward arrives later
                // through OnVideoReward.
                if (Singleton<UserInfoManager>.Instance.dayVideoCount >= 5)//5번 마지막으로 받을때(최대 카운트)
                {
                    PopupManager.Instance.CallPopup(PopupManager.POPUP_TYPE.OK, Localization.Get("Text_344"), Localization.Get("Text_22"), isBackWall: true);

                }
                else
                {
                    Singleton<Day7VideoAdManager>.Instance.ShowVideoAd();
                }
                break;
        }

        // Set even when only the limit popup was shown.
        isFlag = true;
    }
    public void OnRestore()
    {
    }
    /// <summary>
    /// Each button type maps to one store product id passed to InappPurchase.
    /// </summary>
    public void OnBuy(INAPP_TYPE _type)
    {
        switch (_type)
        {
            case INAPP_TYPE.INAPP_1:
                Singleton<Day7InappManager>.Instance.InappPurchase("gs_glo_star_3300");
                break;
            case INAPP_TYPE.INAPP_2:
                Singleton<Day7InappManager>.Instance.InappPurchase("gs_glo_star_5500");
                break;
            case INAPP_TYPE.INAPP_3:
                Singleton<Day7InappManager>.Instance.InappPurchase("gs_glo_star_11000");
                break;
            case INAPP_TYPE.INAPP_4:
                Singleton<Day7InappManager>.Instance.InappPurchase("gs_glo_star_16500");
                break;
        }

        isFlag = true;
    }

    public void OnSocialEvent(SOCIAL_TYPE _type)
    {

        string shareImageName = string.Empty;
        int reward = 0;

        // The Twitter share pays only through OnShareSuccess, so reward stays 0 here. The other
        // listed types open a page and pay 60. ADD_YELLOW_FRIEND and TWITTER_FOLLOW have no case
        // and only set isFlag.
        switch (_type)
        {
            case SOCIAL_TYPE.TWITTER_SHARE:
                string path = string.Format("Twitter/{0}/share_00", BaseScene.LANGUAGE_TYPE);
                // The share image comes from a language-specific Resources path.
                Texture2D image = Resources.Load<Sprite>(path).texture;
                string shareText = string.Format(Localization.Get("Text_5"), "https://play.google.com/store/apps/details?id=com.example.game");
                SharePlugin.Share(shareText, image, OnShareSuccess);

                break;

            case SOCIAL_TYPE.YOUTUBE:

                if (BaseScene.LANGUAGE_TYPE == "TW") { Application.OpenURL("https://www.youtube.com/channel/example-channel-tw"); }
                else { Application.OpenURL("https://www.youtube.com/channel/example-channel-global"); }
                reward = 60;
                break;

            case SOCIAL_TYPE.FACEBOOK_LIKE:

                if (BaseScene.LANGUAGE_TYPE == "TW") { Application.OpenURL("https://www.facebook.com/example.page.tw/"); }
                else { Application.OpenURL("https://www.facebook.com/example.page.global/"); }

                reward = 60;

                break;
            case SOCIAL_TYPE.INSTAGRAM:

                Application.OpenURL("https://www.instagram.com/example_page_tw");
                reward = 60;

                break;
            case SOCIAL_TYPE.TUMBLR:

                Application.OpenURL("https://blog.example/");
                reward = 60;

                break;
        }

        if (reward != 0)
        {
            StartCoroutine(SocialEventJoin(_type, reward));
        }

        isFlag = true;
    }

    private IEnumerator SocialEventJoin(SOCIAL_TYPE _type, int _reward)
    {
        // The flag is saved at once, which hides the row, so a second tap within the wait is not
        // paid; the 0.5 s wait lets the external URL open before the popup runs.
        JoinSocialEventSave(_type);
        yield return new WaitForSeconds(0.5f);
        Singleton<UserInfoManager>.Instance.userStar = _reward;

        PopupManager.Instance.CallAlert(string.Empty, string.Format(Localization.Get("Text_10"), _reward), true);
        Singleton<CloudManager>.Instance.DataSave();
    }

    /// <summary>
    /// Maps the action to its pref key, stores true, notifies OnSocialEvent listeners if any, then
    /// saves to the cloud.
    /// </summary>
    private void JoinSocialEventSave(SOCIAL_TYPE _type)
    {
        string key = string.Empty;
        switch (_type)
        {
            case SOCIAL_TYPE.TWITTER_SHARE:
                key = "twitterShareKey";
                break;
            case SOCIAL_TYPE.ADD_YELLOW_FRIEND:
                key = "addYellowFriendKey";
                break;
            case SOCIAL_TYPE.FACEBOOK_LIKE:
                key = "facebookLikeKey";
                break;
            case SOCIAL_TYPE.TWITTER_FOLLOW:
                key = "twitterFollowKey";
                break;
            case SOCIAL_TYPE.INSTAGRAM:
                key = "InstagramKey";
                break;
            case SOCIAL_TYPE.TUMBLR:
                key = "tumblrFollowKey";
                break;
            case SOCIAL_TYPE.YOUTUBE:
                key = "YoutubeKey";
                break;
        }

        Prefs.Save(key, true);

        if (Singleton<EventManager>.Instance.OnSocialEvent != null) { Singleton<EventManager>.Instance.OnSocialEvent(); }
        Singleton<CloudManager>.Instance.DataSave();
    }

    /// <summary>
    /// Called when a Alsavio video finishes; it grants 100 stars through the same userStar setter
    /// and counts the day's view.
    /// </summary>
    private void OnVideoReward()
    {
        Singleton<UserInfoManager>.Instance.userStar = 100;
        Singleton<UserInfoManager>.Instance.dayVideoCount += 1;
        // Refreshes the counter so the new count shows while the layer is still open.
        VideoRefresh();
        PopupManager.Instance.CallAlert(string.Empty, Localization.Get("Text_23"), true);
        Singleton<CloudManager>.Instance.DataSave();
    }

    private void OnShareSuccess(bool _isSucess)
    {
        // A cancelled or failed share pays nothing; success pays 60 through the same coroutine as
        // the other actions.
        if (_isSucess) {
            StartCoroutine(SocialEventJoin(SOCIAL_TYPE.TWITTER_SHARE, 60));
        }
    }

    public void OnClose()
    {
        // Goes through EndLayer, so closing by button can also raise the offerwall popup.
        EndLayer();
        Singleton<AudioManager>.Instance.PlaySFX("button");
    }
    #endregion
}
