/*
 * Settings popup for the heroine's first and last names, music and effect volumes, and cloud
 * login. StartLayer fills the inputs and sliders from the character and user managers, then sets
 * mIsInit so the slider callbacks fired by that filling do not write volumes back. The popup's
 * height and button positions depend on whether CloudSaveManager reports a login, and are
 * recalculated on the login-success event. On the title scene it hides the ad main icon while
 * open.
 */
using UnityEngine;

public class SettingLayer : BCLayer
{
    /// <summary>
    /// Stays false until StartLayer has loaded the saved volumes; the slider handlers ignore
    /// changes while it is false.
    /// </summary>
    bool mIsInit;

    #region Name
    public UILabel firstNameTitle;
    public UILabel lastNameTitle;
    public UILabel firstNameLabel;
    public UIInput firstNameInput;
    public UILabel lastNameLabel;
    public UIInput lastNameInput;
    #endregion

    #region Sound
    public UISlider bgmSlider;
    public UISlider sfxSlider;
    #endregion

    [Header("팝업창 조정 관련(클라우드 로그인 시)")]
    public GameObject btn;
    public GameObject processing;
    public GameObject GuideBtn;
    public UIWidget popup;
    public GameObject[] cloudBtns;

    void OnEnable()
    {
        Singleton<EventManager>.Instance.OnLoginSuccess += UIReposition;
        Singleton<EventManager>.Instance.OnSettingName += OnSettingNameChange;
    }

    void OnDisable()
    {
        Singleton<EventManager>.Instance.OnLoginSuccess -= UIReposition;
        Singleton<EventManager>.Instance.OnSettingName -= OnSettingNameChange;
    }

    /// <summary>
    /// For the TW language type the two title labels swap their localized texts, so the caption
    /// above the first input differs by language.
    /// </summary>
    void Start()
    {
        if(BaseScene.LANGUAGE_TYPE == "TW")
        {
            firstNameTitle.text = Localization.Get("Text_170"); //이름
            lastNameTitle.text = Localization.Get("Text_171"); //성(姓)
        }
        else
        {
            firstNameTitle.text = Localization.Get("Text_171"); //성
            lastNameTitle.text = Localization.Get("Text_170"); //이름
        }

        cloudBtns[0].SetActive(true);
        cloudBtns[1].SetActive(false);
    }

    public override void StartLayer()
    {
        base.StartLayer();
        gameObject.SetActive(true);

        UIReposition();

        firstNameInput.value = Singleton<CharacterManager>.Instance.heroineFirstName;
        lastNameInput.value = Singleton<CharacterManager>.Instance.heroineLastName;

        firstNameLabel.text = Singleton<CharacterManager>.Instance.heroineFirstName;
        lastNameLabel.text = Singleton<CharacterManager>.Instance.heroineLastName;

        bgmSlider.value = Singleton<UserInfoManager>.Instance.bgmVolume;
        sfxSlider.value = Singleton<UserInfoManager>.Instance.sfxVolume;
        mIsInit = true;

        if (string.Equals(parentScene.gameObject.name, "TitleScene") && BaseScene.Instance.isLibADInitSucess && Day7ADLib.Instance.isInitSuccess)
            Day7ADLib.Instance.HideADMainIcon();
    }

    public override void EndLayer()
    {
        // Mirrors the hide in StartLayer, but the icon comes back only if the saved ad-delete flag
        // is false.
        if (string.Equals(parentScene.gameObject.name, "TitleScene") && BaseScene.Instance.isLibADInitSucess && Day7ADLib.Instance.isInitSuccess && !Prefs.Load<bool>("adDeleteKey"))
            Day7ADLib.Instance.ShowADMainIcon();
        
        base.EndLayer();

        gameObject.SetActive(false);
        mIsInit = false;
    }

    /// <summary>
    /// An empty input shows an alert and keeps the old name. Otherwise the name is stored,
    /// confirmed by an alert and saved to the cloud.
    /// </summary>
    public void OnChangeUserFirstName()
    {
        if(string.IsNullOrEmpty(firstNameInput.value))
        {
            PopupManager.Instance.CallAlert(string.Empty, Localization.Get("Text_91"), true);
            return;
        }

        Singleton<CharacterManager>.Instance.heroineFirstName = firstNameInput.value;
        PopupManager.Instance.CallAlert(string.Empty, Localization.Get("Text_92"), true);
        Singleton<CloudManager>.Instance.DataSave();
    }

