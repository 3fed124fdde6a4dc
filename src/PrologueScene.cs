/*
 * Runs the prologue as a fixed chain of coroutines, Prologue_1 to Prologue_6, which starts when
 * EventManager raises OnFadeOutEnd and ends by replacing the scene with PansignScene. Each step
 * swaps backgrounds behind the shared fade object, plays Animation clips and waits on the mIsPass
 * flag, which OnPass sets and the waits clear after use. Three stretches hand control to scripted
 * episodes: EpisodeManager supplies StoryData lines, StoryProcess applies each line, and
 * OnTalkPass moves to the next one. The isDirect counter goes up when fades and character
 * directions start and down as they finish, and OnTalkPass ignores taps while it is above zero.
 * Back and the skip popup jump straight to PansignScene.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PrologueScene : BCScene {
    
    public PansignEntry pansignEntry;

    [Header("매니저들")]
    public EpisodeManager episodeManager;
    public MobileMessageManager mobileMessageManager;

    [Header("에피소드 캐릭터 관리")]
    public EpisodeCharacterManager episodeCharacterManager;

    [Header("레이어")]
    public MinicutLayer minicutLayer;
    public ItemMinicutLayer itemMinicutLayer;

    [Header("UI")]
    public UILabel nameLabel;
    public UILabel mentLabel;

    public TextFx.TextFxNGUI[] textFx;
    /// <summary>
    /// Slots 0–3 and 6–7 carry timed captions played with the TextAni_in and TextAni_out clips, and
    /// slots 4 and 5 carry the GirlsTalk lines, so the array needs at least eight entries.
    /// </summary>
    public UILabel[] textLabel;

    [Header("오브젝트")]
    public GameObject skipBtn;
    public GameObject fade;
    public GameObject copyRights;
    public GameObject talkDirect;
    public GameObject flowerParticle;
    public GameObject dayTv;
    public GameObject heroineMinicut;
    public GameObject flowerText;
    /// <summary>
    /// Revealed one by one in Prologue_5 and turned off again behind the following fade.
    /// </summary>
    public GameObject[] hearts;

    [Header("애니메이션")]
    public Animation talkBoxAnim;
    public Animation cameraWalking;
    public Animation entireOut;
    public Animation mastermindAnim;
    public Animation carAnim;
    public Animation entireIllust;
    public Animation logoAnim;
    public Animation TitleAnim;
    
    public CameraShake shake;
    
    [Header("버튼들")]
    public BoxCollider2D talkBtn;
    public BoxCollider2D passBtn;

    /// <summary>
    /// Seconds, counted at 0.033 per frame rather than real time, that the pass button stays off
    /// while an intro clip plays; 2 is reached on the 61st frame however long the frames take.
    /// </summary>
    float waitTIme = 2f;

    private CHARACTERS mEpisodeChracter;
    /// <summary>
    /// Line being shown; it is null once the episode runs out, which StoryProcess treats as a pass.
    /// </summary>
    private StoryData mCurData;

    /// <summary>
    /// Works as a counter: setting true adds one, setting false removes one without going below
    /// zero, and it reads true while any remain. Example: a FadeIn and an app direction overlap, so
    /// the count is 2; when the fade ends it drops to 1, and taps are still ignored until
    /// OnDirectEnd brings it to 0.
    /// </summary>
    public bool isDirect
    {
        get 
        {
            if(mDirectCount <= 0)
            {
                return false;
            }
            return true;
        }
        set
        {
            if(value)
            {
               mDirectCount = mDirectCount + 1;
            }
            else
            {
                mDirectCount -= 1;
                if (mDirectCount < 0)
                {
                    mDirectCount = 0;
                }
            }
        }
    }

    /// <summary>
    /// Stored as a string in mSelectNum; reads -1 until a value has been set, otherwise parses the
    /// stored digits back.
    /// </summary>
    public int selectNum
    {
        get
        {
            if(string.IsNullOrEmpty(mSelectNum))
            {
                return -1;
            }
            
            return int.Parse(mSelectNum);
        }
        set
        {
            mSelectNum = value.ToString();
        }
    }

    public Sprite[] ImageTvLogo;
    public Sprite[] ImageCar;

    public UI2DSprite spTVLogo;
    public UI2DSprite spCar;
    /// <summary>
    /// When LANGUAGE_TYPE is TW, the second sprite of each pair is used, and any other language
    /// uses the first, so both arrays need two entries. Setup leaves the first background, the
    /// mobile BGM and the particles running, with only the pass button live until the prologue
    /// chain starts.
    /// </summary>
    private void Start() {

        if (BaseScene.LANGUAGE_TYPE == "TW")
        {
			spTVLogo.sprite2D = ImageTvLogo[1];
			spCar.sprite2D = ImageCar[1];
        }
        else
        {
            spTVLogo.sprite2D = ImageTvLogo[0];
            spCar.sprite2D = ImageCar[0];
        }
        
        Day7ADLib.Instance.HideADMainIcon();
        
        BaseScene.Instance.ShowTopBar(false, true);
        BaseScene.Instance.BottomActive(false, false);
        skipBtn.SetActive(false);

        SetBg("1_prologue_bg_1_2");

        Singleton<AudioManager>.Instance.PlayBGM("bgm_mobile");

        flowerParticle.SetActive(true);
        talkBtn.enabled = false;
        passBtn.enabled = true;
    }

    /// <summary>
    /// Subscribed here and removed in OnDisable so a disabled scene stops reacting; OnFadeOutEnd is
    /// what starts the prologue chain.
    /// </summary>
    private void OnEnable() {
        Singleton<EventManager>.Instance.OnTalkPass += OnTalkPass;
        Singleton<EventManager>.Instance.OnDirectEnd += OnDirectEnd;
        Singleton<EventManager>.Instance.OnFadeOutEnd += PrologueStart;
    }

    private void OnDisable() {
        Singleton<EventManager>.Instance.OnTalkPass -= OnTalkPass;
        Singleton<EventManager>.Instance.OnDirectEnd -= OnDirectEnd;
        Singleton<EventManager>.Instance.OnFadeOutEnd -= PrologueStart;
    }

    public override void BackPressed()
    {
        OnSkip();
    }

    /// <summary>
    /// Runs on every OnFadeOutEnd, so each raise of that event while the scene is enabled starts a
    /// new Prologue_1.
    /// </summary>
    void PrologueStart()
    {
        StartCoroutine(Prologue_1());
    }

    /// <summary>
    /// Label 1 appears 2 s after label 0 and label 2 appears 1.5 s later; then labels 1 and 2 fade
    /// out a second apart. The pass button stays off for the whole 6.5 s and is turned back on just
    /// before Prologue_2.
    /// </summary>
    IEnumerator Prologue_1()
    {
        // Clears any earlier pass so it cannot cut short the waits that follow.
        mIsPass = false;
        passBtn.enabled = false;
        textLabel[0].gameObject.SetActive(true);
        textLabel[0].GetComponent<UILabel>().text = Localization.Get("Text_74");
        textLabel[0].gameObject.GetComponent<Animation>().Play("TextAni_in");
        yield return new WaitForSeconds(2f);
        textLabel[0].gameObject.GetComponent<Animation>().Play("TextAni_out");
        textLabel[1].gameObject.SetActive(true);
        textLabel[1].GetComponent<UILabel>().text = Localization.Get("Text_75");
        textLabel[1].gameObject.GetComponent<Animation>().Play("TextAni_in");
        yield return new WaitForSeconds(1.5f);
        textLabel[2].gameObject.SetActive(true);
        textLabel[2].GetComponent<UILabel>().text = Localization.Get("Text_76");
        textLabel[2].gameObject.GetComponent<Animation>().Play("TextAni_in");
        yield return new WaitForSeconds(1f);        
        textLabel[1].gameObject.GetComponent<Animation>().Play("TextAni_out");
        yield return new WaitForSeconds(1f); 
        textLabel[2].gameObject.GetComponent<Animation>().Play("TextAni_out");
        yield return new WaitForSeconds(1f);
        passBtn.enabled = true;
        StartCoroutine(Prologue_2());
    }

    IEnumerator Prologue_2()
    {
        // false stops FadeIn from calling OnTalkPass, because no episode line is loaded yet.
        yield return StartCoroutine(FadeIn(fade, 0.5f, false));
        flowerParticle.SetActive(false);
        BaseScene.Instance.BottomActive(true, false);

        SetBg("bg_11", false);
        yield return StartCoroutine(FadeOut(fade, 0.5f));
        cameraWalking.Play();
        float _time = 0f;
        passBtn.enabled = false;
        // The loop runs until the clip passes 3 s or a pass arrives, and the pass button unlocks
        // only after waitTIme of counted frames.
        while (cameraWalking["Camera_Walking"].time <= 3f && !mIsPass)
        {
            yield return new WaitForEndOfFrame();
            _time += 0.033f;
            if (_time >= waitTIme)
            {
                passBtn.enabled = true;
            }
        }
        passBtn.enabled = false;
        cameraWalking.Stop();
        // Stopping alone leaves the last pose; sampling at time 0 puts the object back at the
        // clip's first frame.
        cameraWalking.clip.SampleAnimation(cameraWalking.gameObject, 0f);
        mIsPass = false;

        // Init followed by GetStoryData loads the first line of the episode, and StoryProcess
        // draws it while the talk box animates in.
        episodeManager.Init("prologue_1_1");
        mCurData = episodeManager.GetStoryData();
        talkBoxAnim.Play();
        StoryProcess();

        while(talkBoxAnim.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }
        // The talk button comes on only after the box has finished opening.
        talkBtn.enabled = true;
        // StoryProcess calls OnPass when the episode has no more lines, so this wait ends at the
        // end of prologue_1_1.
        while (!mIsPass)
        {
            yield return new WaitForEndOfFrame();
        }
        talkBtn.enabled = false;

        mIsPass = false;
        yield return StartCoroutine(FadeIn(fade, 0.5f, false));
        SetBg("bg_63", false);

        episodeManager.Init("prologue_1_2");
        mCurData = episodeManager.GetStoryData();
        StoryProcess();

        // Started by name so that Prologue_3 can stop it with the string overload, which in Unity
        // stops only coroutines that were started by string; it runs alongside the prologue_1_2
        // lines.
        StartCoroutine("GirlsTalk");
        yield return StartCoroutine(FadeOut(fade, 0.5f));
        talkBtn.enabled = true;
        while (!mIsPass)
        {
            yield return new WaitForEndOfFrame();
        }
        mIsPass = false;
        talkBtn.enabled = false;
        StartCoroutine(Prologue_3());
    }
    
    IEnumerator Prologue_3()
    {
        yield return StartCoroutine(FadeIn(fade, 0.5f, false));
        // Stops GirlsTalk if a pass came before it finished, and hides its objects in either case.
        StopCoroutine("GirlsTalk");
        talkDirect.SetActive(false);
        entireOut.gameObject.SetActive(false);
        BaseScene.Instance.BottomActive(false, false);
        SetBg("prologue_bg", false);

        // Puts the talk box back at its clip's first frame, undoing the opening played in
        // Prologue_2.
        talkBoxAnim.clip.SampleAnimation(talkBoxAnim.gameObject, 0f);
        flowerParticle.SetActive(true);
        dayTv.SetActive(true);

        Singleton<AudioManager>.Instance.PlayBGM("bgm_box");
        yield return StartCoroutine(FadeOut(fade, 0.5f));
        passBtn.enabled = true;
        mastermindAnim.Play();
        float _time = 0f;
        passBtn.enabled = false;
        // Same pattern as the camera walk, except that here the wait ends when the clip finishes
        // rather than at a fixed clip time.
        while (mastermindAnim.isPlaying && !mIsPass)
        {
            yield return new WaitForEndOfFrame();
            _time += 0.033f;
            if (_time >= waitTIme)
            {
                passBtn.enabled = true;
            }
        }
        mIsPass = false;
        yield return StartCoroutine(FadeIn(fade, 0.5f, false));
        mastermindAnim.clip.SampleAnimation(mastermindAnim.gameObject, 0f);
        SetBg("black", false);
        dayTv.SetActive(false);
        heroineMinicut.SetActive(true);
        yield return StartCoroutine(FadeOut(fade, 0.5f));
        
        heroineMinicut.GetComponent<Animation>().Play();
        // Waits for the clip to finish or for a pass; a pass does not stop the clip, and the
        // object is hidden once the fade covers it.
        while (heroineMinicut.GetComponent<Animation>().isPlaying && !mIsPass)
        {
            yield return new WaitForEndOfFrame();
        }
        mIsPass = false;
        yield return StartCoroutine(FadeIn(fade, 0.5f, false));
        heroineMinicut.SetActive(false);
        SetBg("black", false);
        yield return StartCoroutine(FadeOut(fade, 0.5f));

        textLabel[6].gameObject.SetActive(true);
        textLabel[6].GetComponent<UILabel>().text = Localization.Get("Text_77");
        textLabel[6].gameObject.GetComponent<Animation>().Play("TextAni_in");
        passBtn.enabled = false;
        yield return new WaitForSeconds(2f);
        textLabel[6].gameObject.GetComponent<Animation>().Play("TextAni_out");

        mIsPass = false;
        StartCoroutine(Prologue_4());
    }

    /// <summary>
    /// Hand-driven dialogue with no episode data: the speaker name and three lines are set straight
    /// from localized text, and each line waits for one pass.
    /// </summary>
    IEnumerator Prologue_4()
    {
        yield return StartCoroutine(FadeIn(fade, 0.5f, false));
        SetBg("prologue_poster", false);
        yield return StartCoroutine(FadeOut(fade, 0.5f));
        yield return new WaitForSeconds(1f);
        talkBoxAnim.Play();
        nameLabel.text = Singleton<CharacterManager>.Instance.HeroineNameChange(Localization.Get("Text_330"));
        string _ment = Localization.Get("Text_78");
        mentLabel.text = Singleton<CharacterManager>.Instance.HeroineNameChange(_ment);
        while(talkBoxAnim.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }
        passBtn.enabled = true;
        
        while (!mIsPass)
        {
            yield return new WaitForEndOfFrame();
        }
        mIsPass = false;        

        heroineMinicut.SetActive(true);
        // Uses the second child's own Animation, not the root component played in Prologue_3.
        Animation miniAni = heroineMinicut.transform.GetChild(1).gameObject.GetComponent<Animation>();
        miniAni.Play();
        while (!mIsPass)
        {
            yield return new WaitForEndOfFrame();
        }
        mIsPass = false;
        // Samples the child clip at 1 second, which sets the object to that pose once the pass
        // arrives.
        miniAni.clip.SampleAnimation(miniAni.gameObject, 1);
        _ment = Localization.Get("Text_79");
        mentLabel.text = Singleton<CharacterManager>.Instance.HeroineNameChange(_ment);
        while (!mIsPass)
        {
            yield return new WaitForEndOfFrame();
        }
        mIsPass = false;

        _ment = Localization.Get("Text_80");
        mentLabel.text = Singleton<CharacterManager>.Instance.HeroineNameChange(_ment);
        while (!mIsPass)
        {
            yield return new WaitForEndOfFrame();
        }
        mIsPass = false;
        yield return StartCoroutine(FadeIn(fade, 0.5f, false));
        heroineMinicut.SetActive(false);
        // Closes the talk box again by returning it to its clip's first frame.
        talkBoxAnim.clip.SampleAnimation(talkBoxAnim.gameObject, 0f);
        SetBg("black", false);
        yield return StartCoroutine(FadeOut(fade, 0.5f));

        textLabel[3].gameObject.SetActive(true);
        textLabel[3].GetComponent<UILabel>().text = Localization.Get("Text_81");
        textLabel[3].gameObject.GetComponent<Animation>().Play("TextAni_in");
        yield return new WaitForSeconds(2f);
        textLabel[3].gameObject.GetComponent<Animation>().Play("TextAni_out");
        
        mIsPass = false;
        passBtn.enabled = false;
        StartCoroutine(Prologue_5());
    }

    IEnumerator Prologue_5()
    {
        yield return StartCoroutine(FadeIn(fade, 0.5f, false));
        SetBg("prologue_bg", false);
        dayTv.SetActive(true);
        Singleton<AudioManager>.Instance.StopBGM();

        yield return StartCoroutine(FadeOut(fade, 0.5f));

        // The truck sound starts with the car clip, and the loop waits for that clip to end.
        carAnim.Play();
        bool _isSoundPlay = false;
        Singleton<AudioManager>.Instance.PlaySFX("truck");
        while (carAnim.isPlaying)
        {
            yield return new WaitForEndOfFrame();

            if (carAnim["prologue_car"].normalizedTime >= 0.2f && !_isSoundPlay)
            {         
                _isSoundPlay = true;
            }
        }

        // Hearts appear 0.2 s apart, with no wait before the first; with four hearts, the last one
        // shows 0.6 s after the car stops.
        for (int i = 0; i < hearts.Length; i++)
        {
            if (i != 0)
            {
                yield return new WaitForSeconds(0.2f);
            }
            hearts[i].SetActive(true);
        }

        passBtn.enabled = true;
        // Advances by itself unless a pass comes first: _count reaches 3.003 after 91 frames, and
        // the next check breaks.
        float _count = 0f;
        while (!mIsPass)
        {
            if (_count >= 3f)
            {
                break;
            }
            _count += 0.033f;
            yield return new WaitForEndOfFrame();
        }

        mIsPass = false;
        yield return StartCoroutine(FadeIn(fade, 0.5f, false));
        dayTv.SetActive(false);
        SetBg("1_prologue_bg_1_2", false);

        for (int i = 0; i < hearts.Length; i++)
        {
            hearts[i].SetActive(false);
        }
        Singleton<AudioManager>.Instance.PlayBGM("bgm_mobile");

        yield return StartCoroutine(FadeOut(fade, 0.5f));
        textLabel[7].gameObject.SetActive(true);
        textLabel[7].GetComponent<UILabel>().text = Localization.Get("Text_82");
        textLabel[7].gameObject.GetComponent<Animation>().Play("TextAni_in");
        yield return new WaitForSeconds(2f);
        textLabel[7].gameObject.GetComponent<Animation>().Play("TextAni_out");
        
        mIsPass = false;
        passBtn.enabled = false;
        flowerText.SetActive(true);
        // Relies on flowerText's Animation already playing once the object is active; if no clip
        // is playing, this wait ends at once and the pass button unlocks immediately.
        while (flowerText.GetComponent<Animation>().isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }
        passBtn.enabled = true;
        while (!mIsPass)
        {
            yield return new WaitForEndOfFrame();
        }

        mIsPass = false;
        StartCoroutine(Prologue_6());
    }

    IEnumerator Prologue_6()
    {
        // Turns the shared fade sprite white for this transition, with alpha 0 so the FadeIn tween
        // starts clear; it is set back to black before the last fade.
        fade.GetComponent<UISprite>().color = new Color(1f,1f,1f,0f);
        yield return StartCoroutine(FadeIn(fade, 0.5f, false));
        flowerText.SetActive(false);
        entireIllust.gameObject.SetActive(true);

        Singleton<AudioManager>.Instance.PlayBGM(Strings.MAIN_BGM_LIST[0]);
        yield return StartCoroutine(FadeOut(fade, 0.5f));
        entireIllust.Play();
        float _time = 0f;
        passBtn.enabled = false;
        while (entireIllust.isPlaying && !mIsPass)
        {
            yield return new WaitForEndOfFrame();
            _time += 0.033f;
            if (_time >= waitTIme)
            {
                passBtn.enabled = true;
            }
        }
        mIsPass = false;
        yield return StartCoroutine(FadeIn(fade, 0.5f, false));
        entireIllust.gameObject.SetActive(false);
        logoAnim.gameObject.SetActive(true);
        yield return StartCoroutine(FadeOut(fade, 0.5f));
        logoAnim.Play();

		// The TitleAnim component must hold both clip names, one for TW and one for every other
		// language.
		string aniName = string.Empty;
		if (BaseScene.LANGUAGE_TYPE == "TW")
		{
			aniName = "TitleAni_TW";
		}
		else
		{
            aniName = "Title_Anim";
		}

		TitleAnim.Play(aniName);
		Singleton<AudioManager>.Instance.PlaySFX("star");

		_time = 0f;
        passBtn.enabled = false;
        // Only logoAnim ends this wait, so TitleAnim may still be playing when the fade begins.
        while (logoAnim.isPlaying && !mIsPass)
        {
            yield return new WaitForEndOfFrame();
            _time += 0.033f;
            if (_time >= waitTIme)
            {
                passBtn.enabled = true;
            }
        }
        mIsPass = false;
        passBtn.enabled = false;
        fade.GetComponent<UISprite>().color = new Color(0f, 0f, 0f, 0f);
        yield return StartCoroutine(FadeIn(fade, 0.5f, false));
        logoAnim.gameObject.SetActive(false);
        // The background comes from the first line of prologue_2 and is set here without a fade,
        // before StoryProcess draws that line.
        episodeManager.Init("prologue_2");
        mCurData = episodeManager.GetStoryData();
        SetBg(mCurData.backGround, false);
        BaseScene.Instance.BottomActive(true, false);
        flowerParticle.SetActive(false);
        yield return StartCoroutine(FadeOut(fade, 0.5f));
        talkBoxAnim.Play();
        StoryProcess();

        while (talkBoxAnim.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }
        talkBtn.enabled = true;
        // Ends when prologue_2 runs out of lines, because StoryProcess then calls OnPass; after
        // that the scene is replaced.
        while (!mIsPass)
        {
            yield return new WaitForEndOfFrame();
        }


        // 도입부 종료
        BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, "PansignScene");
    }

    /// <summary>
    /// Shows the talk overlay with one line at 0.5 s and a second at 1.5 s, hides the overlay at
    /// 3.5 s, then plays entireOut and hides it when that clip ends.
    /// </summary>
    IEnumerator GirlsTalk()
    {
        entireOut.gameObject.SetActive(true);
        talkDirect.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        textLabel[4].gameObject.SetActive(true);
        textLabel[4].GetComponent<UILabel>().text = Localization.Get("Text_83");
        yield return new WaitForSeconds(1f);
        textLabel[5].gameObject.SetActive(true);
        textLabel[5].GetComponent<UILabel>().text = Localization.Get("Text_84");
        yield return new WaitForSeconds(2f);
        talkDirect.SetActive(false);
        entireOut.Play();
        while(entireOut.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }
        entireOut.gameObject.SetActive(false);
    }

    /// <summary>
    /// Applies the current StoryData line in a fixed order: background, minicut exit, direction,
    /// effects, audio, then characters, faces, name and text. When the background needs a fade, it
    /// returns early; BackGroundFadeInOut calls it again while the screen is covered, and that
    /// second call gets past the SetBg step because the pending mIsBgChange is used up.
    /// </summary>
    void StoryProcess()
    {
        // No line means the episode ended, so OnPass releases whichever coroutine is waiting on
        // mIsPass.
        if (object.Equals(mCurData, null))
        {   
            OnPass();
            return;
        }

        // At lineIndex 0 this step is skipped, so a faded background change never starts on an
        // episode's first line.
        if (episodeManager.lineIndex >= 1)
        {
            if (SetBg(mCurData.backGround, true))
            {
                return;
            }
        }
        
        if (mIsMinicut)
        {
            // Checked for subscribers first, because invoking a null delegate throws.
            if (!object.Equals(Singleton<EventManager>.Instance.OnMinicutExit, null))
            {
                Singleton<EventManager>.Instance.OnMinicutExit();
            }
            mIsMinicut = false;
        }

        Direct();
        Effects();

        Singleton<AudioManager>.Instance.PlayBGM(mCurData.bgm);
        Singleton<AudioManager>.Instance.PlaySFX(mCurData.sfx);

        // MOBILE_TALK and MOBILE_TALK_END lines only switch mode; after direction, effects and
        // audio they go straight to the next line without touching characters or text.
        if(mIsTalkPass)
        {
            mIsTalkPass = false;
            OnTalkPass();
            return;
        }

        // pos_1, pos_2 and pos_3 fill slots 0, 1 and 2.
        SetCharacter(mCurData.pos_1, 0);
        SetCharacter(mCurData.pos_2, 1);
        SetCharacter(mCurData.pos_3, 2);

        SetFace();
        SetName();
        SetMent();
    }

    public void OnPass()
    {
        mIsPass = true;
    }

    /// <summary>
    /// Ignored while isDirect counts any running effect, so taps during fades or character moves
    /// are dropped, not queued.
    /// </summary>
    public void OnTalkPass()
    {
        if (isDirect)
        {
            return;
        }

        if (!object.Equals(Singleton<EventManager>.Instance.OnMinicutExit, null))
        {
            Singleton<EventManager>.Instance.OnMinicutExit();
        }
        // Returns null past the last line, which StoryProcess handles.
        mCurData = episodeManager.GetNextStoryData();
        StoryProcess();
    }

    /// <summary>
    /// Lowers the isDirect counter by one per event, so one OnDirectEnd cancels one raise.
    /// </summary>
    public void OnDirectEnd()
    {
        isDirect = false;
    }

    /// <summary>
    /// Asks first with a yes/no popup; its callback replaces the scene with PansignScene, the same
    /// exit the prologue reaches at its end.
    /// </summary>
    public void OnSkip()
    { 
        PopupManager.Instance.CallPopup(PopupManager.POPUP_TYPE.YES_NO, Localization.Get("Text_344"), Localization.Get("Text_85"), true, () =>
		{
			BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, "PansignScene");
		});
    }

    /// <summary>
    /// Parses a slot string of the form number or number_directive_directive. An empty string
    /// clears the slot with an h direction for character -1, a non-numeric first part leaves the
    /// slot untouched, and a bare number shows the character. Directives h, m and ma are moved to
    /// the front so they run before the rest, and inserting each at index 0 reverses their own
    /// order. Example: "3_z0_m" gives [m, z0], and "3_h_m" gives [m, h].
    /// </summary>
    private void SetCharacter(string _chr, int _pos)
    {
        if (string.IsNullOrEmpty(_chr))
        {
            CharacterDirect(-1, _pos, "h", 0);
            return;
        }

        string[] _splits = _chr.Split('_');

        int _chrNum = 0;

        bool _isSuccess = int.TryParse(_splits[0], out _chrNum);

        if (!_isSuccess)
        {
            return;
        }

        if (_splits.Length > 1)
        {
            List<string> _directList = new List<string>();
            for (int i = 1; i < _splits.Length; i++)
            {
                if (_splits[i].Equals("h") || _splits[i].Equals("m") || _splits[i].Equals("ma"))
                {
                    _directList.Insert(0, _splits[i]);
                }
                else
                {
                    _directList.Add(_splits[i]);
                }
            }

            // The index tells CharacterDirect which directive comes first.
            for(int i = 0; i < _directList.Count; i++)
            {
                CharacterDirect(_chrNum, _pos, _directList[i], i);
            }
        }
        else
        {
            episodeCharacterManager.SetCharacter((CHARACTERS)_chrNum, _pos, EpisodeCharacterManager.SHOW_TYPE.SHOW);
        }
    }

    private void CharacterDirect(int _chrNum, int _pos, string _direct, int _index)
    {
        // Enum.Parse is case-sensitive here and throws ArgumentException for a name not in
        // CHARACTER_DIRECT_TYPE, so slot strings must use the exact enum names.
        EpisodeManager.CHARACTER_DIRECT_TYPE _directType = (EpisodeManager.CHARACTER_DIRECT_TYPE)Enum.Parse(typeof(EpisodeManager.CHARACTER_DIRECT_TYPE), _direct);

        if(_index.Equals(0))
        {
            // Only the first directive may show the character, and h, m and ma never do. Example:
            // "3_z0" shows character 3 and then zooms, while "3_m" only moves it.
            if(!_directType.Equals(EpisodeManager.CHARACTER_DIRECT_TYPE.m) && !_directType.Equals(EpisodeManager.CHARACTER_DIRECT_TYPE.h) && !_directType.Equals(EpisodeManager.CHARACTER_DIRECT_TYPE.ma))
            {
                episodeCharacterManager.SetCharacter((CHARACTERS)_chrNum, _pos, EpisodeCharacterManager.SHOW_TYPE.SHOW);
            }
            
            // 해진이
            if(_chrNum.Equals((int)CHARACTERS.HAEJIN))
            {
                // Runs Init on the pooled HAEJIN object for its first directive, before the switch
                // applies any of them.
                GameObject _char = Singleton<CharacterPool>.Instance.GetCharacter(CHARACTERS.HAEJIN);
                _char.GetComponent<Character>().Init();
            }
        }

        // app, o, fo, m, ma and z0 to z2 raise isDirect and leave lowering it to OnDirectEnd; h, a
        // and the costume cases do not raise it.
        switch (_directType)
        {
            case EpisodeManager.CHARACTER_DIRECT_TYPE.app:
                isDirect = true;
                episodeCharacterManager.SetCharacter((CHARACTERS)_chrNum, _pos, EpisodeCharacterManager.SHOW_TYPE.APPEAR);
                break;
            case EpisodeManager.CHARACTER_DIRECT_TYPE.h:
                episodeCharacterManager.SetCharacter((CHARACTERS)_chrNum, _pos, EpisodeCharacterManager.SHOW_TYPE.HIDE);
                break;
            case EpisodeManager.CHARACTER_DIRECT_TYPE.o:
                isDirect = true;
                episodeCharacterManager.SetCharacter((CHARACTERS)_chrNum, _pos, EpisodeCharacterManager.SHOW_TYPE.OUT);
                break;
            case EpisodeManager.CHARACTER_DIRECT_TYPE.fo:
                isDirect = true;
                episodeCharacterManager.SetCharacter((CHARACTERS)_chrNum, _pos, EpisodeCharacterManager.SHOW_TYPE.FAST_OUT);
                break;
            case EpisodeManager.CHARACTER_DIRECT_TYPE.m:
                isDirect = true;
                // Move starts from the slot this character held on the previous non-ANSWER line,
                // or from -1 if it was absent there; m and ma differ only in the last argument.
                StartCoroutine(episodeCharacterManager.Move((CHARACTERS)_chrNum, GetOldPos(_chrNum), _pos, false));
                break;
            case EpisodeManager.CHARACTER_DIRECT_TYPE.ma:
                isDirect = true;
                StartCoroutine(episodeCharacterManager.Move((CHARACTERS)_chrNum, GetOldPos(_chrNum), _pos, true));
                break;
            case EpisodeManager.CHARACTER_DIRECT_TYPE.z0:
                isDirect = true;
                StartCoroutine(episodeCharacterManager.Zoom((CHARACTERS)_chrNum, _pos, 0));
                break;
            case EpisodeManager.CHARACTER_DIRECT_TYPE.z1:
                isDirect = true;
                StartCoroutine(episodeCharacterManager.Zoom((CHARACTERS)_chrNum, _pos, 1));
                break;
            case EpisodeManager.CHARACTER_DIRECT_TYPE.z2:
                isDirect = true;
                StartCoroutine(episodeCharacterManager.Zoom((CHARACTERS)_chrNum, _pos, 2));
                break;
            case EpisodeManager.CHARACTER_DIRECT_TYPE.a:
                episodeCharacterManager.ChangeGrayColor(_pos);
                break;
            case EpisodeManager.CHARACTER_DIRECT_TYPE.hgs:
                // 해진이

                if (_chrNum.Equals((int)CHARACTERS.HAEJIN))
                {
                    GameObject _char = Singleton<CharacterPool>.Instance.GetCharacter(CHARACTERS.HAEJIN);
                    // Strips the acc item only when the character is HAEJIN; any other character
                    // is ignored.
                    _char.GetComponent<Character>().StripItem(EQUIP_TYPE.acc);
                }
                break;
            case EpisodeManager.CHARACTER_DIRECT_TYPE.hgsa:
                // 해진이
                if(_chrNum.Equals((int)CHARACTERS.HAEJIN))
                {
                    GameObject _haeJin = Singleton<CharacterPool>.Instance.GetCharacter(CHARACTERS.HAEJIN);
                    // The gray change in this case also happens only for HAEJIN, unlike the plain
                    // a case.
                    _haeJin.GetComponent<Character>().StripItem(EQUIP_TYPE.acc);
                    episodeCharacterManager.ChangeGrayColor(_pos);
                }
                break;
            case EpisodeManager.CHARACTER_DIRECT_TYPE.po:
                // 태희
                if(_chrNum.Equals((int)CHARACTERS.TAEHEE))
                {
                    GameObject _taeHee = Singleton<CharacterPool>.Instance.GetCharacter(CHARACTERS.TAEHEE);
                    // For TAEHEE only, the top item is removed and the fixed item id is equipped
                    // in its place.
                    _taeHee.GetComponent<Character>().StripItem(EQUIP_TYPE.top);
                    _taeHee.GetComponent<Character>().EquipItem(605);
                }
                break;
            case EpisodeManager.CHARACTER_DIRECT_TYPE.to:
                // 태희
                if(_chrNum.Equals((int)CHARACTERS.TAEHEE))
                {
                    GameObject _taeHee = Singleton<CharacterPool>.Instance.GetCharacter(CHARACTERS.TAEHEE);
                    _taeHee.GetComponent<Character>().Init();
                }
                break;
        }
    }

    private void SetFace()
    {
        // Each slot gets its face value from the line, in the same slot order as the positions.
        episodeCharacterManager.FaceChange(0, mCurData.face_1);
        episodeCharacterManager.FaceChange(1, mCurData.face_2);
        episodeCharacterManager.FaceChange(2, mCurData.face_3);
    }

    private void SetName()
    {
        nameLabel.text = Singleton<CharacterManager>.Instance.HeroineNameChange(mCurData.name);
    }
    /// <summary>
    /// Empty text clears the label. In mobile mode the line goes to the messenger instead, with
    /// directDetail parsed as the sender's CHARACTERS number, so that field must hold digits there.
    /// </summary>
    private void SetMent()
    {
        if (string.IsNullOrEmpty(mCurData.ment))
        {            
            mentLabel.text = string.Empty;
            return;
        }

        string _ment = mCurData.ment;

        if (mIsMobile)
        {
            mobileMessageManager.Message((CHARACTERS)int.Parse(mCurData.directDetail), Singleton<CharacterManager>.Instance.HeroineNameChange(mCurData.name), Singleton<CharacterManager>.Instance.HeroineNameChange(_ment));
        }
        else
        {
            mentLabel.text = Singleton<CharacterManager>.Instance.HeroineNameChange(_ment);
        }
    }

    public UI2DSprite backGroundImg;
    public GameObject blackBg;
    /// <summary>
    /// Last name that got past SetBg's guards; repeat requests for it are skipped.
    /// </summary>
    string bgName;
    /// <summary>
    /// One-shot signal for the prologue coroutines: OnPass sets it, and the waits that use it clear
    /// it afterwards.
    /// </summary>
    bool mIsPass = false;
    bool mIsSelect = false;
    Select mSelect;
    /// <summary>
    /// True between MOBILE_TALK and MOBILE_TALK_END lines, while SetMent sends text to the
    /// messenger.
    /// </summary>
    bool mIsMobile;
    bool mIsMinicut = false;
    /// <summary>
    /// Set by Direct for the mobile mode switches so that StoryProcess skips straight to the next
    /// line.
    /// </summary>
    bool mIsTalkPass = false;
    bool mIsIllust;
    /// <summary>
    /// Set when SetBg starts a faded change; the next SetBg call clears it and returns false
    /// without doing anything.
    /// </summary>
    bool mIsBgChange = false;
    string mSelectNum;
    int mDirectCount;

    /// <summary>
    /// Returns true only when it has started BackGroundFadeInOut, which tells StoryProcess to stop
    /// and let the fade run the line again. Empty names, repeats and missing sprites return false
    /// and show nothing new, but a missing sprite's name is still recorded.
    /// </summary>
    private bool SetBg(string _bgName, bool _isFadeDirect = false)
    {
        // Uses up the flag from the fade that has just re-entered StoryProcess, so that second
        // pass does not start another fade.
        if(mIsBgChange)
        {
            mIsBgChange = false;
            return false;
        }

        if(string.IsNullOrEmpty(_bgName))
        {
            return false;
        }

        if (object.Equals(bgName, _bgName))
        {
            return false;
        }

        bgName = _bgName;

        // "black" in any letter case shows the blackBg object instead of loading a sprite; with a
        // fade, BackGroundFadeInOut receives null, which it treats the same way.
        if (string.Equals(_bgName.ToLower(), "black"))
        {
            if (_isFadeDirect)
            {
                StartCoroutine(BackGroundFadeInOut(null, 0.5f));
                mIsBgChange = true;
                return true;
            }

            blackBg.SetActive(true);
            return false;
        }

        string _assetBundleName = "https://cdn.example/DuckOfTheDuck_Global/Android/BackGround.assetBundle";

        // Looks in the background bundle first and falls back to the illustration bundle.
        Sprite _sprite = Singleton<AssetBundleManager>.Instance.getAssetBundle(_assetBundleName).LoadAsset<Sprite>(bgName);

        if (object.Equals(_sprite, null))
        {
            _assetBundleName = "https://cdn.example/DuckOfTheDuck_Global/Android/Illust.assetBundle";
            _sprite = Singleton<AssetBundleManager>.Instance.getAssetBundle(_assetBundleName).LoadAsset<Sprite>(bgName);

            if (object.Equals(_sprite, null))
            {
                return false;
            }
        }

        if (_isFadeDirect)
        {
            StartCoroutine(BackGroundFadeInOut(_sprite, 0.5f));
            mIsBgChange = true;
            return true;
        }

        // Hides blackBg, which an earlier "black" request may have left on.
        if (blackBg.activeSelf)
        {
            blackBg.SetActive(false);
        }
        backGroundImg.sprite2D = _sprite;
        
        return false;
    }

    /// <summary>
    /// Minicut directions show a layer built from directDetail and raise isDirect until
    /// OnDirectEnd. Mobile directions open or close the messenger, switch the top bar and mark the
    /// line to be passed.
    /// </summary>
    private void Direct()
    {
        switch ((EpisodeManager.DIRECT_TYPE)mCurData.directType)
        {
            case EpisodeManager.DIRECT_TYPE.ITEM_MINICUT:
                itemMinicutLayer.Set(mCurData.directDetail);
                AddLayer(itemMinicutLayer);
                isDirect = true;
                break;
            case EpisodeManager.DIRECT_TYPE.MINICUT:
                minicutLayer.Set(mCurData.directDetail);
                AddLayer(minicutLayer);
                isDirect = true;
                break;
            case EpisodeManager.DIRECT_TYPE.MOBILE_TALK:
                BaseScene.Instance.ShowTopBar(false, true);
                mobileMessageManager.Init(mCurData.directDetail);
                mobileMessageManager.gameObject.SetActive(true);
                mIsMobile = true;
                mIsTalkPass = true;
                break;
            case EpisodeManager.DIRECT_TYPE.MOBILE_TALK_END:
                mobileMessageManager.gameObject.SetActive(false);
                BaseScene.Instance.ShowTopBar(true, true);
                mIsMobile = false;
                mIsTalkPass = true;
                break;
            default:
                break;
        }
    }

    private void Effects()
    {
        // SHAKE sets a strength of 0.3 and enables the shake component. FADE_IN uses FadeIn's
        // default arguments, so it calls OnTalkPass when done and moves to the next line by
        // itself.
        switch ((EpisodeManager.FX_TYPE)mCurData.fxType)
        {
            case EpisodeManager.FX_TYPE.SHAKE:
                shake.shake = 0.3f;
                shake.enabled = true;
                break;
            case EpisodeManager.FX_TYPE.FADE_IN:
                StartCoroutine(FadeIn(fade, 0.5f));
                break;
            case EpisodeManager.FX_TYPE.FADE_OUT:
                StartCoroutine(FadeOut(fade, 0.5f));
                break;
            case EpisodeManager.FX_TYPE.LIGHT:
                StartCoroutine(Light());
                break;
            default:
                break;
        }
    }
    
    public void OnPartChange(string _part)
    {
        episodeManager.PartChange(_part);
        episodeManager.lineIndex = 0;
        mCurData = episodeManager.GetLineData(0);
        episodeManager.StorySave();

        SetBg(episodeManager.GetLastBg());

        StoryProcess();
    }

    public void OpenPansignEntry()
    {
        AddLayer(pansignEntry);
    }

    private int GetOldPos(int _chrNum)
    {
        int _result = -1;

        if(episodeManager.lineIndex < 1)
        {
            return _result;
        }

        int _index = 1;
        StoryData _beforeData = episodeManager.GetLineData(episodeManager.lineIndex - _index);
        
        while(_beforeData.directType.Equals((int)EpisodeManager.DIRECT_TYPE.ANSWER))
        {
            ++_index;
            _beforeData = episodeManager.GetLineData(episodeManager.lineIndex - _index);
        }

        string[] _poss = new string[] { _beforeData.pos_1, _beforeData.pos_2, _beforeData.pos_3 };

        for(int i = 0; i < _poss.Length; i++)
        {
            if (!string.IsNullOrEmpty(_poss[i]))
            {
                string[] _splits = _poss[i].Split('_');

                int _parseChrNum;

                if (int.TryParse(_splits[0], out _parseChrNum) && _parseChrNum.Equals(_chrNum))
                {
                    return i;
                }
            }
        }

        return _result;
    }
    
    /// <summary>
    /// Tweens from clear to opaque only if the object starts inactive; an object that is already
    /// active just waits. The object is left active, so a FadeOut must follow to clear it. isDirect
    /// stays raised for the duration plus 0.1 s, and then the line advances unless _talkPass is
    /// false.
    /// </summary>
    IEnumerator FadeIn(GameObject _obj, float _duration, bool _talkPass = true)
    {
        // 페이드 인 연출 중
        isDirect = true;
        
        if(!_obj.activeSelf)
        {
            TweenAlpha _alpha = TweenAlpha.Begin(_obj, _duration, 1f);
            _alpha.from = 0f;
            yield return new WaitForEndOfFrame();
            _obj.SetActive(true);
        }

        yield return new WaitForSeconds(_duration + 0.1f);
        
        isDirect = false;

        if(_talkPass)
        {
            OnTalkPass();
        }
    }

    /// <summary>
    /// Activates the object, tweens it from 1 to 0 and deactivates it after the duration plus 0.05
    /// s; the inactive state is what FadeIn and BackGroundFadeInOut check to decide whether to
    /// tween.
    /// </summary>
    IEnumerator FadeOut(GameObject _obj, float _duration)
    {
        // 페이드 아웃 연출 중
        isDirect = true;
           
        if(!_obj.activeSelf)
        {
            _obj.SetActive(true);
        }
        TweenAlpha _alpha = TweenAlpha.Begin(_obj, _duration, 0f);
        _alpha.from = 1f;
        yield return new WaitForSeconds(_duration + 0.05f);
        _obj.SetActive(false);
        isDirect = false;
    }

    /// <summary>
    /// Covers the screen, swaps the background while it is covered and runs StoryProcess again so
    /// the line appears under the cover, then uncovers. With 0.5 s the whole change takes about
    /// 1.15 s, with isDirect raised throughout.
    /// </summary>
    IEnumerator BackGroundFadeInOut(Sprite _bgImg, float _duration)
    {
        // 백 그라운드 페이드 연출 중
        isDirect = true;

        // If fade is already active, no tween starts and it keeps its current alpha during the
        // wait.
        if(!fade.activeSelf)
        {
            fade.SetActive(true);

            TweenAlpha _alpha = TweenAlpha.Begin(fade, _duration, 1f);
            _alpha.from = 0f;
        }

        yield return new WaitForSeconds(_duration + 0.1f);

        

        if (object.Equals(_bgImg, null))
        {
            blackBg.SetActive(true);
        }
        else
        {
            if (blackBg.activeSelf)
            {
                blackBg.SetActive(false);
            }
            backGroundImg.sprite2D = _bgImg;
        }
        
        // This call re-enters StoryProcess; SetBg returns false in it because mIsBgChange is still
        // set, so the rest of the line runs.
        StoryProcess();

        
        if (!fade.activeSelf)
        {
            fade.SetActive(true);
        }

        TweenAlpha _alpha1 = TweenAlpha.Begin(fade, _duration, 0f);
        _alpha1.from = 1f;
        
        yield return new WaitForSeconds(_duration + 0.05f);
        fade.SetActive(false);

        isDirect = false;
    }

    /// <summary>
    /// Flashes the fade object fully opaque for 0.2 s, then clear for 0.2 s, with isDirect raised
    /// for the whole 0.4 s.
    /// </summary>
    IEnumerator Light()
    {
        isDirect = true;
        fade.SetActive(true);
        fade.GetComponent<UIWidget>().alpha = 1f;

        yield return new WaitForSeconds(0.2f);

        fade.GetComponent<UIWidget>().alpha = 0f;

        yield return new WaitForSeconds(0.2f);
        // Off again, so the next fade sees it inactive and runs its tween.
        fade.SetActive(false);
        
        isDirect = false;
    }
}
