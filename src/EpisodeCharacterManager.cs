/*
 * Stages characters in three slots (left, center and right) during episode playback. mCharacterPos
 * records the character in each slot, or EMPTY. Show, Hide and Move keep it so that a character
 * sits in at most one slot, because CharacterPool supplies a single object per character that is
 * reparented between pivots. ShowCenter shows either the center pivot alone or both side pivots.
 * Appear, Out, Move and Zoom are coroutines that call EventManager.OnDirectEnd once their
 * animation finishes; Show and Hide do not.
 */
using UnityEngine;
using System.Collections;
using System;

public class EpisodeCharacterManager : MonoBehaviour
{
	public enum SHOW_TYPE
	{
		SHOW, APPEAR, HIDE, OUT, FAST_OUT
	}
	
	public enum POS_TYPE
	{
		LEFT=0, CENTER, RIGHT
	}
	
	/// <summary>
	/// The values equal those of POS_TYPE.LEFT and POS_TYPE.RIGHT.
	/// </summary>
	public enum TALK_POS
	{
		LEFT=0, RIGHT=2
	}

	/// <summary>
	/// Indexed by POS_TYPE; the calls below need each pivot to carry an Animation and a
	/// ChildColorCtr component.
	/// </summary>
	public Transform[] pivot = new Transform[3];
	/// <summary>
	/// panels[0]'s depth follows the left slot's highlight and panels[1]'s follows the right
	/// slot's.
	/// </summary>
	public UIPanel[] panels = new UIPanel[2];

	/// <summary>
	/// Holds the character standing in each slot, indexed like pivot; EMPTY means the slot is free.
	/// </summary>
	private CHARACTERS[] mCharacterPos = new CHARACTERS[3];

	/// <summary>
	/// Seconds used both for the Move tween and for the wait before Move signals its end.
	/// </summary>
	private const float moveDirectSpeed = .3f;

	/// <summary>
	/// Until Start runs, the slots hold the enum's zero value rather than EMPTY.
	/// </summary>
	void Start()
	{
		for(int i=0; i<mCharacterPos.Length; i++)
			mCharacterPos[i] = CHARACTERS.EMPTY;
	}

	/// <summary>
	/// Only SHOW uses _chr; the other types act on the slot or its pivot.
	/// </summary>
	public void SetCharacter(CHARACTERS _chr, int _pos, SHOW_TYPE _type = SHOW_TYPE.SHOW)
	{
		switch(_type)
		{
		case SHOW_TYPE.SHOW: Show(_chr, _pos); break;
		case SHOW_TYPE.APPEAR: StartCoroutine(Appear(_pos)); break;
		case SHOW_TYPE.HIDE: Hide(_pos); break;
		case SHOW_TYPE.OUT: StartCoroutine(Out(_pos)); break;
		case SHOW_TYPE.FAST_OUT: StartCoroutine(Out(_pos, true)); break;
		}
	}

	void Show(CHARACTERS _chr, int _pos)
	{
		// A character already in this slot is just highlighted again.
		if(mCharacterPos[_pos].Equals(_chr))
		{
			ChangeWhiteColor(_pos);
			return;
		}

		if(mCharacterPos[_pos].Equals(CHARACTERS.EMPTY))
		{
			// Clears any other slot holding this character, since its single pooled object is
			// about to be reparented here.
			CharacterPosInit(_chr);
			SpawnAndShow(_chr, _pos);

		}
		else
		{
			// A different character occupies the slot, so it is despawned first.
			Hide(_pos);
			CharacterPosInit(_chr);
			SpawnAndShow(_chr, _pos);
		}
	}

	/// <summary>
	/// Parents the pooled object under the slot's pivot, offsets it per character, then records and
	/// highlights the slot. A side slot hides the center pivot and a center slot hides both sides.
	/// For example, spawning HAEJIN at LEFT shows the side pivots and places the object at (-65, 0,
	/// 0).
	/// </summary>
	void SpawnAndShow(CHARACTERS _chr, int _pos)
	{
		GameObject _obj = null;
		switch((POS_TYPE)_pos)
		{
		case POS_TYPE.LEFT: 
			ShowCenter(false);
			_obj = Singleton<CharacterPool>.Instance.SpawnCharacter(_chr, pivot[(int)POS_TYPE.LEFT]);
			if(!Equals(_obj, null))
				_obj.transform.localPosition = GetLeftPos(_chr);
			break;
		case POS_TYPE.CENTER: 
			ShowCenter(true);
			_obj = Singleton<CharacterPool>.Instance.SpawnCharacter(_chr, pivot[(int)POS_TYPE.CENTER]);
			if(!Equals(_obj, null))
				_obj.transform.localPosition = GetCenterPos(_chr);
			break;
		case POS_TYPE.RIGHT: 
			ShowCenter(false);
			_obj = Singleton<CharacterPool>.Instance.SpawnCharacter(_chr, pivot[(int)POS_TYPE.RIGHT]);
			if(!Equals(_obj, null))
				_obj.transform.localPosition = GetRightPos(_chr);
			break;
		}

		mCharacterPos[_pos] = _chr;
		ChangeWhiteColor(_pos);
	}

