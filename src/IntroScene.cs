/*
 * Runs the intro: it shows the title, starts the ad library and then sends the player to login or
 * the title scene. Start hides the logo, shows the title animation's first frame and picks a
 * random background. It then waits for the fade-out event, which sets mIsFadeEnd, and plays the
 * title. When the ad library finishes starting up, OnInitAdComplete stores the result and calls
 * SelectLogin. SelectLogin branches on the saved login type.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class IntroScene : BCScene
{
    private enum LoginType
    {
        First,
        Google,
        Guest
    }
    
    public LoginLayer loginLayer;
    public Animation titleAnim;
    public MainIllustManager mainIllustManager;
    
    /// <summary>
    /// Set by FadeCheck when EventManager raises OnFadeOutEnd; Start polls it every frame before
    /// playing the title.
    /// </summary>
    private bool mIsFadeEnd;
    
    private void OnEnable()
    {
        Day7ADLib.InitAdComplete += OnInitAdComplete;
        Singleton<EventManager>.Instance.OnFadeOutEnd += FadeCheck;
    }
    
    private void OnDisable()
    {
        Day7ADLib.InitAdComplete -= OnInitAdComplete;
        Singleton<EventManager>.Instance.OnFadeOutEnd -= FadeCheck;
    }

    private void FadeCheck()
    {
        mIsFadeEnd = true;
    }

    private void OnInitAdComplete(bool _isSucess)
    {
        BaseScene.Instance.isLibADInitSucess = _isSucess;
        Debug.Log("################ ad Init : " + _isSucess);
        SelectLogin();
    }
    
    private IEnumerator Start()
    {
        BaseScene.Instance.logoAnim.gameObject.SetActive(false);
        // Sampling at time 0 poses the title on its first frame before the fade finishes.
        titleAnim.clip.SampleAnimation(titleAnim.gameObject, 0.0f);
        BaseScene.Instance.mainCharacter = mainIllustManager.RandomBackground();
        while (!mIsFadeEnd) yield return new WaitForEndOfFrame();
        if (BaseScene.LANGUAGE_TYPE == "TW")
            titleAnim.Play("TitleAni_TW");
        else
            titleAnim.Play("Title_Anim");
        while (titleAnim.isPlaying) yield return new WaitForEndOfFrame();
        // The saved int is cast to LoginType: 0 First, 1 Google, 2 Guest.
        LoginType _type = (LoginType)Prefs.Load<int>("loginFlagKey");
        // Returning players see the title for an extra two seconds before ad setup starts.
        if (!_type.Equals(LoginType.First)) yield return new WaitForSeconds(2.0f);
        // Being offline only shows an alert; setup continues anyway.
        if (Application.internetReachability == NetworkReachability.NotReachable) PopupManager.Instance.CallAlert(Localization.Get("Text_20"), Localization.Get("Text_21"), false);
        // Traditional Chinese systems pass their own language to the ad library; all other
        // languages pass English.
        if (Application.systemLanguage == SystemLanguage.ChineseTraditional) Day7ADLib.Instance.Init(Day7ADLib.Brand._ALSAVIO, Day7ADLib.Orientation.Portrait, new Vector2(720, 1280), Application.systemLanguage);
        else Day7ADLib.Instance.Init(Day7ADLib.Brand._ALSAVIO, Day7ADLib.Orientation.Portrait, new Vector2(720, 1280), SystemLanguage.English);
    }
    
    /// <summary>
    /// Called only from the ad-init callback, so routing waits for that init whether it succeeded
    /// or failed.
    /// </summary>
    private void SelectLogin()
    {
        LoginType loginType = (LoginType)Prefs.Load<int>("loginFlagKey");
        switch (loginType)
        {
            case LoginType.First:
                AddLayer(loginLayer);
                break;
            
            case LoginType.Google:
                // An existing session goes straight to TitleScene. Otherwise a login starts behind
                // the indicator layer and OnCloudLoin finishes the flow.
                if(Singleton<CloudSaveManager>.Instance.IsLogin()) BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, "TitleScene");
                else
                {
                    CloudSaveManager.ActionLogin += OnCloudLoin;
                    Singleton<CloudSaveManager>.Instance.Login();
                    AddLayer(BaseScene.Instance.indicatorLayer);
                }
                break;
            
            case LoginType.Guest:
                BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, "TitleScene");
                break;
        }
    }
    
    /// <summary>
    /// Removes itself first so a later login event from elsewhere does not replace the scene again.
    /// Both outcomes end in TitleScene; a failure first shows a popup that must be confirmed.
    /// </summary>
    private void OnCloudLoin(bool _isSuccess)
    {
        CloudSaveManager.ActionLogin -= OnCloudLoin;
        Debug.Log("Login : " + _isSuccess);
        BaseScene.Instance.indicatorLayer.LoadingEnd();
        if (_isSuccess) BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, "TitleScene");
        else
        {
            string _message = Localization.Get("Text_58");
            PopupManager.Instance.CallPopup(PopupManager.POPUP_TYPE.OK, Localization.Get("Text_60"), _message, true, delegate
            {
                BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, "TitleScene");
            });
        }
    }
}
