/*
 * Card for one of a character's two replayable dates. Set builds the CoverScene data and the lock
 * display from the user's progress. OnStoryView slides the card to animStartPos and then pushes
 * CoverScene with that data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DateCard : CardItem
{
	public Vector3	animStartPos;
	public UIButtonOffset buttonOffset;

	/// <summary>
	/// Rewinds the tween and zeroes the offset, so a card re-enabled mid-slide starts from its rest
	/// position.
	/// </summary>
	void OnEnable()
	{
		if (buttonOffset.GetComponent<TweenPosition>() != null)
		{
			buttonOffset.GetComponent<TweenPosition>().ResetToBeginning();
			buttonOffset.transform.localPosition = Vector3.zero;
		}
	}
	public void Set(CHARACTERS _chr, int _index)
	{
		var _match = false;
		var _dict = new Dictionary<string, object>();
		_dict.Add("chr", _chr);
		_dict.Add("isReplay", true);

		// Index 0 is the day-3 date, open from day 4. Any other index is the day-7 date, open from
		// day 8. A seen ending unlocks either one. The first dayPartLine field is the day
		// CoverScene loads.
		if(_index.Equals(0))
		{
			_match = int.Parse(Singleton<UserInfoManager>.Instance.GetDay(_chr)) >= 4 || Singleton<UserInfoManager>.Instance.SawEnding(((int)_chr).ToString());

			_dict.Add("dayPartLine", "3#1#0");
		}
		else
		{
			_match = int.Parse(Singleton<UserInfoManager>.Instance.GetDay(_chr)) >= 8 || Singleton<UserInfoManager>.Instance.SawEnding(((int)_chr).ToString());

			_dict.Add("dayPartLine", "7#1#0");
		}

		mDatas = _dict;

		// openLock[0] shows when the date is unlocked and openLock[1] when it is locked.
		openLock[0].SetActive(_match);
		openLock[1].SetActive(!_match);

		photo.spriteName = GetManPhotoName(_chr);
	}

	public void OnStoryView()
	{
		StartCoroutine(CardStoryOpen());
	}

	private IEnumerator CardStoryOpen()
	{
		BaseScene.Instance.SetActiveBackWall(true);

		var _objPos = buttonOffset.transform.localPosition;

		buttonOffset.enabled = false;
		// The duration grows with distance: 200 units takes 200 × 0.005 = 1 second.
		var _duration = Vector3.Distance(_objPos, animStartPos) * 0.005f; // Speed.

		var _tweenPos = buttonOffset.gameObject.GetComponent<TweenPosition>();
		_tweenPos.enabled = false;
		_tweenPos.from = _objPos;
		_tweenPos.to = animStartPos;
		_tweenPos.duration = _duration;
		_tweenPos.PlayForward();

		// When the card is already at animStartPos, the duration is zero, so the tween is snapped
		// to its end instead of being played.
		if (_duration <= 0f)
		{
			_tweenPos.Sample(1f, true);
			_tweenPos.enabled = false;
		}

		yield return new WaitForSeconds(_duration);
		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSHFORADD, "CoverScene", mDatas);
	}
}