	/// <summary>
	/// Plays the pivot's appear clip and polls isPlaying at each end of frame, so OnDirectEnd fires
	/// only after the clip stops.
	/// </summary>
	IEnumerator Appear(int _pos)
	{
		Animation _anim = null;
		string _clipName = string.Empty;
		GameObject _obj = null;
		switch((POS_TYPE)_pos)
		{
		case POS_TYPE.LEFT: 
			_anim = pivot[(int)POS_TYPE.LEFT].GetComponent<Animation>();
			_clipName = "Left_Appear";
			_obj = pivot[(int)POS_TYPE.LEFT].gameObject;
			break;
		case POS_TYPE.CENTER:
			_anim = pivot[(int)POS_TYPE.CENTER].GetComponent<Animation>();
			_clipName = "Center_Appear";
			_obj = pivot[(int)POS_TYPE.CENTER].gameObject;
			break;
		case POS_TYPE.RIGHT:
			_anim = pivot[(int)POS_TYPE.RIGHT].GetComponent<Animation>();
			_clipName = "Right_Appear";
			_obj = pivot[(int)POS_TYPE.RIGHT].gameObject;
			break;
		}

		_anim.Play(_clipName);
		while(_anim.isPlaying)
		{
			yield return new WaitForEndOfFrame();
		}

		Singleton<EventManager>.Instance.OnDirectEnd();
	}

	void Hide(int _pos)
	{
		// Despawning only deactivates the pooled object; an empty slot is left as it is.
		if(!mCharacterPos[_pos].Equals(CHARACTERS.EMPTY))
		{
			Singleton<CharacterPool>.Instance.DespawnCharacter(mCharacterPos[_pos]);
			mCharacterPos[_pos] = CHARACTERS.EMPTY;
		}
	}

	IEnumerator Out(int _pos, bool _isFast=false)
	{
		Animation _anim = null;
		string _clipName = string.Empty;
		GameObject _obj = null;
		switch((POS_TYPE)_pos)
		{
		case POS_TYPE.LEFT: 
			_anim = pivot[(int)POS_TYPE.LEFT].GetComponent<Animation>();
			// Side slots have no fast clip, so a fast out there leaves the clip name empty.
			if(_isFast)_clipName = string.Empty;
			else _clipName = "Left_Out";
			_obj = pivot[(int)POS_TYPE.LEFT].gameObject;
			break;
		case POS_TYPE.CENTER:
			_anim = pivot[(int)POS_TYPE.CENTER].GetComponent<Animation>();
			if(_isFast)_clipName = "Center_Fast_Out";
			else _clipName = "Center_Out";
			_obj = pivot[(int)POS_TYPE.CENTER].gameObject;
			break;
		case POS_TYPE.RIGHT:
			_anim = pivot[(int)POS_TYPE.RIGHT].GetComponent<Animation>();
			if(_isFast) _clipName = string.Empty;
			else _clipName = "Right_Out";
			_obj = pivot[(int)POS_TYPE.RIGHT].gameObject;
			break;
		}

		_anim.Play(_clipName);
		while(_anim.isPlaying)
		{
			yield return new WaitForEndOfFrame();
		}
		// The character is despawned after the clip, so it stays visible while it leaves.
		Hide(_pos);
		// Sampling time 0 puts the pivot back where the clip starts; a fast out at the side has no
		// clip to sample.
		if(!Equals(_anim[_clipName], null))
			_anim[_clipName].clip.SampleAnimation(_obj, 0f);
		Singleton<EventManager>.Instance.OnDirectEnd();
	}

