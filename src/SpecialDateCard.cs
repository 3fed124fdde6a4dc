/*
 * Card for a character's special date. It unlocks from day 15 or once that character's ending has
 * been seen. Its thumbnail is loaded from an asset bundle. On tap it slides to animStartPos and
 * then pushes CoverScene with day-14 data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpecialDateCard : CardItem
{
	public Vector3 animStartPos;
	public UIButtonOffset buttonOffset;
	public UI2DSprite specialPhoto;

	void OnEnable()
	{
		if (buttonOffset.GetComponent<TweenPosition>() != null)
		{
			buttonOffset.GetComponent<TweenPosition>().ResetToBeginning();
			buttonOffset.transform.localPosition = Vector3.zero;
		}
	}
	public void Set(CHARACTERS _chr)
	{
		var _match = false;
		var _dict = new Dictionary<string, object>();
		_dict.Add("chr", _chr);
		_dict.Add("isReplay", true);

		_match = int.Parse(Singleton<UserInfoManager>.Instance.GetDay(_chr)) >= 15 || Singleton<UserInfoManager>.Instance.SawEnding(((int)_chr).ToString());

		// CoverScene reads the first field, 14, as the day, so it shows titleList[13].
		_dict.Add("dayPartLine", "14#1#0");

		mDatas = _dict;

		openLock[0].SetActive(_match);
		openLock[1].SetActive(!_match);

		specialPhoto.sprite2D = GetThumbnail(_chr);
	}

	/// <summary>
	/// Gets the bundle from AssetBundleManager by its address and loads the sprite named by
	/// GetManIllustName.
	/// </summary>
	private Sprite GetThumbnail(CHARACTERS _chr)
	{
		string _manName = GetManIllustName(_chr);

		string _assetBundleURL = "https://cdn.example/DuckOfTheDuck_Global/Android/Thumbnail.assetBundle";

		return Singleton<AssetBundleManager>.Instance.getAssetBundle(_assetBundleURL)
			.LoadAsset<Sprite>(_manName);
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
		// At 0.005 seconds per unit, a distance of 100 units takes 0.5 seconds.
		var _duration = Vector3.Distance(_objPos, animStartPos) * 0.005f; // Speed.

		var _tweenPos = buttonOffset.gameObject.GetComponent<TweenPosition>();
		_tweenPos.enabled = false;
		_tweenPos.from = _objPos;
		_tweenPos.to = animStartPos;
		_tweenPos.duration = _duration;
		_tweenPos.PlayForward();

		// A card already at animStartPos gets a zero duration and is snapped to the end of the
		// tween instead of playing it.
		if (_duration <= 0f)
		{
			_tweenPos.Sample(1f, true);
			_tweenPos.enabled = false;
		}

		yield return new WaitForSeconds(_duration);
		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSHFORADD, "CoverScene", mDatas);
	}
}
