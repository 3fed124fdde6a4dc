/*
 * Asks the player to confirm a social action, such as a share or a follow, before it happens.
 * PopSetting stores the social type and a callback and picks the localized message. OnClick runs
 * the callback with true and closes. OnClose instead marks the action as done without running the
 * callback. Marking saves a per-type flag, notifies OnSocialEvent listeners such as SocialType
 * buttons, and saves to the cloud.
 */
using System;
using UnityEngine;

public class SNSpopup : BCLayer
{
    public UILabel mLabel_mes;

    FreeChargeLayer.SOCIAL_TYPE socialType;
    Action<FreeChargeLayer.SOCIAL_TYPE, bool> popupEvent;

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

    public void PopSetting(FreeChargeLayer.SOCIAL_TYPE _type, Action<FreeChargeLayer.SOCIAL_TYPE, bool> _popupEvent)
    {
        socialType = _type;
        popupEvent = _popupEvent;
        string text = string.Empty;
        // Only five types have a message; any other type, such as TWITTER_FOLLOW, leaves the label
        // empty.
        switch (_type)
        {
            case FreeChargeLayer.SOCIAL_TYPE.TWITTER_SHARE:
                text = Localization.Get("Text_338");
            break;
            case FreeChargeLayer.SOCIAL_TYPE.YOUTUBE:
                text = Localization.Get("Text_337");
            break;
            case FreeChargeLayer.SOCIAL_TYPE.INSTAGRAM:
                text = Localization.Get("Text_336");
            break;
            case FreeChargeLayer.SOCIAL_TYPE.FACEBOOK_LIKE:
                text = Localization.Get("Text_334");
            break;
            case FreeChargeLayer.SOCIAL_TYPE.TUMBLR:
                text = Localization.Get("Text_335");
            break;
        }
        mLabel_mes.text = text;
    }

    public void OnClick()
    {
        // Runs the callback passed to PopSetting. TopBarManager passes its SnsResult, which opens
        // the link and grants the reward.
        if (popupEvent != null)
            popupEvent(socialType, true);
        EndLayer();
        Singleton<AudioManager>.Instance.PlaySFX("button");
    }

    public void OnClose()
    {
        // Dismissing still saves the flag, so TopBarManager will later open the link for this type
        // without a reward.
        JoinSocialEventSave(socialType);
        EndLayer();

        Singleton<AudioManager>.Instance.PlaySFX("button");
    }

    private void JoinSocialEventSave(FreeChargeLayer.SOCIAL_TYPE _type)
    {
        string key = string.Empty;
        // These key names must match the ones read in SocialType and TopBarManager; otherwise the
        // buttons and the reward checks read a different flag.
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

        // Listeners are invoked only when at least one is attached, which avoids calling a null
        // delegate.
        if (!object.Equals(Singleton<EventManager>.Instance.OnSocialEvent, null))
        {
            Singleton<EventManager>.Instance.OnSocialEvent();
        }

        Singleton<CloudManager>.Instance.DataSave();
    }

}
