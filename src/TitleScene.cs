/*
 * Title screen scene. On Start it sets the bars and ads, rewinds the title and button animations,
 * and picks a background and its music. When the fade-out ends it runs the title animation and the
 * daily attendance check, which compares the server date with the saved next-attendance date and
 * opens the attendance layer on the right day. Menu buttons go through BundleAndPrologueCheck
 * before opening layers or pushing scenes. The cloud callbacks handle login and save-load results,
 * and each one removes its own static subscriptions once it is called.
 */
using UnityEngine;
using System.Collections;
using System;
using SA.Common.Pattern;

public class TitleScene : BCScene
{
    [Header("레이어들")]
    public ResourcesPop resourcesPop;
    public SettingLayer settingLayer;
    public PromotionCodeLayer promotionCodeLayer;
    public AttendanceLayer attendLayer;

    [Header("배경")]
    public MainIllustManager mainIllustManager;
    public Animation titleAnim;
    public Animation buttonAnim;

    [Header("기타")]
    public GameObject couponBtn;

    /// <summary>
    /// Day number to save when the attendance reward is claimed, which is the day shown at the next
    /// attendance; AttendCheck sets it.
    /// </summary>
    int mAttendDay;

    string sawFrontKey = "sawFrontKey";

    void OnEnable()
    {
        Singleton<EventManager>.Instance.OnFadeOutEnd += AttendCheck;
        Singleton<EventManager>.Instance.OnFadeOutEnd += OnTitleAnimStart;

        Singleton<EventManager>.Instance.OnAttendSave += OnAttendSave;
    }

    void OnDisable()
    {
        Singleton<EventManager>.Instance.OnFadeOutEnd -= AttendCheck;
        Singleton<EventManager>.Instance.OnFadeOutEnd -= OnTitleAnimStart;

        Singleton<EventManager>.Instance.OnAttendSave -= OnAttendSave;
    }

    void Start()
    {
        //광고재설치 체크
        if (Singleton<UserInfoManager>.Instance.isAdFree)
            Singleton<UserInfoManager>.Instance.isAdFree = true;

        BaseScene.Instance.ShowTopBar(false, true);
       
        if (!Day7ADLib.Instance.isUseDay7Ad())
            couponBtn.SetActive(false);

        if (Day7ADLib.Instance.GetAdFree() || !Day7ADLib.Instance.isUseDay7Ad())
            BaseScene.Instance.BottomActive(false);
        else
            BaseScene.Instance.BottomActive(true);

        // Sampling frame zero of each clip poses both objects at their animation start before the
        // fade ends and TitleAnimProccess plays them.
        titleAnim.clip.SampleAnimation(titleAnim.gameObject, 0);
        buttonAnim.clip.SampleAnimation(buttonAnim.gameObject, 0);

        // A character name left in BaseScene selects that background once and is then cleared;
        // otherwise a random background is picked. The resulting name decides the BGM: n1 gets
        // list entry 1, and any other name gets entry 0.
        string _lastAccessChar = BaseScene.Instance.mainCharacter;

        if (string.IsNullOrEmpty(_lastAccessChar))
        {
            _lastAccessChar = mainIllustManager.RandomBackground();
        }
        else
        {
            mainIllustManager.SelectBackground(_lastAccessChar);
            BaseScene.Instance.mainCharacter = string.Empty;
        }

        if (string.Equals(_lastAccessChar, "n1"))
            Singleton<AudioManager>.Instance.PlayBGM(Strings.MAIN_BGM_LIST[1]);
        else
            Singleton<AudioManager>.Instance.PlayBGM(Strings.MAIN_BGM_LIST[0]);

        // Runs only when both ad libraries report successful init. On the first run the front ad
        // is not shown and sawFrontKey is saved, so the front ad appears from the second title
        // visit on unless adDeleteKey is set.
        if (BaseScene.Instance.isLibADInitSucess && Day7ADLib.Instance.isInitSuccess)
        {
            if (Prefs.Load<bool>(sawFrontKey))
            {
                if (!Prefs.Load<bool>("adDeleteKey"))
                {
                    Day7ADLib.Instance.ShowADFront(Day7ADLib.AniType.scale);
                }
            }
            else
            {
                Day7ADLib.Instance.isClosedADFront = true;
                Prefs.Save<bool>(sawFrontKey, true);
            }

            if(!Prefs.Load<bool>("adDeleteKey"))
            {
                Day7ADLib.Instance.ShowADMainIcon();
            }
        }
    }

