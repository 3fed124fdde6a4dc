/*
 * Secret-story card for one of a character's items. Set and CardUpdate show openLock[0] when the
 * item is owned and openLock[1] otherwise. OnStoryView slides the card to animStartPos, then
 * pushes EpisodeScene with the data built in Set. OnEnable resets the slide, so a card that moved
 * during an earlier opening starts again from its rest position.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SecretCard : CardItem {
	//--------------------- Public Variable ---------------------//
	public Vector3 animStartPos;
	public UIButtonOffset buttonOffset;
	public GameObject tibObj;

	private int mItemNum;
	private string mStoryName;

	private void OnEnable () {
		Singleton<EventManager>.Instance.OnShopBtnUpdate += CardUpdate;
		if (buttonOffset.GetComponent<TweenPosition>() != null) {
			buttonOffset.GetComponent<TweenPosition>().ResetToBeginning();
			buttonOffset.transform.localPosition = Vector3.zero;
		}
	}

	private void OnDisable() {
		Singleton<EventManager>.Instance.OnShopBtnUpdate -= CardUpdate;
	}

	public void Set (CHARACTERS _chr, int _itemNum, int _index) {
		mItemNum = _itemNum;
		bool _bIsActive = Singleton<UserInfoManager>.Instance.IsPossessItem(mItemNum);

		openLock[0].SetActive(_bIsActive);
		openLock[1].SetActive(!_bIsActive);
		photo.spriteName = GetManPhotoName(_chr);
		Dictionary<string, object> _datas = new Dictionary<string, object>();
		_datas.Add("chr", _chr);
		// The index is zero-based: a character whose enum value is 3 with index 0 gives
		// "SubStory_3_1" and the title "Secret 1".
		_datas.Add("fileName", string.Format("SubStory_{0}_{1}", (int)_chr, _index + 1));
		mStoryName = string.Format("Secret {0}", _index + 1);
		mDatas = _datas;
	}

	private void CardUpdate () {
		bool _bIsActive = Singleton<UserInfoManager>.Instance.IsPossessItem(mItemNum);

		openLock[0].SetActive(_bIsActive);
		openLock[1].SetActive(!_bIsActive);
	}

	public void OnStoryView () {
		StartCoroutine(CardStoryOpen());
	}

	// 스토리 보기
	private IEnumerator CardStoryOpen () {
    	WaitScene.Instance.isBackKeyLock = true;
		WaitScene.Instance.isSubStory = true;

		BaseScene.Instance.SetActiveBackWall(true);
		tibObj.SetActive(false);

		Vector3 _objPos = buttonOffset.transform.localPosition;
		// buttonOffset is disabled so it does not move the button while the tween runs.
		buttonOffset.enabled = false;
		// Duration scales with distance: 200 units away gives 1 second. At zero distance the tween
		// is snapped to its end at once.
		float _duration = Vector3.Distance(_objPos, animStartPos) * 0.005f;
		TweenPosition _tweenPos = buttonOffset.GetComponent<TweenPosition>();
		_tweenPos.from = _objPos;
		_tweenPos.to = animStartPos;
		_tweenPos.duration = _duration;
		_tweenPos.PlayForward();
		if (_duration <= 0.0f) {
			_tweenPos.Sample(1.0f, true);
			_tweenPos.enabled = false;
		}
		yield return new WaitForSeconds(_duration);
		BaseScene.Instance.TitleChange(mStoryName);
		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSHFORADD, "EpisodeScene", mDatas);
	}
}