    /// <summary>
    /// Same flow as the first-name handler, with its own alert text for an empty input.
    /// </summary>
    public void OnChangeUserLastName()
    {
        if (string.IsNullOrEmpty(lastNameInput.value))
        {
            PopupManager.Instance.CallAlert(string.Empty, Localization.Get("Text_93"), true);
            return;
        }

        Singleton<CharacterManager>.Instance.heroineLastName = lastNameInput.value;
        PopupManager.Instance.CallAlert(string.Empty, Localization.Get("Text_92"), true);
        Singleton<CloudManager>.Instance.DataSave();
    }

    /// <summary>
    /// Strips Environment.NewLine from the typed text to keep the name on one line. A lone newline
    /// character that differs from Environment.NewLine is left in place.
    /// </summary>
    public void OnFirstChange()
    {
        firstNameInput.value = firstNameInput.value.Replace(System.Environment.NewLine, string.Empty);
    }

    public void OnLastChange()
    {
        lastNameInput.value = lastNameInput.value.Replace(System.Environment.NewLine, string.Empty);
    }

    public void OnBGMChange(UISlider _slider)
    {
        if (!mIsInit)
            return;

        Singleton<UserInfoManager>.Instance.bgmVolume = _slider.value;
    }

    public void OnSFXChange(UISlider _slider)
    {
        if (!mIsInit)
            return;

        Singleton<UserInfoManager>.Instance.sfxVolume = _slider.value;
    }

    /// <summary>
    /// An existing session is logged out first, so Login always starts fresh. parentScene must
    /// carry a TitleScene component, because its handler is attached to the static ActionLogin
    /// before Login. TitleScene removes that handler again when the login result arrives.
    /// </summary>
    public void OnCloudLogin()
    {
        if (Singleton<CloudSaveManager>.Instance.IsLogin())
            Singleton<CloudSaveManager>.Instance.Logout();

        CloudSaveManager.ActionLogin += parentScene.GetComponent<TitleScene>().OnCloudLoin;
        Singleton<CloudSaveManager>.Instance.Login();
        parentScene.AddLayer(BaseScene.Instance.indicatorLayer);
    }

    /// <summary>
    /// When logged in, the popup is 624 high, the login button is hidden and the two link buttons
    /// sit at y -195. When logged out, the popup is 714 high, the button shows and the links sit at
    /// y -281, which is 90 units lower.
    /// </summary>
    void UIReposition()
    {
        if (Singleton<CloudSaveManager>.Instance.IsLogin())
        {
            popup.height = 624;
            btn.SetActive(false);
            processing.transform.localPosition = new Vector3(-133, -195, 0);
            GuideBtn.transform.localPosition = new Vector3(133, -195);
        }
        else
        {
            popup.height = 714;
            btn.SetActive(true);
            processing.transform.localPosition = new Vector3(-133, -281, 0);
            GuideBtn.transform.localPosition = new Vector3(133, -281);
        }
        
    }
    public void OnUserInfoProcessing()
    {
        Application.OpenURL("http://admin.provision.example/provision/provision.php?lang=en");
    }

    /// <summary>
    /// Opens a notice page chosen by the language type.
    /// </summary>
    public void OnGuide()
    {
        //URL
        if (BaseScene.LANGUAGE_TYPE == "TW")
            Application.OpenURL("http://news.notice.example/news_v1.0/api/notice/regView.ctv?appPackage=app&noticeId=b34442304af04631faa2644947a9fd48");
        else
            Application.OpenURL("http://news.notice.example/news_v1.0/api/notice/regView.ctv?appPackage=app&noticeId=d1db671cce96f958b24b613b26577451");
    }

    public void OnClose()
    {
        EndLayer();
        Singleton<AudioManager>.Instance.PlaySFX("button");
    }

    /// <summary>
    /// Refreshes the inputs and labels from CharacterManager when the name-setting event fires, so
    /// names changed elsewhere show here.
    /// </summary>
    void OnSettingNameChange()
    {
        firstNameInput.value = Singleton<CharacterManager>.Instance.heroineFirstName;
        lastNameInput.value = Singleton<CharacterManager>.Instance.heroineLastName;

        firstNameLabel.text = Singleton<CharacterManager>.Instance.heroineFirstName;
        lastNameLabel.text = Singleton<CharacterManager>.Instance.heroineLastName;
    }
}