    /// <summary>
    /// The ending alert shows only once, because the flag is cleared right after the alert is
    /// called.
    /// </summary>
    void OnTitleAnimStart()
    {
        StartCoroutine(TitleAnimProccess());

        if (Prefs.Load<bool>("endingAchieveKey"))
        {
            PopupManager.Instance.CallAlert(string.Empty, Localization.Get("Text_94"), true);
            Prefs.Save<bool>("endingAchieveKey", false);
        }
    }

    IEnumerator TitleAnimProccess()
    {
        string aniName = string.Empty;

        if (BaseScene.LANGUAGE_TYPE == "TW")
        {
            aniName = "TitleAni_TW";
        }
        else
        {
            aniName = "Title_Anim";
        }

        titleAnim.Play(aniName);
        // Waits until the title clip passes 85% of its length, then starts the button animation so
        // the two overlap.
        while (titleAnim[aniName].normalizedTime <= 0.85f)
        {
            yield return new WaitForEndOfFrame();
        }

        buttonAnim.Play();
    }

    /// <summary>
    /// Both dates are compared at day precision after being formatted to yyyy-MM-dd. The saved time
    /// is the day after the last claim, so gap = saved - now. A gap of 0 means the next consecutive
    /// day: the saved count is shown, then advanced, with 8 wrapping to 1. A gap of -1 or less
    /// means a day was missed, so the count restarts at day 1. A positive gap means today was
    /// already claimed, so only the time event check runs. An unparsable server time skips
    /// everything.
    /// </summary>
    void AttendCheck()
    {
        string _attendTime = Prefs.Load<string>("attendTimeKey");
        int _attendCount = Prefs.Load<int>("attendCountKey");

        //서버타임 가지고 온 시간체크
        string _time = Singleton<NetworkManager>.Instance.serverTime;
        DateTime _dateNow;
        if (!System.DateTime.TryParse(_time, out _dateNow))
            return;


        // No saved time means this is the first attendance: day 1 is shown and day 2 is queued.
        if (string.IsNullOrEmpty(_attendTime))
        {
            attendLayer.SetAttend(1);
            AddLayer(attendLayer);

            mAttendDay = 2;
        }
        else
        {
            _dateNow = System.DateTime.Parse(Singleton<NetworkManager>.Instance.serverTime);
            DateTime _attendDate = DateTime.Parse(_attendTime);

            _dateNow = DateTime.Parse(_dateNow.ToString("yyyy-MM-dd"));
            _attendDate = DateTime.Parse(_attendDate.ToString("yyyy-MM-dd"));

            TimeSpan _timeGape = _attendDate - _dateNow;

            if (_timeGape.TotalDays <= 0 && _timeGape.TotalDays > -1)
            {
                attendLayer.SetAttend(_attendCount);
                AddLayer(attendLayer);

                _attendCount++;
                if(_attendCount > 7)
                    _attendCount = 1;

                mAttendDay = _attendCount;
            }
            else if (_timeGape.TotalDays <= -1)
            {
                attendLayer.SetAttend(1);
                AddLayer(attendLayer);

                mAttendDay = 2;
            }
            else
            {
                //보상없이
                SA.Common.Pattern.Singleton<TimeEventManager>.Instance.CheckEvent();
            }

            // On any new day, including after a missed day, the daily video count and the package
            // popup flag are reset and saved.
            if (_timeGape.TotalDays <= 0)
            {
                Singleton<UserInfoManager>.Instance.dayVideoCount = 0;
                Prefs.Save<bool>("packagePopupKey", false);
                Singleton<CloudManager>.Instance.DataSave();
            }
        }
    }