	/// <summary>
	/// Shows either the center pivot alone or both side pivots, so center and side characters are
	/// never visible together after this call.
	/// </summary>
	void ShowCenter(bool _isCenter)
	{
		if(_isCenter)
		{
			pivot[(int)POS_TYPE.CENTER].gameObject.SetActive(true);
			pivot[(int)POS_TYPE.LEFT].gameObject.SetActive(false);
			pivot[(int)POS_TYPE.RIGHT].gameObject.SetActive(false);
		}
		else
		{
			pivot[(int)POS_TYPE.CENTER].gameObject.SetActive(false);
			pivot[(int)POS_TYPE.LEFT].gameObject.SetActive(true);
			pivot[(int)POS_TYPE.RIGHT].gameObject.SetActive(true);
		}
	}

	public void FaceChange(int _pos, int _faceNum)
	{
		// An empty slot has no character whose face could change.
		if(mCharacterPos[_pos].Equals(CHARACTERS.EMPTY))
			return;

		Character character = Singleton<CharacterPool>.Instance.GetCharacter(mCharacterPos[_pos]).GetComponent<Character>();
		if(!Equals(character, null))
		{
			character.FaceChange(_faceNum);
		}
	}

	/// <summary>
	/// Slides a character from _oldPos to _newPos. If the character is already at _newPos, the move
	/// ends at once. A negative _oldPos just shows the character at _newPos with no tween.
	/// </summary>
	public IEnumerator Move(CHARACTERS _chr, int _oldPos, int _newPos, bool _isAlpha=false)
	{
		if(mCharacterPos[_newPos].Equals(_chr))
		{
			Singleton<EventManager>.Instance.OnDirectEnd();
			yield break;
		}

		if(_oldPos >= 0)
			SpawnAndShow(_chr, _oldPos);
		else
		{
			Show(_chr, _newPos);
			Singleton<EventManager>.Instance.OnDirectEnd();
			yield break;
		}
		
		// SpawnAndShow above placed the object in the old slot, so the slide starts from where it
		// appears there.
		GameObject _obj = Singleton<CharacterPool>.Instance.GetCharacter(_chr);

		// Drops the old-slot record and despawns whoever held the new slot before claiming it.
		CharacterPosInit(_chr);
		Hide(_newPos);
		mCharacterPos[_newPos] = _chr;
		// Setting Transform.parent keeps the world position, so the object stays put on screen
		// until the tween moves it to its new local position.
		_obj.transform.parent = pivot[_newPos];
		// Turning the new pivot off and on again runs its OnDisable and OnEnable after the
		// reparenting.
		pivot[_newPos].gameObject.SetActive(false);
		pivot[_newPos].gameObject.SetActive(true);

		// Leaving the center shows the side pivots, and entering it hides them; a move from one
		// side to the other keeps both sides shown.
		if(_oldPos.Equals((int)POS_TYPE.CENTER))
			ShowCenter(false);
		if(_newPos.Equals((int)POS_TYPE.CENTER))
			ShowCenter(true);

		if(_isAlpha)
			ChangeGrayColor(_newPos);
		else
			ChangeWhiteColor(_newPos);

		// Tweens to the target slot's per-character offset; for example, FRIEND moving to RIGHT
		// ends at (60, 0, 0) in its new pivot's space.
		if(_newPos.Equals((int)POS_TYPE.LEFT))
			TweenPosition.Begin(_obj, moveDirectSpeed, GetLeftPos(_chr));
		else if(_newPos.Equals((int)POS_TYPE.CENTER))
			TweenPosition.Begin(_obj, moveDirectSpeed, GetCenterPos(_chr));
		else if(_newPos.Equals((int)POS_TYPE.RIGHT))
			TweenPosition.Begin(_obj, moveDirectSpeed, GetRightPos(_chr));

		// The wait matches the tween length, so OnDirectEnd follows the end of the slide.
		yield return new WaitForSeconds(moveDirectSpeed);
		Singleton<EventManager>.Instance.OnDirectEnd();
	}

	/// <summary>
	/// A level of 0 or less tweens the zoom child back to zero position and unit scale over 0.4 s.
	/// A higher level plays the clip named after it, e.g. level 2 plays "Chr_Zoom_2".
	/// </summary>
	public IEnumerator Zoom(CHARACTERS _chr, int _pos, int _level)
	{
		Animation _anim = Singleton<CharacterPool>.Instance.GetCharacter(_chr).GetComponent<Character>().zoomAnim;

		if(_level <= 0)
		{
			TweenPosition.Begin(_anim.transform.GetChild(0).gameObject, .4f, Vector3.zero);
			TweenScale.Begin(_anim.transform.GetChild(0).gameObject, .4f, Vector3.one);
			yield return new WaitForSeconds(.4f);
		}
		else
		{
			string _animName = string.Format("Chr_Zoom_{0}", _level);
			_anim.Play(_animName);
			while(_anim.isPlaying)
			{
				yield return new WaitForEndOfFrame();
			}
		}

		Singleton<EventManager>.Instance.OnDirectEnd();
	}

