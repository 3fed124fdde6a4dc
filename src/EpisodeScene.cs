using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Scene component. The public fields are scene references that the story steps drive. The private
/// flags carry state from one line to the next.
/// </summary>
public class EpisodeScene : BCScene 
{
    [Header("매니저들")]
    public EpisodeManager episodeManager;
    public MobileMessageManager mobileMessageManager;

    [Header("에피소드 캐릭터 관리")]
    public EpisodeCharacterManager episodeCharacterManager;

    [Header("레이어")]
    public SelectLayer selectLayer;
    public EventSelectLayer eventSelectLayer;
    public SpecialDateLayer specialDateLayer;
    public MinicutLayer minicutLayer;
    public ItemMinicutLayer itemMinicutLayer;
    public IllustLayer illustLayer;

    [Header("UI")]
    public UILabel nameLabel;
    public UILabel mentLabel;
    public UILabel pointUpLabel;
    public UISprite pointAnimProfile;

    [Header("오브젝트")]
    public GameObject skipBtn;
    public GameObject fade;
    public GameObject copyRights;

    [Header("애니메이션")]
    public Animation talkBoxAnim;
    public Animation favoritePointAnim;
    public CameraShake shake;

	/// <summary>
	/// The character whose episode is playing. It also picks the affection target and forms the
	/// "&lt;chr&gt;_&lt;day&gt;" purchase keys.
	/// </summary>
	private CHARACTERS mEpisodeChracter;
    /// <summary>
    /// The line being shown. Null means the story has run out, and StoryProcess then ends the
    /// episode.
    /// </summary>
    private StoryData mCurData;
    /// <summary>
    /// The number of directions still running. It is read and changed only through isDirect.
    /// </summary>
    private int mDirectCount = 0;

    public UI2DSprite backGroundImg;
    public GameObject blackBg;
	/// <summary>
	/// The last background name that was applied. SetBg compares against it so a line that repeats
	/// the current background does nothing.
	/// </summary>
	string bgName;

    /// <summary>
    /// mIsSelect lets StoryProcess render an ANSWER line reached through a choice or a skip.
    /// mIsChoice changes the back-button prompt text.
    /// </summary>
    bool mIsSelect = false, mIsChoice = false;
    /// <summary>
    /// Holds the select that is waiting on the paid-choice confirmation popup, so BuyToCashSelect
    /// can read its transform and reward afterwards.
    /// </summary>
    Select mSelect;

    /// <summary>
    /// While true, SetMent sends text to the messenger view instead of mentLabel.
    /// </summary>
    bool mIsMobile = false;
	bool mIsMinicut = false;
    /// <summary>
    /// Set by mobile-talk start and end lines so StoryProcess advances straight past them after
    /// playing audio.
    /// </summary>
    bool mIsTalkPass = false;
    bool mIsIllust = false;
    /// <summary>
    /// True while a faded background change is pending. The next SetBg call clears it and returns
    /// false, which lets the StoryProcess call re-entered from BackGroundFadeInOut get past the
    /// background check for the same line.
    /// </summary>
    bool mIsBgChange = false;

    /// <summary>
    /// Works as a counter, not a flag: setting true adds one and setting false removes one, never
    /// going below 0. For example, a line that starts an appear on one slot and a move on another
    /// holds 2, so two OnDirectEnd calls are needed before OnPass works again.
    /// </summary>
    public bool isDirect
    {
        get
        {
            return !(mDirectCount.Equals(0));

        }
        set
        {
            if(value)
            {
                ++mDirectCount;

            } else
            {
                --mDirectCount;
                if(mDirectCount < 0)
                    mDirectCount = 0;
            }   
        }
    }

    private string mSelectNum = null;
    /// <summary>
    /// Returns -1 while nothing has been assigned. Otherwise it parses back the number stored as
    /// text by the setter.
    /// </summary>
    public int selectNum
    {
        get
        {
            if (string.IsNullOrEmpty(mSelectNum))
                return -1;

            return int.Parse(mSelectNum);
        }
        set
        {
            mSelectNum = value.ToString();
        }
    }
    

    /// <summary>
    /// Shows the bottom bar and switches the top UI to its title state when the scene starts.
    /// </summary>
    private void Start()
    {
        BaseScene.Instance.BottomActive(true, false);
        BaseScene.Instance.ChangeTopUI(BaseScene.TOP_UI_STATE.TITLE, false);
    }

    /// <summary>
    /// OnFadeOutEnd starts the story, so nothing plays until that event fires after StartWithData.
    /// OnDisable removes the same three handlers, so the two methods must stay paired.
    /// </summary>
    private void OnEnable()
    {
        Singleton<EventManager>.Instance.OnTalkPass += OnPass;
        Singleton<EventManager>.Instance.OnDirectEnd += OnDirectEnd;
        Singleton<EventManager>.Instance.OnFadeOutEnd += EpisodeStart;
    }

    private void OnDisable()
    {
        Singleton<EventManager>.Instance.OnTalkPass -= OnPass;
        Singleton<EventManager>.Instance.OnDirectEnd -= OnDirectEnd;
        Singleton<EventManager>.Instance.OnFadeOutEnd -= EpisodeStart;
    }

    private void Update()
    {
        
    }

