/*
 * Runs the top bar: the star count, the way into free charging, and the social links that grant
 * stars. The star label refreshes on start and on each OnStarPoint event. A social button goes
 * through OnSocialEvent. If its done flag is unset, an SNS confirm popup is shown with SnsResult
 * as the callback; otherwise SnsResult opens the link with no reward. A rewarded first visit saves
 * the flag at once and pays out half a second later through SocialEventJoin, followed by an alert
 * and a cloud save.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class TopBarManager : MonoBehaviour 
{
    public UILabel goldLabel;
    public GameObject freeObj;
    public GameObject Tumblr;
    public GameObject Instagram;
    public GameObject Twitter;

    void OnEnable()
    {        

    }

    void OnDisable()
    {

    }

	// Use this for initialization
	void Start () 
    {
        StarRefresh();
        // Added in Start and removed in OnDestroy.
        Singleton<EventManager>.Instance.OnStarPoint += StarRefresh;                    

        // TW shows Instagram and hides Twitter and Tumblr; other languages do the reverse. Each
        // button is null-checked, so a top bar may leave any of them unset.
        if (BaseScene.LANGUAGE_TYPE == "TW")
        {
            if(Twitter != null)
            {
                Twitter.SetActive(false);
            }
            if (Tumblr != null)
            {
                Tumblr.SetActive(false);
            }
            if (Instagram != null)
            {
                Instagram.SetActive(true);
            }
        }
        else
        {
            if (Twitter != null)
            {
                Twitter.SetActive(true);
            }
            if (Tumblr != null)
            {
                Tumblr.SetActive(true);
            }
            if (Instagram != null)
            {
                Instagram.SetActive(false);
            }
        }
	}
	
	void OnDestroy()
	{
	    Singleton<EventManager>.Instance.OnStarPoint -= StarRefresh;
	}

	/// <summary>
	/// Shows the userStar value as plain text.
	/// </summary>
	void StarRefresh()
	{
	    goldLabel.text = Singleton<UserInfoManager>.Instance.userStar.ToString();
	}	

	public void OnStar()
	{
	    // Opens the free charge layer on the current scene.
	    BCSceneManager.Instance.CurrentScene().scene.GetComponent<BCScene>().AddLayer(BaseScene.Instance.freeChargeLayer);

	    Singleton<AudioManager>.Instance.PlaySFX("button");
	}

    public void OnFreeCharge(FREE_CHARGE_TYPE _type)
    {
        // Only AD_1 (offerwall) and AD_5 (video ad) do anything; AD_2 to AD_4 fall through without
        // action.
        switch(_type)
        {
            case FREE_CHARGE_TYPE.AD_1:
                Day7OfferwallAds.Instance.ShowOfferwall4();
            break;

            case FREE_CHARGE_TYPE.AD_2:  
            break;
            
            case FREE_CHARGE_TYPE.AD_3:
            break;

            case FREE_CHARGE_TYPE.AD_4:
            break;

            case FREE_CHARGE_TYPE.AD_5:
                Singleton<Day7VideoAdManager>.Instance.ShowVideoAd();
            break;
        }
    }

    /// <summary>
    /// Entry point for a social button. A player who has not done the action yet sees the confirm
    /// popup, and confirming it calls SnsResult(_type, true). A player who has already done it goes
    /// straight to the link with reward false.
    /// </summary>
    public void OnSocialEvent(FreeChargeLayer.SOCIAL_TYPE _type)
    {
        string key = string.Empty;
        switch (_type)
        {
            case FreeChargeLayer.SOCIAL_TYPE.TWITTER_SHARE:
                key = "twitterShareKey";
                break;
            case FreeChargeLayer.SOCIAL_TYPE.YOUTUBE:
                key = "YoutubeKey";
                break;
            case FreeChargeLayer.SOCIAL_TYPE.INSTAGRAM:
                key = "InstagramKey";
                break;
            case FreeChargeLayer.SOCIAL_TYPE.FACEBOOK_LIKE:
                key = "facebookLikeKey";
                break;
            case FreeChargeLayer.SOCIAL_TYPE.TUMBLR:
                key = "tumblrFollowKey";
                break;
        }

        if (!Prefs.Load<bool>(key))
        {
            BaseScene.Instance.SnsPopup(_type, SnsResult);
        }
        else
        {
            SnsResult(_type, false);
        }
    }

    /// <summary>
    /// Opens the link for each of the five listed types whatever reward is. rewardAmount and key
    /// are filled only for those five types.
    /// </summary>
    public void SnsResult(FreeChargeLayer.SOCIAL_TYPE _type, bool reward = true)
    {
        string key = string.Empty;
        int rewardAmount = 0;

        // _type 에 따른 SNS 실행 
        // 조건에 상관없이 실행 1회 진행

        switch (_type)
        {
            case FreeChargeLayer.SOCIAL_TYPE.TWITTER_SHARE:
                Application.OpenURL("https://twitter.com/ExampleStudioUS");

                // Every listed type pays 60; rewardAmount stays 0 for other types, which turns off
                // the reward.
                rewardAmount = 60;
                key = "twitterShareKey";
                break;
            case FreeChargeLayer.SOCIAL_TYPE.YOUTUBE:
                // Only YouTube and Facebook choose a link by language; the other types use one
                // link for all languages.
                if (BaseScene.LANGUAGE_TYPE == "TW") 
                {
                    Application.OpenURL("https://www.youtube.com/channel/EXAMPLE_CHANNEL_TW");
                }
                else
                {
                    Application.OpenURL("https://www.youtube.com/channel/EXAMPLE_CHANNEL_US");
                }

                rewardAmount = 60;
                key = "YoutubeKey";
                break;
            case FreeChargeLayer.SOCIAL_TYPE.INSTAGRAM:
                Application.OpenURL("https://www.instagram.com/examplestudio_tw");

                rewardAmount = 60;
                key = "InstagramKey";
                break;
            case FreeChargeLayer.SOCIAL_TYPE.FACEBOOK_LIKE:
                if (BaseScene.LANGUAGE_TYPE == "TW")
                {
                    Application.OpenURL("https://www.facebook.com/ExampleStudioTW/");
                }
                else
                {
                    Application.OpenURL("https://www.facebook.com/ExampleStudioUS/");
                }

                rewardAmount = 60;
                key = "facebookLikeKey";
                break;
            case FreeChargeLayer.SOCIAL_TYPE.TUMBLR:
                Application.OpenURL("https://blog.examplestudio.example/");
                rewardAmount = 60;
                key = "tumblrFollowKey";
                break;
        }

        // Payment needs all three: reward true, a listed type and no saved flag. For example, a
        // first confirmed YouTube visit passes all three and pays 60. Pressing the button again
        // finds the flag set and only opens the link.
        if (reward)
        {
            if (rewardAmount != 0)
            {
                // Checked again here because the confirm popup may be opened more than once before
                // the first confirm saves the flag.
                if (!Prefs.Load<bool>(key))
                {
                    StartCoroutine(SocialEventJoin(_type, rewardAmount));
                }
            }           
        }
    }

    IEnumerator SocialEventJoin(FreeChargeLayer.SOCIAL_TYPE _type, int _reward)
    {
        // The flag is saved at once, so a second confirm within the delay is not paid; the delay
        // gives the browser a moment to take over before showing the alert.
        JoinSocialEventSave(_type);

        yield return new WaitForSeconds(0.5f);

        Singleton<UserInfoManager>.Instance.userStar = _reward;

        // Text_10 is formatted with the reward amount, for example 60, and shown as a detail-only
        // alert with a background for 1.5 seconds.
        PopupManager.Instance.CallAlert(string.Empty, string.Format(Localization.Get("Text_10"), _reward), true, true, 1.5f);

        Singleton<CloudManager>.Instance.DataSave();
    }

    /// <summary>
    /// Uses the same key mapping as SNSpopup. It saves the flag, notifies OnSocialEvent listeners
    /// so SocialType buttons switch to done, then saves to the cloud, in that order.
    /// </summary>
    private void JoinSocialEventSave(FreeChargeLayer.SOCIAL_TYPE _type)
    {
        string key = string.Empty;
        switch (_type)
        {
            case FreeChargeLayer.SOCIAL_TYPE.TWITTER_SHARE:
                key = "twitterShareKey";
                break;
            case FreeChargeLayer.SOCIAL_TYPE.YOUTUBE:
                key = "YoutubeKey";
                break;
            case FreeChargeLayer.SOCIAL_TYPE.INSTAGRAM:
                key = "InstagramKey";
                break;
            case FreeChargeLayer.SOCIAL_TYPE.TWITTER_FOLLOW:
                key = "twitterFollowKey";
                break;
            case FreeChargeLayer.SOCIAL_TYPE.FACEBOOK_LIKE:
                key = "facebookLikeKey";
                break;
            case FreeChargeLayer.SOCIAL_TYPE.TUMBLR:
                key = "tumblrFollowKey";
                break;
        }
        Prefs.Save<bool>(key, true);

        if (!object.Equals(Singleton<EventManager>.Instance.OnSocialEvent, null))
        {
            Singleton<EventManager>.Instance.OnSocialEvent();
        }

        Singleton<CloudManager>.Instance.DataSave();
    }


	/// <summary>
	/// Sends the scene manager the same action as the hardware back key.
	/// </summary>
	public void OnBack()
	{
        BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_BACKKEY);
	    Singleton<AudioManager>.Instance.PlaySFX("button");
	}
}