	/// <summary>
	/// Marks every slot that holds _chr as EMPTY without despawning, because its object is about to
	/// be reused.
	/// </summary>
	void CharacterPosInit(CHARACTERS _chr)
	{
		for(int i=0; i<mCharacterPos.Length; i++)
		{
			if(mCharacterPos[i].Equals(_chr))
				mCharacterPos[i] = CHARACTERS.EMPTY;
		}
	}

	/// <summary>
	/// Only switches pivot visibility between the center and the sides.
	/// </summary>
	void TalkChange(int _pos)
	{
		switch((POS_TYPE)_pos)
		{
		case POS_TYPE.LEFT: 
			ShowCenter(false);
			break;
		case POS_TYPE.CENTER:
			ShowCenter(true);
			break;
		case POS_TYPE.RIGHT:
			ShowCenter(false);
			break;
		}
	}

	/// <summary>
	/// Tweens the left pivot to x - 100 or the right pivot to x + 100 over 0.2 s, then tweens it
	/// back; the center slot is left alone.
	/// </summary>
	IEnumerator ChangeAnim(int _pos)
	{
		Vector3 _oldPos = Vector3.zero;
		Vector3 _movePos = Vector3.zero;
		switch((POS_TYPE)_pos)
		{
		case POS_TYPE.LEFT:
			_oldPos = pivot[(int)POS_TYPE.LEFT].localPosition;
			_movePos = _oldPos;
			_movePos.x = _movePos.x - 100f;
			TweenPosition.Begin(pivot[(int)POS_TYPE.LEFT].gameObject, 0.2f, _movePos);
			yield return new WaitForSeconds(0.2f);
			TweenPosition.Begin(pivot[(int)POS_TYPE.LEFT].gameObject, 0.2f, _oldPos);
			break;
		case POS_TYPE.RIGHT:
			_oldPos = pivot[(int)POS_TYPE.RIGHT].localPosition;
			_movePos = _oldPos;
			_movePos.x = _movePos.x + 100f;
			TweenPosition.Begin(pivot[(int)POS_TYPE.RIGHT].gameObject, 0.2f, _movePos);
			yield return new WaitForSeconds(0.2f);
			TweenPosition.Begin(pivot[(int)POS_TYPE.RIGHT].gameObject, 0.2f, _oldPos);
			break;
		}
	}

	/// <summary>
	/// Highlights a slot. Side slots also set their panel depth: when white, left gets 6 and right
	/// gets 5; when gray, they get 4 and 3. So any white side draws above a gray one, and a white
	/// left side draws above a white right side.
	/// </summary>
	private void ChangeWhiteColor(int _pos)
	{
		switch((POS_TYPE)_pos)
		{
		case POS_TYPE.LEFT:
			pivot[(int)POS_TYPE.LEFT].GetComponent<ChildColorCtr>().Init();
			panels[0].depth = 6;
			pivot[(int)POS_TYPE.LEFT].GetComponent<ChildColorCtr>().color = Color.white;
			break;
		case POS_TYPE.CENTER:
			pivot[(int)POS_TYPE.CENTER].GetComponent<ChildColorCtr>().Init();
			pivot[(int)POS_TYPE.CENTER].GetComponent<ChildColorCtr>().color = Color.white;
			break;
		case POS_TYPE.RIGHT:
			pivot[(int)POS_TYPE.RIGHT].GetComponent<ChildColorCtr>().Init();
			panels[1].depth = 5;
			pivot[(int)POS_TYPE.RIGHT].GetComponent<ChildColorCtr>().color = Color.white;
			break;
		}
	}