    /// <summary>
    /// Has two entry modes. If "dayPartLine" is present, the day's story starts with "chr" and
    /// "isReplay" both required. Otherwise a story file named by "fileName" starts. The dictionary
    /// indexer throws if a required key is missing.
    /// </summary>
    public override void StartWithData(Dictionary<string, object> datas)
    {
        base.StartWithData(datas);
		if (datas.ContainsKey ("dayPartLine")) 
		{
			mEpisodeChracter = (CHARACTERS)datas ["chr"];
			string dayKey = datas ["dayPartLine"].ToString ();
			bool isReplay = (bool)datas ["isReplay"];
            Singleton<UserInfoManager>.Instance.storyMan = mEpisodeChracter;

            // During a first, non-replay playthrough of a character whose ending has not been
            // seen, the skip button is hidden. File mode always hides it.
            if (!Singleton<UserInfoManager>.Instance.SawEnding(((int)mEpisodeChracter).ToString()) && !isReplay)
            {
                skipBtn.SetActive(false);
            }
                
			episodeManager.Init (mEpisodeChracter, dayKey, isReplay);

            BaseScene.Instance.ShowTopBar(true, true);
        } 
        else
        {
            mEpisodeChracter = (CHARACTERS)datas["chr"];
            string fileName = datas["fileName"].ToString();

            skipBtn.SetActive(false);

            episodeManager.Init(mEpisodeChracter, fileName);

            BaseScene.Instance.ShowTopBar(true, false);
        }


        // Takes the line EpisodeManager is positioned on. The last background (shown without fade)
        // and the last BGM are restored so a resumed episode opens on the correct scene.
        mCurData = episodeManager.GetStoryData();

		SetBg (episodeManager.GetLastBg (), false);
		Singleton<AudioManager>.Instance.PlayBGM (episodeManager.GetLastBgm ());
    }

