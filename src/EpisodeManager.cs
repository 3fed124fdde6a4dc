/*
 * Plays a character's story episode by reading a story-flow table and the per-day, per-part script
 * files. Awake loads the flow table, which maps a day and part to a script file and a story type.
 * Init loads the current script and remembers the day, part and line, and playback reads lines
 * through lineIndex, GetNextStoryData and Skip. StorySave keeps the reading position, and
 * EpisodeEnd raises day-based event flags and then moves the saved progress to the next day or to
 * an ending. Awake must run before any Init or PartChange, because both look up file names in the
 * flow table.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class EpisodeManager : MonoBehaviour
{
	public enum FX_TYPE
	{
		SHAKE = 1,
		FADE_IN,
		FADE_OUT,
		LIGHT,
	};
	
	public enum DIRECT_TYPE
	{
		SELECT			= 1,	//선택지
		ANSWER,					//선택지 답변 (미니게임)
		EVENT_CHECK,			//이벤트 체크 (헤이와 데이트)
		SPECIAL_DATE_CHECK,		//스페셜 데이트 체크
		ITEM_MINICUT,			//아이템 사용 미니컷
		MINICUT,				//미니컷(단순 보여주기)
		ILLUST,					//삽화(단순 보여주기)
		MOBILE_TALK = 10,		//모바일 메신저 대화
		MOBILE_TALK_END,		//모바일 메신저 대화(var_run.xml의 TALK_END 참조)
	}
		
	/// <summary>
	/// Values are set out of order, so each value follows the last explicit one: o is 3, ma is 5, a
	/// is 10 after z2 at 9, and hgsa is 13. No member takes 6 or 14.
	/// </summary>
	public enum CHARACTER_DIRECT_TYPE
	{
		app = 1,
		h,		//헤이
		o,		//오하
		fo = 11,
		m = 4,	//미나
		ma,		//마하
		z0 = 7,
		z1,
		z2,
		a,		//아인
		hgs = 12,
		hgsa,
		po = 15,
		to,
	}

	/// <summary>
	/// Only the three-argument Init sets this, and PartChange, StorySave and EpisodeEnd all use it.
	/// </summary>
	private CHARACTERS				mCharacterType;
	private List<StoryFlowData>		mStoryFlowList = new List<StoryFlowData>();
	private List<StoryData>			mStoryList = new List<StoryData>();

	/// <summary>
	/// The day, part and line are kept as the strings split from the "day#part#line" key, and the
	/// lineIndex property converts the line to a number.
	/// </summary>
	private string					mDay;
	private string					mPart;
	private string					mLineIndex;
	private bool					mIsReplay;
	/// <summary>
	/// Only the full Init sets this, and only outside replay. EpisodeEnd uses it to choose between
	/// a plain scene pop and the day-advance logic.
	/// </summary>
	private bool					mIsEpisode;

	/// <summary>
	/// 현재 파트의 스토리 타입
	/// </summary>
	public StoryFlowData.STORY_TYPE storyType
	{
		get {
			// With no day set, as after Init(string), the story counts as a spin-off instead of
			// being looked up in the flow table.
			if(string.IsNullOrEmpty(mDay))
				return StoryFlowData.STORY_TYPE.SPIN_OFF;

			return GetStoryType(mDay, mPart);
		}
	}

	/// <summary>
	/// 리플레이 여부
	/// </summary>
	public bool isReplay
	{
		get {
			return mIsReplay;
		}
	}

	/// <summary>
	/// 현재 스토리 라인
	/// </summary>
	public int lineIndex
	{
		get {
			// A null or empty line counts as the first line, and any other non-numeric text makes
			// int.Parse throw.
			if(string.IsNullOrEmpty(mLineIndex))
				return 0;

			return int.Parse(mLineIndex);
		}

		set {
			mLineIndex = value.ToString();
		}
	}


	void Awake()
	{
		string sStoryFlowPath = string.Format("Xml/{0}/Story/StoryFlow", BaseScene.LANGUAGE_TYPE);
		mStoryFlowList = XmlParser.Read<StoryFlowData>(sStoryFlowPath, false);
	}

    /// <summary>
    /// For example, "3#2#15" gives day "3", part "2" and line "15". A key with fewer than two '#'
    /// throws, and a non-numeric day throws at int.Parse.
    /// </summary>
    public void Init(CHARACTERS _chr, string _dayPartLine, bool _isReplay)
	{
		mCharacterType = _chr;
		string sStoryPath = GetStoryPath(_chr);

		mDay       = _dayPartLine.Split('#')[0];
		mPart      = _dayPartLine.Split('#')[1];
		mLineIndex = _dayPartLine.Split('#')[2];

		mIsReplay = _isReplay;
        if (!_isReplay) //재생일경우 save를 하지 않음.
        {
            mIsEpisode = true;
        }

		Singleton<UserInfoManager>.Instance.curStoryDay = mDay;

		// Day 16 or later shows the "Ending" title, and day 14 part 3 equips the couple look
		// before its script loads.
		if(int.Parse(mDay) >= 16) {
			BaseScene.Instance.TitleChange("Ending");
		} else if(mDay.Equals("14") && mPart.Equals("3")) {
			Singleton<LookManager>.Instance.EquipCoupleLook(_chr);
		}

		string sStoryFileName = GetStoryFileName(mDay, mPart);
		mStoryList = XmlParser.Read<StoryData>(sStoryPath+sStoryFileName, false);

		Singleton<CloudManager>.Instance.DataSave();
	}

	/// <summary>
	/// Loads a file from the character's folder but leaves the day, part, line and character as
	/// they were.
	/// </summary>
	public void Init(CHARACTERS _chr, string _fileName)
	{
		string sStoryPath = GetStoryPath(_chr);

		mStoryList = XmlParser.Read<StoryData>(sStoryPath + _fileName, false);
	}

	public void Init(string _fileName)
	{
		string sStoryPath = string.Format("Xml/{0}/Story/{1}", BaseScene.LANGUAGE_TYPE, _fileName);

		mStoryList = XmlParser.Read<StoryData>(sStoryPath, false);

		// Starts at the first line, but mDay is left untouched.
		mLineIndex = "0";
	}

	/// <summary>
	/// Loads another part of the same day. lineIndex is not reset here, so the caller must set it
	/// for the new file.
	/// </summary>
	public void PartChange(string _part)
	{
		mPart = _part;

		string sStoryPath = GetStoryPath(mCharacterType);
		string sStoryFileName = GetStoryFileName(mDay, mPart);
		mStoryList = XmlParser.Read<StoryData>(sStoryPath+sStoryFileName, false);
	}

	public void StorySave()
	{
		if(mIsReplay)
			return;

		Singleton<UserInfoManager>.Instance.SetDayPartLine(mCharacterType, mDay, mPart, mLineIndex);
	}

    /// <summary>
    /// Without an episode flag, the method only pops the scene. Otherwise it sends stats under a
    /// key such as "3_5" for character value 3 on day "5", then sets EventManager flags according
    /// to the finished day.
    /// </summary>
    public void EpisodeEnd()
    {
		if(!mIsEpisode) {
			BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_POP);
			return;
		}

		string sStatsSlotKey = string.Format("{0}_{1}", ((int)mCharacterType).ToString(), mDay);
		Singleton<StatsInfoManager>.Instance.SendStats(sStatsSlotKey);

        int iDay = int.Parse(mDay);

		/* 그림뽑기 */
		if(iDay.Equals(1) || iDay.Equals(3) || iDay.Equals(5) || iDay.Equals(8) || iDay.Equals(11))
		{
			Singleton<DrawManager>.Instance.isDrawing = true;
		}

		/* 최애 선택 */
		if(iDay.Equals(6) || iDay.Equals(13))
		{
			Singleton<EventManager>.Instance.openFavoriteLayer = true;
		}

		/* 중간광고 띄우기 */
		if(iDay.Equals(2) || iDay.Equals(4) || iDay.Equals(6) || iDay.Equals(8) || iDay.Equals(10) || iDay.Equals(12) || iDay.Equals(14))
		{
			Singleton<EventManager>.Instance.midAD = true;
		}

		/* 리뷰 요구 */
		if(iDay.Equals(2) || iDay.Equals(7))
		{
			Singleton<EventManager>.Instance.openReviewLayer = true;
		}

		/* 스핀오프 언락 */
		if(mCharacterType.Equals(CHARACTERS.PARANG) && iDay.Equals(11))
		{
            Singleton<EventManager>.Instance.spinOffCheck = true;
            Singleton<EventManager>.Instance.spinChr = mCharacterType;
		}
		else if(!mCharacterType.Equals(CHARACTERS.PARANG) && iDay.Equals(10))
		{
			Singleton<EventManager>.Instance.spinOffCheck = true;
			Singleton<EventManager>.Instance.spinChr = mCharacterType;
		}

		iDay++;

        if (iDay > 16)
        {
			Singleton<CharacterManager>.Instance.InitManPoint(mCharacterType);
			Singleton<UserInfoManager>.Instance.RemovePointSelect(mCharacterType);
			Prefs.Save<bool>("watchingEnding", false);

			if(mPart.Equals("2")) {
				Singleton<UserInfoManager>.Instance.ViewHappyEnding(((int)mCharacterType).ToString());
			}
			else {
				Singleton<UserInfoManager>.Instance.ViewFriendEnding(((int)mCharacterType).ToString());
			}

			Singleton<UserInfoManager>.Instance.ViewEnding(((int)mCharacterType).ToString());

			// 이전 엔딩을 진행했다는 정보 갱니
			Singleton<UserInfoManager>.Instance.isFinishPrologue = false;

			// 시청중인 캐릭터 파트 데이터를 지움...데이와 파트정보로...
			Singleton<UserInfoManager>.Instance.SetDayPartLine(Singleton<UserInfoManager>.Instance.storyMan, "1", "1", "0");

			PopupManager.Instance.CallPopup(PopupManager.POPUP_TYPE.OK, Localization.Get("Text_42"), Localization.Get("Text_43"), true, EndingPopupEvent);
        }
        else
        {
            Singleton<UserInfoManager>.Instance.SetDayPartLine(Singleton<UserInfoManager>.Instance.storyMan, iDay.ToString(), "1", "0");

			BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_POPFORNAME, "WaitScene");
        }

		Singleton<CloudManager>.Instance.DataSave();
    }

	/// <summary>
	/// Runs when the ending popup is confirmed and returns to the title scene.
	/// </summary>
	private void EndingPopupEvent() {
		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_POPFORNAME, "TitleScene");
	}

	/// <summary>
	/// 현재 스토리 라인의 스토리 데이터를 리턴
	/// </summary>
	public StoryData GetStoryData()
	{
		return mStoryList[lineIndex];
	}

	/// <summary>
	/// 다음 스토리 라인의 데이터를 리턴
	/// </summary>
	public StoryData GetNextStoryData()
	{
		// The index advances before the bounds check, so at the end null is returned while
		// lineIndex stays equal to the line count.
		lineIndex++;
		if(lineIndex >= mStoryList.Count)
			return null;

		return mStoryList[lineIndex];
	}

	/// <summary>
	/// 스토리 스킵
	/// </summary>
	/// <returns>스킵한 이후의 스토리 라인</returns>
	public int Skip()
	{
		for(int i = lineIndex ; i < mStoryList.Count ; i++)
		{
			if(mStoryList[i].directType.Equals((int)DIRECT_TYPE.SELECT)) {
				lineIndex = i;
				break;
			}
			
			lineIndex = i;
		}
		
		return lineIndex;
	}

	/// <summary>
	/// 지정한 라인 인덱스의 데이터 리턴
	/// </summary>
	public StoryData GetLineData(int _line)
	{
		return mStoryList[_line];
	}

	/// <summary>
	/// 현재까지 적용된 마지막 배경
	/// </summary>
	public string GetLastBg()
	{
		string sBgName = string.Empty;

		for(int i=0 ; i < lineIndex+1 ; i++)
		{
			if(!string.IsNullOrEmpty(mStoryList[i].backGround))
				sBgName = mStoryList[i].backGround;
		}
		
		return sBgName;
	}

	/// <summary>
	/// 현재까지 적용된 마지막 BGM
	/// </summary>
	public string GetLastBgm()
	{
		string sBgmName = string.Empty;

		// Works the same way as GetLastBg, for the bgm field.
		for(int i=0 ; i < lineIndex+1 ; i++)
		{
			if(!string.IsNullOrEmpty(mStoryList[i].bgm))
				sBgmName = mStoryList[i].bgm;
		}
		
		return sBgmName;
	}

	private string GetStoryFileName(string _day, string _part)
	{
		string sFileName = string.Empty;

		// If several rows match, the last one wins. With no match the name is empty, so the read
		// path is just the folder.
		for(int i = 0 ; i < mStoryFlowList.Count ; i++)
		{
			if(mStoryFlowList[i].day.Equals(_day) && mStoryFlowList[i].part.Equals(_part))
			{
				sFileName = mStoryFlowList[i].fileName;
			}
		}

		return sFileName;
	}

	private StoryFlowData.STORY_TYPE GetStoryType(string _day, string _part)
	{
		// Falls back to NORMAL when no flow row matches, and the last matching row wins.
		StoryFlowData.STORY_TYPE eType = StoryFlowData.STORY_TYPE.NORMAL;

		for(int i = 0 ; i < mStoryFlowList.Count ; i++)
		{
			if(mStoryFlowList[i].day.Equals(_day) && mStoryFlowList[i].part.Equals(_part))
			{
				eType = (StoryFlowData.STORY_TYPE)mStoryFlowList[i].storyType;
			}
		}
		
		return eType;
	}

	private string GetStoryPath(CHARACTERS _chr)
	{
		string sStoryPath	= string.Format("Xml/{0}/Story/", BaseScene.LANGUAGE_TYPE);

		string sChr			= string.Empty;
		// HAYAN reads from the Leo folder. Characters not handled here get an empty path, so the
		// file name alone is read.
		switch(_chr)
		{
		case CHARACTERS.WOOBIN:		sChr = string.Format("Xml/{0}/Story/Woobin/", BaseScene.LANGUAGE_TYPE);	break;
		case CHARACTERS.HAEJIN: 	sChr = string.Format("Xml/{0}/Story/Haejin/", BaseScene.LANGUAGE_TYPE);	break;
		case CHARACTERS.DOWON: 		sChr = string.Format("Xml/{0}/Story/Dowon/", BaseScene.LANGUAGE_TYPE);	break;
		case CHARACTERS.TAEHEE: 	sChr = string.Format("Xml/{0}/Story/Taehee/", BaseScene.LANGUAGE_TYPE);	break;
		case CHARACTERS.PARANG:		sChr = string.Format("Xml/{0}/Story/Parang/", BaseScene.LANGUAGE_TYPE);	break;
		case CHARACTERS.HAYAN:		sChr = string.Format("Xml/{0}/Story/Leo/", BaseScene.LANGUAGE_TYPE);	break;
		}

		return sChr;
	}

}
