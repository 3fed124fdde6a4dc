/*
 * Keeps a social button's look in step with its saved done flag. On enable it subscribes to
 * OnSocialEvent and refreshes at once. Each refresh maps the type to its preference key and
 * toggles the buttons, so a flag saved elsewhere updates the button right away.
 */
using UnityEngine;

public class SocialType : MonoBehaviour 
{          
    public FreeChargeLayer.SOCIAL_TYPE type;
    public GameObject[] btns;

    void OnEnable()
    {
        // Refreshing immediately covers flags saved while this object was disabled, since no event
        // reached it then.
        Singleton<EventManager>.Instance.OnSocialEvent += UpdateSocialEventBtn;

        UpdateSocialEventBtn();
    }


    void OnDisable()
    {
        Singleton<EventManager>.Instance.OnSocialEvent -= UpdateSocialEventBtn;
    }

    void UpdateSocialEventBtn()
    {
        string key = string.Empty;
        switch (type)
        {
            case FreeChargeLayer.SOCIAL_TYPE.TWITTER_SHARE:
                key = "twitterShareKey";
                break;
            case FreeChargeLayer.SOCIAL_TYPE.ADD_YELLOW_FRIEND:
                key = "addYellowFriendKey";
                break;      
            case FreeChargeLayer.SOCIAL_TYPE.FACEBOOK_LIKE:
                key = "facebookLikeKey";
                break;            
            case FreeChargeLayer.SOCIAL_TYPE.TWITTER_FOLLOW:
                key = "twitterFollowKey";
                break;
            case FreeChargeLayer.SOCIAL_TYPE.YOUTUBE:
                key = "YoutubeKey";
                break;        
            case FreeChargeLayer.SOCIAL_TYPE.INSTAGRAM:
                key = "InstagramKey";
                break;        
            case FreeChargeLayer.SOCIAL_TYPE.TUMBLR:
                key = "tumblrFollowKey";
                break;
        }

        // With two buttons, btns[0] is the not-done state and btns[1] the done state, so exactly
        // one shows. With a single button, that button is simply hidden once the action is done.
        // btns needs at least one entry.
        if (Prefs.Load<bool>(key))
        {
            if (btns.Length > 1)
            {
                btns[0].SetActive(false);
                btns[1].SetActive(true);
            }
            else
            {
                btns[0].SetActive(false);
            }
        }
        else
        {
            if (btns.Length > 1)
            {
                btns[0].SetActive(true);
                btns[1].SetActive(false);
            }
            else
            {
                btns[0].SetActive(true);
            }
        }        
    }
}
