/*
 * Shows an episode cover before the episode plays. Start reads the Title rows from a
 * language-specific XML path. StartWithData spawns the character twice, picks the day and calls
 * Init, which indexes those rows and so depends on Start having run. Init fills one of three
 * layouts from that day's row. After three seconds CoverProcess replaces this scene with
 * EpisodeScene and passes on the same data. While the scene is enabled, the fade-out-end event
 * plays the character alpha animation.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One row of the cover title XML. type is cast to COVER_TYPE to pick the layout, episode is the
/// heading, and the line fields fill the title labels.
/// </summary>
public class Title
{
	public int type;
	public string episode;
	public string line_1;
	public string line_2;
	public string line_3;
}

public class CoverScene : BCScene
{
	/// <summary>
	/// The values double as indices into typeObj and episodeLabel: 0, 1 and 2 select the track,
	/// date and event layouts.
	/// </summary>
	public enum COVER_TYPE
	{
		TRACK = 0,
		DATE,
		EVENT
	}


	public COVER_TYPE coverType;

	[Header("UI")]
	public UI2DSprite cover;
	public GameObject[] typeObj;
	public UILabel[] episodeLabel;

	[Header("트랙")]
	public UILabel[] trackTitle;

	[Header("데이트")]
	public UILabel dateTitle;

	[Header("이벤트")]
	public UILabel eventTitle;
	public UILabel eventStrapline;

	[Header("캐릭터 관리용")]
	public Transform frontPivot;
	public Transform alphaPivot;

	[Header("애니메이션")]
	public Animation characterAlphaAnim;


	List<Title> titleList = new List<Title>();
	Dictionary<string, object> mDatas = new Dictionary<string, object>();

	private void Start()
	{
		var _path = string.Format("Xml/{0}/Cover/Title", BaseScene.LANGUAGE_TYPE);
		titleList = XmlParser.Read<Title>(_path, false, false);

		BaseScene.Instance.ShowTopBar(false, true);
		BaseScene.Instance.BottomActive(false, false);

		Singleton<AudioManager>.Instance.StopBGM();

		StartCoroutine(CoverSound());
	}

	private void OnEnable()
	{
		Singleton<EventManager>.Instance.OnFadeOutEnd += CoverAnimation;
	}


	private void OnDisable()
	{
		Singleton<EventManager>.Instance.OnFadeOutEnd -= CoverAnimation;
	}

    public override void StartWithData(Dictionary<string, object> datas)
    {
		base.StartWithData(datas);
		mDatas = datas;

		// datas must hold a CHARACTERS value under "chr". A missing key throws before anything is
		// shown.
		var _chr = (CHARACTERS)datas["chr"];

		ShowCharacter(_chr);

		// The day defaults to the user's saved day for this character. A "dayPartLine" entry
		// overrides it with its first '#'-separated field, so "7#1#0" gives day 7.
		var _day = int.Parse(Singleton<UserInfoManager>.Instance.GetDay(_chr));
		if(mDatas.ContainsKey("dayPartLine"))
		{
			_day = int.Parse(mDatas["dayPartLine"].ToString().Split('#')[0]);
		}

		Init(_day);

		StartCoroutine(CoverProcess());
    }


    public void Init(int _day)
	{
		// The day is 1-based: day 7 reads titleList[6]. A day of 0, or one past the end of the
		// list, throws.
		var _title = titleList[_day-1];

		coverType = (COVER_TYPE)_title.type;
		switch(coverType)
		{
		case COVER_TYPE.TRACK:
			cover.sprite2D = Resources.Load<Sprite>("Cover/13_t_d_cover");

			episodeLabel[0].text = _title.episode;
			trackTitle[0].text = _title.line_1;
			trackTitle[1].text = _title.line_2;
			trackTitle[2].text = _title.line_3;
			// Empty title lines hide their labels, so a one- or two-line title shows no blank
			// rows.
			for(int ix = 0; ix < trackTitle.Length; ++ix)
			{
				if(string.IsNullOrEmpty(trackTitle[ix].text))
				{
					trackTitle[ix].gameObject.SetActive(false);
				}
			}
			break;
		case COVER_TYPE.DATE:
			cover.sprite2D = Resources.Load<Sprite>("Cover/13_t_d_cover");

			episodeLabel[1].text = _title.episode;
			dateTitle.text = _title.line_1;
			break;
		case COVER_TYPE.EVENT:
			cover.sprite2D = Resources.Load<Sprite>("Cover/13_event_cover");

			episodeLabel[2].text = _title.episode;
			eventTitle.text = _title.line_1;
			eventStrapline.text = _title.line_2;
			break;
		}

		// Only the typeObj whose index equals the cover type stays active. For example, EVENT (2)
		// shows only typeObj[2].
		for(int ix = 0; ix < typeObj.Length; ++ix)
		{
			if(ix.Equals((int)coverType))
			{
				typeObj[ix].SetActive(true);
			}
			else
			{
				typeObj[ix].SetActive(false);
			}
		}

		BaseScene.Instance.TitleChange(_title.episode);
	}


	private IEnumerator CoverProcess()
	{
		yield return new WaitForSeconds(3f);
		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, "EpisodeScene", mDatas);
	}



	private IEnumerator CoverSound()
	{
		yield return new WaitForSeconds(0.3f);

		Singleton<AudioManager>.Instance.PlaySFX("cover");
	}


	/// <summary>
	/// Creates two copies of the same character, one under each pivot. Each is reset to zero local
	/// position and unit scale so it sits exactly on its pivot.
	/// </summary>
	void ShowCharacter(CHARACTERS _chr)
	{
		GameObject _front = Singleton<CharacterManager>.Instance.CreateCharacter(_chr);
		_front.transform.parent = frontPivot;
		_front.transform.localPosition = Vector3.zero;
		_front.transform.localScale = Vector3.one;

		GameObject _alphaman = Singleton<CharacterManager>.Instance.CreateCharacter(_chr);
		_alphaman.transform.parent = alphaPivot;
		_alphaman.transform.localPosition = Vector3.zero;
		_alphaman.transform.localScale = Vector3.one;
	}


	void CoverAnimation()
	{
		characterAlphaAnim.Play();
	}
}