    /// <summary>
    /// Stores the day after the server date at midnight. For example, a server time in the
    /// afternoon of day D is saved as D+1 00:00:00, which AttendCheck later treats as the next
    /// claimable day.
    /// </summary>
    void AttendSave(int _count)
    {
        DateTime _attendDate = DateTime.Parse(Singleton<NetworkManager>.Instance.serverTime);
        _attendDate = DateTime.Parse(_attendDate.ToString("yyyy-MM-dd"));
        _attendDate = _attendDate.AddDays(1);

        Prefs.Save<string>("attendTimeKey", _attendDate.ToString("yyyy-MM-dd HH:mm:ss"));
        Prefs.Save<int>("attendCountKey", _count);
        Singleton<CloudManager>.Instance.DataSave();
    }

    /// <summary>
    /// Runs on the attend-save event that AttendanceReward raises when a reward is claimed, so the
    /// date is saved only after a claim.
    /// </summary>
    public void OnAttendSave()
    {
        AttendSave(mAttendDay);
    }

    public void OnSetting()
    {
        if (!BundleAndPrologueCheck(string.Empty))
            return;

        AddLayer(settingLayer);
        Singleton<AudioManager>.Instance.PlaySFX("button");
    }

    public void OnStartEvnet()
    {
        if (!BundleAndPrologueCheck(string.Empty))
            return;

        AddLayer(BaseScene.Instance.freeChargeLayer);
        Singleton<AudioManager>.Instance.PlaySFX("button");
    }

    public void OnPromotionCode()
    {
        if (!BundleAndPrologueCheck(string.Empty))
            return;

        AddLayer(promotionCodeLayer);
        Singleton<AudioManager>.Instance.PlaySFX("button");
    }