	/// <summary>
	/// Dims a slot; the gray depths 4 and 3 stay below both white depths.
	/// </summary>
	public void ChangeGrayColor(int _pos)
	{
		switch((POS_TYPE)_pos)
		{
		case POS_TYPE.LEFT:
			pivot[(int)POS_TYPE.LEFT].GetComponent<ChildColorCtr>().Init();
			panels[0].depth = 4;
			pivot[(int)POS_TYPE.LEFT].GetComponent<ChildColorCtr>().color = Color.gray;
			break;
		case POS_TYPE.CENTER:
			pivot[(int)POS_TYPE.CENTER].GetComponent<ChildColorCtr>().Init();
			pivot[(int)POS_TYPE.CENTER].GetComponent<ChildColorCtr>().color = Color.gray;
			break;
		case POS_TYPE.RIGHT:
			pivot[(int)POS_TYPE.RIGHT].GetComponent<ChildColorCtr>().Init();
			panels[1].depth = 3;
			pivot[(int)POS_TYPE.RIGHT].GetComponent<ChildColorCtr>().color = Color.gray;
			break;
		}
	}

	/// <summary>
	/// Dims every pivot but leaves the panel depths unchanged.
	/// </summary>
	public void AllGrayColor()
	{
		for(int i=0; i<pivot.Length; i++)
		{
			pivot[i].GetComponent<ChildColorCtr>().Init();
			pivot[i].GetComponent<ChildColorCtr>().color = Color.gray;
		}
	}

	/// <summary>
	/// Gives each character an x offset inside the pivot; characters not listed stay at zero. The
	/// three position tables differ only for FRIEND, at 30, 40 and 60 for left, center and right.
	/// </summary>
	private Vector3 GetLeftPos(CHARACTERS _chr)
	{
		Vector3 returnVector = Vector3.zero;
		switch(_chr)
		{
		case CHARACTERS.HEROINE: returnVector = new Vector3(-35f, 0, 0); break;
		case CHARACTERS.WOOBIN: returnVector = Vector3.zero; break;
		case CHARACTERS.HAEJIN: returnVector = new Vector3(-65f, 0, 0); break;
		case CHARACTERS.DOWON: returnVector = new Vector3(-30f, 0, 0); break;
		case CHARACTERS.TAEHEE: returnVector = new Vector3(-50f, 0, 0); break;
		case CHARACTERS.PARANG: returnVector = new Vector3(-50f, 0, 0); break;
		case CHARACTERS.HAYAN: returnVector = new Vector3(-30f, 0, 0); break;
		case CHARACTERS.MOM: returnVector = new Vector3(-80, 0, 0); break;
		case CHARACTERS.FRIEND: returnVector = new Vector3(30f, 0, 0); break;
		}

		return returnVector;
	}

	private Vector3 GetCenterPos(CHARACTERS _chr)
	{
		Vector3 returnVector = Vector3.zero;
		switch(_chr)
		{
		case CHARACTERS.HEROINE: returnVector = new Vector3(-35, 0, 0); break;
		case CHARACTERS.WOOBIN: returnVector = Vector3.zero; break;
		case CHARACTERS.HAEJIN: returnVector = new Vector3(-65, 0, 0); break;
		case CHARACTERS.DOWON: returnVector = new Vector3(-30, 0, 0); break;
		case CHARACTERS.TAEHEE: returnVector = new Vector3(-50, 0, 0); break;
		case CHARACTERS.PARANG: returnVector = new Vector3(-50, 0, 0); break;
		case CHARACTERS.HAYAN: returnVector = new Vector3(-30, 0, 0); break;
		case CHARACTERS.MOM: returnVector = new Vector3(-80, 0, 0); break;
		case CHARACTERS.FRIEND: returnVector = new Vector3(40, 0, 0); break;
		}
		
		return returnVector;
	}

	private Vector3 GetRightPos(CHARACTERS _chr)
	{
		Vector3 returnVector = Vector3.zero;
		switch(_chr)
		{
		case CHARACTERS.HEROINE: returnVector = new Vector3(-35, 0, 0); break;
		case CHARACTERS.WOOBIN: returnVector = Vector3.zero; break;
		case CHARACTERS.HAEJIN: returnVector = new Vector3(-65, 0, 0); break;
		case CHARACTERS.DOWON: returnVector = new Vector3(-30, 0, 0); break;
		case CHARACTERS.TAEHEE: returnVector = new Vector3(-50, 0, 0); break;
		case CHARACTERS.PARANG: returnVector = new Vector3(-50, 0, 0); break;
		case CHARACTERS.HAYAN: returnVector = new Vector3(-30, 0, 0); break;
		case CHARACTERS.MOM: returnVector = new Vector3(-80, 0, 0); break;
		case CHARACTERS.FRIEND: returnVector = new Vector3(60, 0, 0); break;
		}
		
		return returnVector;
	}
}
