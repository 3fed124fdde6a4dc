/*
 * Shows the asset-bundle download screen: a progress bar, a step counter, rotating localized tips
 * and a carousel of character profiles with fading portraits. BundleScene hooks download and fade
 * events in OnEnable and unhooks them in OnDisable. The download starts only when the scene's
 * fade-out ends and calls BundleDownStart. From there a coroutine swaps the shown character every
 * few seconds, while the download manager's callbacks drive the bar and the step text.
 * BundleProfileManager fills the profile labels for whichever character is current.
 */
using System.Collections;
using UnityEngine;

public class BundleProfileManager : MonoBehaviour
{
    public UILabel characterName;
    public UILabel height;
    public UILabel age;
    public UILabel birthday;
    public UILabel school;

    /// <summary>
    /// Fades the panel in from alpha 0 to 1 over one second and fills the labels from the
    /// character's profile. The TW language shows the single full name; other languages join first
    /// and last name with a space.
    /// </summary>
    public void Set(CHARACTERS _chr)
    {
        Profile profile = Singleton<CharacterManager>.Instance.GetProfile(_chr);

        TweenAlpha alpha = TweenAlpha.Begin(gameObject, 1.0f, 1.0f);
        alpha.from = 0;

        if(BaseScene.LANGUAGE_TYPE == "TW")
        {
            characterName.text = profile.fullName;
        }
        else
        {
            characterName.text = string.Format("{0} {1}", profile.firstName, profile.lastName);
        }
        height.text = profile.height;
        age.text = profile.age;
        birthday.text = profile.birthday;
        school.text = profile.school;
    }
}

public class BundleScene : BCScene 
{
    public BundleProfileManager profileManager;
    public CharacterFadeChange standingFade;
    public CharacterFadeChange sdFade;

    public BundleTip bundleTip;
    public UIProgressBar progressBar;
    public UILabel process;
    public UILabel detail;

    public UI2DSprite spBg;
    public Sprite[] spriteImage;

    int mDetailCount;
    string[] BUNDLE_DETAIL;

    int currentCharacterNum = 1;


    void OnEnable()
    {
        // Plain assignment here replaces any progress handler already set, while the completion
        // handler is added alongside any others.
        Singleton<AssetBundleManager>.Instance.downloadProgress = OnDownloadProgress;
        Singleton<AssetBundleManager>.Instance.downloadComplete += OnDownloadSuccess;
        Singleton<BundleDownload>.Instance.OnDownProcessState += OnDownProcessState;
        Singleton<EventManager>.Instance.OnFadeOutEnd += BundleDownStart;        
    }

    void OnDisable()
    {
        // Assigning null drops every handler on these two delegates, not only this scene's.
        Singleton<AssetBundleManager>.Instance.downloadProgress = null;
        Singleton<AssetBundleManager>.Instance.downloadComplete -= OnDownloadSuccess;
        Singleton<BundleDownload>.Instance.OnDownProcessState = null;        
        Singleton<EventManager>.Instance.OnFadeOutEnd -= BundleDownStart;
    }
	
	void Start () 
    {
        if (BaseScene.LANGUAGE_TYPE == "TW")
        {         
            // spriteImage needs at least two entries: index 1 is used for TW, index 0 for every
            // other language.
            spBg.sprite2D = spriteImage[1];
        }
        else
        {          
            spBg.sprite2D = spriteImage[0];
        }

        Day7ADLib.Instance.HideADMainIcon();
        BaseScene.Instance.ShowTopBar(false, true);
        BaseScene.Instance.BottomActive(true, false);


        profileManager.Set(CHARACTERS.WOOBIN);

        bundleTip.Init();

        // Loads the 18 tip strings Text_Bundle_0 to Text_Bundle_17. The first one is shown
        // straight away, because mDetailCount starts at 0.
        BUNDLE_DETAIL = new string[18];
        for (int i = 0; i < 18; i++)
        {
            string key = string.Format("Text_Bundle_{0}", i);
            BUNDLE_DETAIL[i] = Localization.Get(key);
        }

        detail.text = BUNDLE_DETAIL[mDetailCount];
	}

    /// <summary>
    /// Left empty, so the back key does nothing while bundles download.
    /// </summary>
    public override void BackPressed()
    {
    
    }
    
    /// <summary>
    /// Runs when the fade-out finishes. It starts the download, shows the first tip for the
    /// character set in Start and begins the character rotation.
    /// </summary>
    void BundleDownStart()
    {
        Singleton<BundleDownload>.Instance.BundleDownloadStart(true);

        bundleTip.gameObject.SetActive(true);
        bundleTip.OnDirectStart(CHARACTERS.WOOBIN);
    
        StartCoroutine(CharacterChange());
    }

    IEnumerator CharacterChange()
    {
        // Has no exit of its own; it runs until the coroutine is stopped or the object is
        // deactivated or destroyed.
        while (true)
        {
            yield return new WaitForSeconds(5);
            bundleTip.Init();

            // Steps through the enum values 2, 3, 4, 5, then jumps from 6 to 11 and from 12 back
            // to 1. Starting at 1, the order is 2, 3, 4, 5, 11, 1, 2 and so on.
            currentCharacterNum += 1;
            if (currentCharacterNum > 11)
                currentCharacterNum = 1;
            else if (currentCharacterNum > 5)
                currentCharacterNum = 11;
            CHARACTERS _nextChr = (CHARACTERS)currentCharacterNum;

            profileManager.Set(_nextChr);
            
            OnChange(_nextChr);
            // Leaves 0.7 seconds after the portrait fades start before the tip for the new
            // character is shown.
            yield return new WaitForSeconds(0.7f);
            bundleTip.gameObject.SetActive(true);
            bundleTip.OnDirectStart(_nextChr);
        }
    }
    
    void OnDownloadProgress(float _value, int _index, int _totalIndex)
    {
        progressBar.value = _value;
    }

    void OnDownloadSuccess(bool _isSuccess)
    {
        if (_isSuccess)
        {
            progressBar.value = 1;
        }
    }

    /// <summary>
    /// Called as each download step begins; it resets the bar and shows the next tip. The tip at
    /// mDetailCount is shown before the counter advances, so the first call repeats tip 0 from
    /// Start. After tip 17 the counter wraps back to 0.
    /// </summary>
    void OnDownProcessState(int _index, int _totalIndex)
    {
        progressBar.value = 0;

        detail.text = BUNDLE_DETAIL[mDetailCount];
        mDetailCount++;
        if (mDetailCount >= BUNDLE_DETAIL.Length)
        {
            mDetailCount = 0;
        }

        // NGUI color tags colour the current step differently from the slash and the total, so
        // step 3 of 10 reads 3/10 in two colours.
        process.text = string.Format("[D03B85FF]{0}[B6B6B6FF]/{1}", _index, _totalIndex);

    }

    /// <summary>
    /// The SD portrait fades over 0.75 seconds and the standing one over 1.1 seconds.
    /// </summary>
    void OnChange(CHARACTERS _chr)
    {
        sdFade.OnFadeChange(_chr, "SD", 0.75f);
        standingFade.OnFadeChange(_chr, "Standing", 1.1f);
    }
}