    public void OnGameStart()
    {
        if (!BundleAndPrologueCheck("WaitScene"))
            return;

        BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, "WaitScene");
        Singleton<AudioManager>.Instance.PlaySFX("button");
    }

    public void OnPandora()
    {
        if (!BundleAndPrologueCheck("PandoraScene"))
            return;

        BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, "PandoraScene");
        Singleton<AudioManager>.Instance.PlaySFX("button");
    }

    public void OnMemory()
    {
        if (!BundleAndPrologueCheck("MemoryScene"))
            return;

        BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, "MemoryScene");
        Singleton<AudioManager>.Instance.PlaySFX("button");
    }

    /// <summary>
    /// Returns true only when bundles are downloaded and the prologue rule allows _afterScene.
    /// Without bundles it opens resourcesPop with the target. If the prologue has never been
    /// finished, any target pushes PrologueScene and stores the target to go to afterward. If the
    /// prologue was finished once before, only WaitScene is rerouted through it and other targets
    /// pass.
    /// </summary>
    bool BundleAndPrologueCheck(string  _afterScene)
    {
        if(!Singleton<BundleDownload>.Instance.isBundleDownSuccess)
        {
            resourcesPop.SceneName(_afterScene);
            AddLayer(resourcesPop);
            Singleton<AudioManager>.Instance.PlaySFX("button");
            return false;
        }

        if (!Singleton<UserInfoManager>.Instance.isFinishPrologue)
        {
            if (!Singleton<UserInfoManager>.Instance.firstFinishPrologue)
            {
                BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, "PrologueScene");
                BaseScene.Instance.replaceAfterScene = _afterScene;
                return false;
            }
            else
            {
                if (string.Equals(_afterScene, "WaitScene"))
                {
                    BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, "PrologueScene");
                    BaseScene.Instance.replaceAfterScene = _afterScene;
                    return false;
                }
            }
        }

        return true;
    }

    #region CloudCallback
    /// <summary>
    /// Offers to overwrite local data with the cloud save whose description appears in the message.
    /// Yes loads it and returns to the title scene, popping to it by name or refreshing if already
    /// there; No saves the local data to the cloud instead. The login flag and the login-success
    /// event are set before the player answers.
    /// </summary>
    void OnCloudDataLoadSuccess(string _stringData, string _Description, long _LastModifiedTimestamp)
    {
        CloudSaveManager.ActionGameLoadSuccess -= OnCloudDataLoadSuccess;
        CloudSaveManager.ActionGameLoadFail -= OnCloudDataLoadFail;
        CloudSaveManager.ActionGameLoadEmpty -= OnCloudDataEmpty;

        Debug.Log("Load Success");
        string _message = string.Format(Localization.Get("Text_55"), _Description);

        BaseScene.Instance.indicatorLayer.LoadingEnd();
        PopupManager.Instance.CallPopup(
            PopupManager.POPUP_TYPE.YES_NO,
            Localization.Get("Text_344"),
            _message,
            true,
            delegate ()
            {
                Singleton<CloudManager>.Instance.DataLoad(_stringData);
                if (!BCSceneManager.Instance.CurrentScene().scene.name.Equals("TitleScene"))
                    BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_POPFORNAME, "TitleScene");
                else
                    BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REFRESH, null);
            },
            delegate ()
            {
                Singleton<CloudManager>.Instance.DataSave();
            },
            true
            );
        

        Prefs.Save<int>("loginFlagKey", 1);

        if (!object.Equals(Singleton<EventManager>.Instance.OnLoginSuccess, null))
            Singleton<EventManager>.Instance.OnLoginSuccess();
    }

    /// <summary>
    /// Logs out so the next login attempt starts fresh, then reports the failure.
    /// </summary>
    void OnCloudDataLoadFail()
    {
        CloudSaveManager.ActionGameLoadSuccess -= OnCloudDataLoadSuccess;
        CloudSaveManager.ActionGameLoadFail -= OnCloudDataLoadFail;
        CloudSaveManager.ActionGameLoadEmpty -= OnCloudDataEmpty;

        Debug.Log("Load Fail");
        Singleton<CloudSaveManager>.Instance.Logout();

        string _message = Localization.Get("Text_56");
        PopupManager.Instance.CallPopup(PopupManager.POPUP_TYPE.OK, Localization.Get("Text_57"), _message, true, null, null, true);
        BaseScene.Instance.indicatorLayer.LoadingEnd();
    }

    /// <summary>
    /// An empty cloud save counts as logged in, and the local data is uploaded to fill it.
    /// </summary>
    void OnCloudDataEmpty()
    {
        CloudSaveManager.ActionGameLoadSuccess -= OnCloudDataLoadSuccess;
        CloudSaveManager.ActionGameLoadFail -= OnCloudDataLoadFail;
        CloudSaveManager.ActionGameLoadEmpty -= OnCloudDataEmpty;

        Debug.Log("Empty Data");
        Prefs.Save<int>("loginFlagKey", 1);

        if (!object.Equals(Singleton<EventManager>.Instance.OnLoginSuccess, null))
            Singleton<EventManager>.Instance.OnLoginSuccess();


        BaseScene.Instance.indicatorLayer.LoadingEnd();
        Singleton<CloudManager>.Instance.DataSave();
    }

    /// <summary>
    /// Detaches itself from the static ActionLogin, since SettingLayer attaches it before every
    /// Login and repeated attachments would stack. On success it subscribes the three load
    /// callbacks, each of which removes all three, and then calls Load. On failure it shows an
    /// alert, and that alert's OK replaces the title scene.
    /// </summary>
    public void OnCloudLoin(bool _isSuccess)
    {
        CloudSaveManager.ActionLogin -= OnCloudLoin;
        Debug.Log("Login : " + _isSuccess);

        if (_isSuccess)
        {
            CloudSaveManager.ActionGameLoadSuccess += OnCloudDataLoadSuccess;
            CloudSaveManager.ActionGameLoadFail += OnCloudDataLoadFail;
            CloudSaveManager.ActionGameLoadEmpty += OnCloudDataEmpty;

            Singleton<CloudSaveManager>.Instance.Load();
        }
        else
        {
            string _message = Localization.Get("Text_58"); //계정이 없습니다. 설정메뉴에서 고유코드를 확인하고, 신규 계정을 만들어 게임을 진행해 주시기 바랍니다.

            PopupManager.Instance.CallPopup(
                PopupManager.POPUP_TYPE.OK,
                Localization.Get("Text_60"),
                _message,
                true,
                delegate ()
                {
                    BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, "TitleScene");
                },
                null,
                true
                );

            BaseScene.Instance.indicatorLayer.LoadingEnd();
        }
    }
    #endregion
}