    /// <summary>
    /// When an illustration is open, the back button releases one direction and tries to advance,
    /// which closes the illustration in StoryProcess. Shared layers use the base handling.
    /// Otherwise the player is asked to confirm leaving, with wording that depends on whether a
    /// choice or skip has happened.
    /// </summary>
    public override void BackPressed()
    {
        if (mIsIllust)
        {
            isDirect = false;
            OnPass();
            return;
        }

        if (BaseScene.Instance.ShareLayerType())
        {
            base.BackPressed();
            return;
        }

        string str = string.Empty;
        if (mIsChoice)
        {
            str = Localization.Get("Text_341");
        }
        else
        {
            str = Localization.Get("Text_44");
        }

        PopupManager.Instance.CallPopup(PopupManager.POPUP_TYPE.YES_NO, Localization.Get("Text_344"), str, true, () =>
        {
			// Inside a minicut the scene is popped through the scene manager instead of using the
			// base back behaviour.
			if (mIsMinicut) 
			{
				BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_POP);
			} 
			else 
			{
				base.BackPressed ();
			}

        }, null, true);
    }

    /// <summary>
    /// Called when the fade-out ends. A nonzero lineIndex means a saved position, so playback jumps
    /// there through SetLineSkip instead of starting from the current line.
    /// </summary>
    void EpisodeStart()
    {
        talkBoxAnim.Play();

        if (episodeManager.lineIndex > 0)
        {
            int lineIndex = episodeManager.lineIndex;
            SetLineSkip(lineIndex);
        }
        else
        {
            StoryProcess();
        }

    }
    /// <summary>
    /// Renders mCurData in a fixed order. The background change may defer the line. Minicut and
    /// illustration exits come next, then the line's direction and effects, audio, characters,
    /// faces, name and text.
    /// </summary>
    void StoryProcess ()
    {
        if(object.Equals(mCurData, null))
        {
            episodeManager.EpisodeEnd();
            return;
        }

        // ANSWER lines are the branch bodies of a choice. In normal flow they are passed over and
        // only rendered when mIsSelect was set by a choice or a skip.
        if (!mIsSelect && mCurData.directType.Equals ((int)EpisodeManager.DIRECT_TYPE.ANSWER)) 
        {//선택지가 아닌데 대사스킵일 때
            OnPass ();
            return;
        }

        if(episodeManager.lineIndex >= 1 && SetBg(mCurData.backGround, true))
        {
            return;
            
        }

		// The line after a minicut fires its exit handler once and clears the flag.
		if (mIsMinicut && !object.Equals (Singleton<EventManager>.Instance.OnMinicutExit, null)) 
		{//미니컷 퇴장 유무
			Singleton<EventManager>.Instance.OnMinicutExit ();
			mIsMinicut = false;
		}
		// Advancing past an illustration hides it and restores both bars that Direct hid.
		if (mIsIllust) 
		{
			illustLayer.gameObject.SetActive (false);
			BaseScene.Instance.BottomActive (true, false);
			BaseScene.Instance.ShowTopBar (true, true);
			mIsIllust = false;
		}
			
		StoryData line = mCurData;
		Direct ();
		// A special date check with the couple look worn changes part at once, and that part's
		// first line has been processed there.
		if (!object.Equals (line, mCurData))
			return;
		// Effects and audio come after Direct and before the talk-pass check, so mobile start and
		// end lines still play their sound and effects before being skipped.
		Effects ();
		Singleton<AudioManager>.Instance.PlayBGM (mCurData.bgm);
		Singleton<AudioManager>.Instance.PlaySFX (mCurData.sfx);

		if (mIsTalkPass) 
		{
			mIsTalkPass = false;
			OnPass ();
			return;
		}

		// Slots 0, 1 and 2 map to pos_1, pos_2 and pos_3. An empty slot hides whatever stood
		// there.
		SetCharacter (mCurData.pos_1, 0);
		SetCharacter (mCurData.pos_2, 1);
		SetCharacter (mCurData.pos_3, 2);

		SetFace ();
		SetName ();
		SetMent ();

		// Cleared after one rendered line, so the ANSWER lines that follow are passed again.
		if (mIsSelect) 
        {
			mIsSelect = false;
		}


    }

    /// <summary>
    /// Ignored while any direction is running. A pending minicut exit handler is fired before
    /// advancing, and then the next line is rendered.
    /// </summary>
    public void OnPass()
    {
        if (isDirect)
        {
            return;
        }
		if (!object.Equals (Singleton<EventManager>.Instance.OnMinicutExit, null)) 
        {
			Singleton<EventManager>.Instance.OnMinicutExit ();
		}

        mCurData = episodeManager.GetNextStoryData();

        StoryProcess();
    }

    /// <summary>
    /// Raised when an animation finishes, and releases exactly one direction count.
    /// </summary>
    public void OnDirectEnd()
    {
        isDirect = false;
    }

    /// <summary>
    /// EpisodeManager.Skip returns the line index to jump to, and that line is rendered as if it
    /// had been selected.
    /// </summary>
    public void OnSkip()
    {
        int lineIndex = episodeManager.Skip();

        SetLineSkip(lineIndex);
    }

    

    /// <summary>
    /// Sets mIsSelect so the target line renders even if it is an ANSWER line, and sets mIsChoice
    /// to change the back prompt. The jump bypasses the line-by-line background updates, so the
    /// last background and BGM are restored before rendering.
    /// </summary>
    void SetLineSkip(int _line)
    {
        mIsSelect = true;
        mIsChoice = true;

        mCurData = episodeManager.GetLineData(_line);

        SetBg(episodeManager.GetLastBg(), false);

        Singleton<AudioManager>.Instance.PlayBGM(episodeManager.GetLastBgm());
        StoryProcess();
    }

    /// <summary>
    /// A slot string has the form "&lt;character number&gt;_&lt;code&gt;_&lt;code&gt;...". A string
    /// with no codes just shows the character. An empty string hides the slot, and a non-numeric
    /// head leaves the slot untouched.
    /// </summary>
    void SetCharacter(string _chr, int _pos)
    {
        if (string.IsNullOrEmpty(_chr))
        {
            CharacterDirect(-1, _pos, EpisodeManager.CHARACTER_DIRECT_TYPE.h.ToString(), 0);
            return;
        }

        string[] chrs = _chr.Split('_');
        int chrNum = 0;
        bool isNumber = int.TryParse(chrs[0], out chrNum);
        if (!isNumber)
        {
            return;
        }

        if (chrs.Length > 1)
        {
            List<string> orders = new List<string>();
            // Codes "h", "m" and "ma" are moved to the front because only the code at index 0
            // decides whether a plain show happens first. For example, "2_a_m" becomes [m, a], so
            // character 2 moves instead of popping in and is then grayed. Several of these codes
            // together end up in reverse order.
            for (int i = 1; i < chrs.Length; i++)
            {
                if (chrs[i].Equals("h") || chrs[i].Equals("m") || chrs[i].Equals("ma"))
                {
                    orders.Insert(0, chrs[i]);
                }
                else
                {
                    orders.Add(chrs[i]);
                }
            }

            for (int i = 0; i < orders.Count; i++)
            {
                CharacterDirect(chrNum, _pos, orders[i], i);
            }
        }
        else
        {
            episodeCharacterManager.SetCharacter((CHARACTERS)chrNum, _pos, EpisodeCharacterManager.SHOW_TYPE.SHOW);
        }

    }

    //등장, 퇴장, 이동
    void CharacterDirect(int _chrNum, int _pos, string _direct, int _index)
    {
        // Enum.Parse throws ArgumentException for a code that is not a CHARACTER_DIRECT_TYPE name,
        // so slot strings must use only defined codes.
        EpisodeManager.CHARACTER_DIRECT_TYPE direct = (EpisodeManager.CHARACTER_DIRECT_TYPE)Enum.Parse(typeof(EpisodeManager.CHARACTER_DIRECT_TYPE), _direct);

        // Runs only for the first code of a slot. Any first code other than hide or move places
        // the character in the slot before its direction plays.
        if (_index.Equals(0))
        {
            if (!direct.Equals(EpisodeManager.CHARACTER_DIRECT_TYPE.m) && !direct.Equals(EpisodeManager.CHARACTER_DIRECT_TYPE.h) && !direct.Equals(EpisodeManager.CHARACTER_DIRECT_TYPE.ma))
            {
                episodeCharacterManager.SetCharacter((CHARACTERS)_chrNum, _pos, EpisodeCharacterManager.SHOW_TYPE.SHOW);
            }

            // The HAEJIN character from the pool is reset with Init on every first code, so
            // accessory removal done by hgs or hgsa only lasts for the line that requests it.
            if (_chrNum.Equals((int)CHARACTERS.HAEJIN))
            {
                GameObject go = Singleton<CharacterPool>.Instance.GetCharacter(CHARACTERS.HAEJIN);
                Character cr = go.GetComponent<Character>();
                cr.Init();
            }
        }

        // Cases that raise isDirect depend on the character manager raising OnDirectEnd when the
        // animation ends. The hide, gray, strip and outfit cases add no count.
        switch (direct)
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
                // Moves from the slot the character held on the previous non-ANSWER line.
                // GetOldPos returns -1 when no such slot is found.
                StartCoroutine(episodeCharacterManager.Move((CHARACTERS)_chrNum, GetOldPos(_chrNum), _pos, false));
                break;

            case EpisodeManager.CHARACTER_DIRECT_TYPE.ma:
                isDirect = true;
                StartCoroutine(episodeCharacterManager.Move((CHARACTERS)_chrNum, GetOldPos(_chrNum), _pos, true));
                break;

            // The three zoom codes differ only in the level passed to Zoom: 0, 1 or 2.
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
                if (_chrNum.Equals((int)CHARACTERS.HAEJIN))
                {
                    GameObject go1 = Singleton<CharacterPool>.Instance.GetCharacter(CHARACTERS.HAEJIN);
                    Character cr1 = go1.GetComponent<Character>();
                    cr1.StripItem(EQUIP_TYPE.acc);
                }

                break;

            case EpisodeManager.CHARACTER_DIRECT_TYPE.hgsa:
                if (_chrNum.Equals((int)CHARACTERS.HAEJIN))
                {
                    GameObject go2 = Singleton<CharacterPool>.Instance.GetCharacter(CHARACTERS.HAEJIN);
                    Character cr2 = go2.GetComponent<Character>();
                    cr2.StripItem(EQUIP_TYPE.acc);
                    episodeCharacterManager.ChangeGrayColor(_pos);
                }
                break;

            // Applies only to TAEHEE. It swaps the top for item 605 and sets the Character's own
            // isDirect flag. The "to" case undoes this with Init and clears the flag.
            case EpisodeManager.CHARACTER_DIRECT_TYPE.po:
                if (_chrNum.Equals((int)CHARACTERS.TAEHEE))
                {
                    GameObject go3 = Singleton<CharacterPool>.Instance.GetCharacter(CHARACTERS.TAEHEE);
                    Character cr3 = go3.GetComponent<Character>();
                    cr3.StripItem(EQUIP_TYPE.top);
                    cr3.EquipItem(605);
                    cr3.isDirect = true;
                }

                break;

            case EpisodeManager.CHARACTER_DIRECT_TYPE.to:
                if (_chrNum.Equals((int)CHARACTERS.TAEHEE))
                {
                    GameObject go4 = Singleton<CharacterPool>.Instance.GetCharacter(CHARACTERS.TAEHEE);
                    Character cr4 = go4.GetComponent<Character>();
                    cr4.Init();
                    cr4.isDirect = false;
                }
                    

                break;
        }

    }

    /// <summary>
    /// Applies each slot's face value to the same slot index used by SetCharacter.
    /// </summary>
    void SetFace()
    {
        episodeCharacterManager.FaceChange(0, mCurData.face_1);
        episodeCharacterManager.FaceChange(1, mCurData.face_2);
        episodeCharacterManager.FaceChange(2, mCurData.face_3);
    }

    /// <summary>
    /// Passes the speaker name through HeroineNameChange before showing it.
    /// </summary>
    void SetName()
    {
        nameLabel.text = Singleton<CharacterManager>.Instance.HeroineNameChange(mCurData.name);
    }

    /// <summary>
    /// Decides where the line's text goes. Empty text clears the label. A SELECT line opens the
    /// choice layer. Other lines go to the messenger while in mobile mode, or to mentLabel
    /// otherwise.
    /// </summary>
    void SetMent()
    {
        if (string.IsNullOrEmpty(mCurData.ment))
        {
            mentLabel.text = string.Empty;

            return;
        }

        // A choice holds one direction so taps cannot advance past it, and disables the skip
        // button's collider. OnSelect or BuyToCashSelect releases both.
        if (mCurData.directType.Equals((int)EpisodeManager.DIRECT_TYPE.SELECT))
        {
            isDirect = true;

            skipBtn.GetComponent<BoxCollider2D>().enabled = false;
            mentLabel.text = string.Empty;

            // Options and their rewards are stored as parallel '/'-separated lists in ment and
            // mentReward, and both are split the same way before being handed to the layer.
            string[] selectArray = mCurData.ment.Split('/');
            string[] selectRewardArray = mCurData.mentReward.Split('/');

            selectLayer.SetSelect(mEpisodeChracter, selectArray, selectRewardArray);
            selectLayer.gameObject.SetActive(true);

           

            return;
        }
        string _ment = mCurData.ment;
        // In messenger mode directDetail supplies the character id for the message bubble.
        // "item_4" gets the current language code appended first.
        if (mIsMobile)
        {
            string id = string.Empty;
            if(mCurData.directDetail == "item_4")
            {
                id = string.Format("item_4_{0}", BaseScene.LANGUAGE_TYPE);
            } else
            {
                id = mCurData.directDetail;
            }

            //메신져형태로 보여야 하는 경우 이름을 아이디로 변환시켜준다
            mobileMessageManager.Message((CHARACTERS)int.Parse(id), Singleton<CharacterManager>.Instance.HeroineNameChange(mCurData.name)
                , Singleton<CharacterManager>.Instance.HeroineNameChange(_ment));
        }
        else
        {
            mentLabel.text = Singleton<CharacterManager>.Instance.HeroineNameChange(_ment);
        }
        
    }

    /// <summary>
    /// Returns true only when it started a fade coroutine, which tells StoryProcess to stop and
    /// wait. Every other path returns false, including the immediate swap, no change, and a sprite
    /// that was not found. The name "black" in any letter case shows the black overlay instead of a
    /// sprite.
    /// </summary>
    bool SetBg(string _bgName, bool _isFadeDirect = false)
    {
        if (mIsBgChange)
        {
            mIsBgChange = false;
            return false;

        }

        if (string.IsNullOrEmpty(_bgName))
            return false;
        
        if (object.Equals(bgName, _bgName))
            return false;

        // bgName is recorded before loading, so a name that loads nothing is not tried again on
        // the following lines.
        bgName = _bgName;

        if (string.Equals(_bgName.ToLower(), "black"))
        {
            if (_isFadeDirect)
            {
                StartCoroutine(BackGroundFadeInOut(null, 0.5f));
                mIsBgChange = true;
                return true;
            }
            else
            {
                blackBg.SetActive(true);
                return false;
            }
        }

        // Looks up the sprite by name in the background bundle first. If nothing is found there,
        // it tries the illustration bundle.
        string url = "https://cdn.example/DuckOfTheDuck_Global/Android/BackGround.assetBundle";

        Sprite bgImg = Singleton<AssetBundleManager>.Instance.getAssetBundle(url).LoadAsset<Sprite>(bgName);

        if(object.Equals(bgImg, null))
        {
            url = "https://cdn.example/DuckOfTheDuck_Global/Android/Illust.assetBundle";

            bgImg = Singleton<AssetBundleManager>.Instance.getAssetBundle(url).LoadAsset<Sprite>(bgName);

            if (object.Equals(bgImg, null))
                return false;
        }

        if (_isFadeDirect)
        {
            StartCoroutine(BackGroundFadeInOut(bgImg, 0.5f));
            mIsBgChange = true;
            return true;
        }
        else
        {
            // The black overlay sits above the sprite, so it is turned off whenever a real image
            // is shown.
            if (blackBg.activeSelf)
            {
                blackBg.SetActive(false);
            }
            backGroundImg.sprite2D = bgImg;
            return false;
        }
    }

    //select, event, mobile, special
    void Direct()
    {
        string _detail = string.Empty;
        // "item_4" gets the language code appended, so language-specific content can be chosen.
        // Every other detail is used as it stands.
        if(mCurData.directDetail == "item_4")
        {
            _detail = string.Format("item_4_{0}", BaseScene.LANGUAGE_TYPE);
        } else
        {
            _detail = mCurData.directDetail;
        }
            
        EpisodeManager.DIRECT_TYPE dirType = (EpisodeManager.DIRECT_TYPE)mCurData.directType;

        switch (dirType)
        {
            case EpisodeManager.DIRECT_TYPE.EVENT_CHECK:
                // Progress is saved before the event layer opens and pushed to cloud storage
                // afterwards, so quitting at this prompt resumes at the same point.
                episodeManager.StorySave();

                eventSelectLayer.Set(_detail);
                eventSelectLayer.gameObject.SetActive(true);

                Singleton<CloudManager>.Instance.DataSave();

                break;

            case EpisodeManager.DIRECT_TYPE.SPECIAL_DATE_CHECK:
                IsCoupleLook((CHARACTERS)int.Parse(_detail));

                break;

            case EpisodeManager.DIRECT_TYPE.ITEM_MINICUT:
                itemMinicutLayer.Set(_detail);
                AddLayer(itemMinicutLayer);
                isDirect = true;
                mIsMinicut = true;

                break;

			case EpisodeManager.DIRECT_TYPE.MINICUT:
				minicutLayer.Set (_detail);
				AddLayer (minicutLayer);
				isDirect = true;
				mIsMinicut = true;
				break;

            // The illustration covers the screen, so both bars are hidden. BackPressed, or
            // StoryProcess on the next line, restores them.
            case EpisodeManager.DIRECT_TYPE.ILLUST:
                illustLayer.Set(_detail);
                illustLayer.gameObject.SetActive(true);
                BaseScene.Instance.BottomActive(false, false);
                BaseScene.Instance.ShowTopBar(false, true);

                mIsIllust = true;
                isDirect = true;
                break;

            case EpisodeManager.DIRECT_TYPE.MOBILE_TALK:
                BaseScene.Instance.ShowTopBar(false, true);

                mobileMessageManager.Init(_detail);
                mobileMessageManager.gameObject.SetActive(true);

                mIsMobile = true;
                mIsTalkPass = true;

                break;

            case EpisodeManager.DIRECT_TYPE.MOBILE_TALK_END:
                mobileMessageManager.gameObject.SetActive(false);
                mobileMessageManager.RemoveAllMessage();

                BaseScene.Instance.ShowTopBar(true, true);

                mIsMobile = false;
                mIsTalkPass = true;

                break;

        }
    }

    /// <summary>
    /// Applies the line's screen effect. A shake of 0.3 starts through CameraShake. A fade in or
    /// fade out lasts 0.5 seconds. A light flash runs in Light. Any other value does nothing.
    /// </summary>
    void Effects()
    {
        EpisodeManager.FX_TYPE fx = (EpisodeManager.FX_TYPE)mCurData.fxType;
        switch (fx)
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
        }
    }

    /// <summary>
    /// Handles a tapped option. A NORMAL option steps forward num lines, adds its numeric reward as
    /// affection, and advances once more with OnPass. Other option types jump to the part named by
    /// the reward. For those, option 0 must be bought once per character and day.
    /// </summary>
    public void OnSelect(Select _select)
    {
        if(_select.type.Equals(Select.TYPE.NORMAL))
        {
            mIsSelect = true;
            mIsChoice = true;

            // Calls GetNextStoryData num times. Together with the OnPass below, which advances
            // once more, the line rendered is the one num + 1 steps after the choice line.
            for (int i = 0; i < _select.num; ++i)
            {
                mCurData = episodeManager.GetNextStoryData();
            }

            Singleton<CharacterManager>.Instance.AddPoint(mEpisodeChracter, int.Parse(_select.reward));
            FavoritePointDirect(_select.transform, _select.reward);
            // Releases the count SetMent took for the choice. If another direction is still
            // running, the OnPass below does nothing.
            isDirect = false;
            selectLayer.gameObject.SetActive(false);

            OnPass();

            episodeManager.StorySave();
        }
        else
        {
            // Option 0 is gated behind a purchase recorded under the key "<character
            // number>_<story day>", for example "2_5".
            if (_select.num.Equals(0))
            {
                string selectNumber = string.Format("{0}_{1}", (int)mEpisodeChracter
                    , Singleton<UserInfoManager>.Instance.curStoryDay);

                bool bl = Singleton<UserInfoManager>.Instance.HasSelect(selectNumber);
                bool pointBL = Singleton<UserInfoManager>.Instance.HasPointSelect(selectNumber);

                if (!bl)
                {
                    // The select is saved for BuyToCashSelect and the method returns early,
                    // leaving the choice layer, its direction count and the disabled skip collider
                    // in place until the purchase completes.
                    mSelect = _select;
                    PopupManager.Instance.CallPopup(PopupManager.POPUP_TYPE.YES_NO, Localization.Get("Text_45"), Localization.Get("Text_46"), true,
                                                   BuyToCashSelect, null, true);


                    return;
                }
                else
                {
                    // The 15-point bonus and the mission count are granted only the first time for
                    // this key.
                    if (!pointBL)
                    {
                        Singleton<CharacterManager>.Instance.AddPoint(mEpisodeChracter, 15);
                        FavoritePointDirect(_select.transform, "15");
                        Singleton<UserInfoManager>.Instance.BuyPointSelect(selectNumber);

                        Singleton<MissionManager>.Instance.AddMissionCount(3);
                    }

                }

            }

            OnPartChange(_select.reward);
            isDirect = false;
            selectLayer.gameObject.SetActive(false);
        }

        // Both branches re-enable skipping and save to the cloud, except the early return for an
        // unpaid option.
        skipBtn.GetComponent<BoxCollider2D>().enabled = true;
        Singleton<CloudManager>.Instance.DataSave();
    }

    /// <summary>
    /// Confirms the paid option. With fewer than 1000 stars, a not-enough-stars popup appears
    /// instead, and its callback may offer a free popup when the player is not ad-free. Otherwise
    /// it grants the one-time 15-point bonus, records the purchase, jumps to the option's part and
    /// reports stats.
    /// </summary>
    public void BuyToCashSelect()
    {
        if(Singleton<UserInfoManager>.Instance.userStar < 1000)
        {
            PopupManager.Instance.NotEnoughStarPopup(true, () => {
                bool bl = Day7ADLib.Instance.GetAdFree();
                if (!bl)
                {
                    if (Day7ADLib.Instance.isUseDay7Ad())
                    {
                        BaseScene.Instance.OnFreePopup();
                    }
                }
            });

            return;
        }

        string selectNumber = string.Format("{0}_{1}", (int)mEpisodeChracter
                , Singleton<UserInfoManager>.Instance.curStoryDay);
        bool pointBL = Singleton<UserInfoManager>.Instance.HasPointSelect(selectNumber);

        Singleton<UserInfoManager>.Instance.userStar = -1000;

        if (!pointBL)
        {
            Singleton<CharacterManager>.Instance.AddPoint(mEpisodeChracter, 15);
            FavoritePointDirect(mSelect.transform, "15");
            Singleton<UserInfoManager>.Instance.BuyPointSelect(selectNumber);

            Singleton<MissionManager>.Instance.AddMissionCount(3);
        }

        Singleton<UserInfoManager>.Instance.BuySelect(selectNumber);
        OnPartChange(mSelect.reward);
        isDirect = false;
        selectLayer.gameObject.SetActive(false);

        skipBtn.GetComponent<BoxCollider2D>().enabled = true;

        // The stats path prefixes the purchase key. Character 2 on day 5 gives "100_2_5".
        string storyPath = string.Format("100_{0}", selectNumber);
        Singleton<StatsInfoManager>.Instance.SendStats(storyPath);

        Singleton<CloudManager>.Instance.DataSave();
        
    }

    public void OnPartChange(string _part)
    {
        episodeManager.PartChange(_part);
        episodeManager.lineIndex = 0;

        mCurData = episodeManager.GetLineData(0);

        episodeManager.StorySave();

        SetBg(episodeManager.GetLastBg(), false);
        StoryProcess();
    }

    int GetOldPos(int _chrNum)
    {
        int old = -1;

        if (episodeManager.lineIndex < 1)
            return old;
            

        int index = 1;
        StoryData prevData = episodeManager.GetLineData(episodeManager.lineIndex - index);

        while(prevData.directType.Equals((int)EpisodeManager.DIRECT_TYPE.ANSWER))
        {
            index++;
            prevData = episodeManager.GetLineData(episodeManager.lineIndex - index);
        }


        string[] check = new string[3] { prevData.pos_1, prevData.pos_2, prevData.pos_3 };
        for (int i = 0; i < check.Length; ++i)
        {
            if (string.IsNullOrEmpty(check[i]))
                continue;

            string[] _array = check[i].Split('_');
            int num;
            if (int.TryParse(_array[0], out num) && num.Equals(_chrNum))
            {
                return i;
            }
        }

        return old;
    }

    /// <summary>
    /// Has three outcomes. Without the couple-look item (entry 1 of GetCoupleItemNum), the
    /// special-date layer opens. If the item is owned but not worn, a popup offers to wear it
    /// (CoupleLookChange) or pass (OnSpecialDatePass). If it is worn, a one-time 30-point bonus is
    /// granted and part "3" starts.
    /// </summary>
    bool IsCoupleLook(CHARACTERS _chr)
    {
        bool isWorn = false;
        int lookCode = Singleton<ItemManager>.Instance.GetCoupleItemNum(_chr)[1];
        if (!Singleton<UserInfoManager>.Instance.IsPossessItem(lookCode))
        {
            specialDateLayer.Set((int)_chr);
            specialDateLayer.gameObject.SetActive(true);

            return isWorn;
        }

        isWorn = Singleton<UserInfoManager>.Instance.coupleLook.Equals(_chr);



        if (!isWorn)
        {
            PopupManager.Instance.CallPopup(PopupManager.POPUP_TYPE.YES_NO, Localization.Get("Text_344"), Localization.Get("Text_8")
                , true, CoupleLookChange, OnSpecialDatePass, false);

            return isWorn;
        }

        
        if (isWorn)
        {

            string selectNumber = string.Format("{0}_{1}", (int)mEpisodeChracter
                    , Singleton<UserInfoManager>.Instance.curStoryDay);

            // Uses the same per-character-and-day key as the paid choice, so only one of these
            // bonuses is ever granted for a day.
            bool pointBL = Singleton<UserInfoManager>.Instance.HasPointSelect(selectNumber);

            if (!pointBL)
            {
                Singleton<CharacterManager>.Instance.AddPoint(mEpisodeChracter, 30);
                Singleton<UserInfoManager>.Instance.BuyPointSelect(selectNumber);

                string fullName = string.Empty;

                string firstName = Singleton<CharacterManager>.Instance.GetProfile(mEpisodeChracter).firstName;
                string lastName = Singleton<CharacterManager>.Instance.GetProfile(mEpisodeChracter).lastName;

                // TW joins the names as first name then last name with no space. Other languages
                // use last name, a space, then first name. For example, first "A" and last "B"
                // give "AB" or "B A".
                if (BaseScene.LANGUAGE_TYPE == "TW")
                    fullName = string.Format("{0}{1}", firstName, lastName);
                else
                    fullName = string.Format("{0} {1}", lastName, firstName);

                PopupManager.Instance.CallAlert(string.Empty, string.Format(Localization.Get("Text_47"), fullName), true);
            }

            // OnPartChange replaces mCurData, and StoryProcess sees this through its line
            // comparison and stops rendering the old line.
            OnPartChange("3");

        }

        // Reached only on the worn path. The other paths save through their own callbacks.
        Singleton<CloudManager>.Instance.DataSave();

        return isWorn;

    }

    /// <summary>
    /// Popup confirmation for wearing the couple look. It equips the look for the character in
    /// directDetail and jumps to part "3", then grants the same one-time 30-point bonus. Because
    /// the part jump runs first, part 3's first line renders before the alert appears.
    /// </summary>
    void CoupleLookChange()
    {
        string _detail = string.Empty;
        if (mCurData.directDetail == "item_4")
        {
            _detail = string.Format("item_4_{0}", BaseScene.LANGUAGE_TYPE);
        }
        else
        {
            _detail = mCurData.directDetail;
        }

        Singleton<LookManager>.Instance.EquipCoupleLook((CHARACTERS)int.Parse(_detail));
        OnPartChange("3");


        string selectNumber = string.Format("{0}_{1}", (int)mEpisodeChracter
                    , Singleton<UserInfoManager>.Instance.curStoryDay);

        bool pointBL = Singleton<UserInfoManager>.Instance.HasPointSelect(selectNumber);

        if (!pointBL)
        {
            Singleton<CharacterManager>.Instance.AddPoint(mEpisodeChracter, 30);
            Singleton<UserInfoManager>.Instance.BuyPointSelect(selectNumber);

            string fullName = string.Empty;

            string firstName = Singleton<CharacterManager>.Instance.GetProfile(mEpisodeChracter).firstName;
            string lastName = Singleton<CharacterManager>.Instance.GetProfile(mEpisodeChracter).lastName;

            if (BaseScene.LANGUAGE_TYPE== "TW")
                fullName = string.Format("{0}{1}", firstName, lastName);
            else
                fullName = string.Format("{0} {1}", lastName, firstName);

            PopupManager.Instance.CallAlert(string.Empty, string.Format(Localization.Get("Text_47"), fullName), true);
        }

        Singleton<CloudManager>.Instance.DataSave();
    }

    /// <summary>
    /// Declining the couple look continues with part "2" and stores false under
    /// "eventCheckStoryKey".
    /// </summary>
    public void OnSpecialDatePass()
    {
        OnPartChange("2");
        Prefs.Save<bool>("eventCheckStoryKey", false);
        Singleton<CloudManager>.Instance.DataSave();

    }

    #region FX
    /// <summary>
    /// Holds a direction for the whole fade. The tween runs only if the object starts inactive, and
    /// the object is activated after one frame. The method then waits the duration plus 0.1
    /// seconds, releases the direction and advances by itself.
    /// </summary>
    IEnumerator FadeIn(GameObject _obj, float _duration)
    {
        isDirect = true;

        if(!_obj.activeSelf)
        {
            TweenAlpha tweenFadeIn = TweenAlpha.Begin(_obj, _duration, 1.0f);
            tweenFadeIn.from = 0;
            yield return new WaitForEndOfFrame();
            _obj.SetActive(true);
        }


        yield return new WaitForSeconds(_duration + 0.1f);
        isDirect = false;
        OnPass();
    }

    /// <summary>
    /// Runs from opaque to clear, then deactivates the object after the duration plus 0.05 seconds.
    /// It does not call OnPass, so the player advances manually.
    /// </summary>
    IEnumerator FadeOut(GameObject _obj, float _duration)
    {
        isDirect = true;
        if(!_obj.activeSelf)
            _obj.SetActive(true);

        TweenAlpha tweenFadeOut = TweenAlpha.Begin(_obj, _duration, 0.0f);
        tweenFadeOut.from = 1;
        yield return new WaitForSeconds(_duration + 0.05f);
        _obj.SetActive(false);
        isDirect = false;
    }

    /// <summary>
    /// Covers the screen, swaps the background and renders the line with StoryProcess while the
    /// screen is covered, then uncovers. A null sprite means the black overlay. The direction is
    /// held throughout, so taps during the roughly 1.15 seconds of a 0.5-second fade are ignored.
    /// </summary>
    IEnumerator BackGroundFadeInOut(Sprite _bgImg, float _duration)
    {
        isDirect = true;
        if (!fade.activeSelf)
        {
            fade.SetActive(true);
            TweenAlpha tweenFadeIn = TweenAlpha.Begin(fade, _duration, 1.0f);
            tweenFadeIn.from = 0;
        }
            

        yield return new WaitForSeconds(_duration + 0.1f);

        if (object.Equals(_bgImg, null))
        {
            blackBg.SetActive(true);
        } else
        {
            if (blackBg.activeSelf)
            {
                blackBg.SetActive(false);
            }

            backGroundImg.sprite2D = _bgImg;
        }

        // At this point mIsBgChange is still set, so SetBg returns false and this StoryProcess
        // pass renders the rest of the line.
        StoryProcess();

        if (!fade.activeSelf)
            fade.SetActive(true);

        TweenAlpha tweenFadeOut = TweenAlpha.Begin(fade, _duration, 0.0f);
        tweenFadeOut.from = 1;

        yield return new WaitForSeconds(_duration + 0.05f);
        
        fade.SetActive(false);

        isDirect = false;
    }

    /// <summary>
    /// Flash effect: the fade overlay becomes fully opaque for 0.2 seconds, then clear for 0.2
    /// seconds, with taps blocked the whole time.
    /// </summary>
    IEnumerator Light()
    {
        isDirect = true;

        fade.SetActive(true);
        fade.GetComponent<UIWidget>().alpha = 1;

        yield return new WaitForSeconds(0.2f);

        fade.GetComponent<UIWidget>().alpha = 0;

        yield return new WaitForSeconds(0.2f);
        // Off again, so the next fade sees it inactive and runs its tween.
        fade.SetActive(false);

        isDirect = false;
    }
    #endregion

    /// <summary>
    /// Plays the affection-gain animation, for example "+15" with the character's profile sprite.
    /// The animation keeps the pivot's height and depth but uses a fixed x of 0.4. A null pivot
    /// leaves the animation where it last was.
    /// </summary>
    void FavoritePointDirect(Transform _pivot, string _point)
    {
        pointUpLabel.text = "+" + _point;
        pointAnimProfile.spriteName = GetFavoritePointImgName(mEpisodeChracter);

        if (!object.Equals (_pivot, null)) 
        {
            Vector3 temp = _pivot.transform.position;
            temp.x = 0.4f;

            favoritePointAnim.transform.position = temp;
        }

        favoritePointAnim.Play("Favorite_Point_Up");
        Singleton<AudioManager>.Instance.PlaySFX("loveup");
    }

    /// <summary>
    /// Maps each of the five named characters to its profile sprite name. Any other value returns
    /// an empty name.
    /// </summary>
    string GetFavoritePointImgName(CHARACTERS _chr)
    {
        string name = string.Empty;

        switch(_chr)
        {
            case CHARACTERS.WOOBIN:
                name = "09_5_item_box_c_1";
                break;
            case CHARACTERS.HAEJIN:
                name = "09_5_item_box_c_2";
                break;
            case CHARACTERS.DOWON:
                name = "09_5_item_box_c_3";
                break;
            case CHARACTERS.TAEHEE:
                name = "09_5_item_box_c_4";
                break;
            case CHARACTERS.PARANG:
                name = "09_5_item_box_c_5";
                break;
        }

        return name;
    }
}
