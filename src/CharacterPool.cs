/*
 * Caches one GameObject per character, created on first request through CharacterManager and
 * reused afterwards. Spawning reparents and resets the cached object, while despawning only
 * deactivates it. Entries whose object has been destroyed are dropped, so the next spawn creates a
 * fresh one.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterPool : Singleton<CharacterPool> {

	private Dictionary<CHARACTERS, GameObject> mCharacterList = new Dictionary<CHARACTERS, GameObject>();

	public GameObject SpawnCharacter(CHARACTERS _chr, Transform _parent, bool _isFaceAnim = true)
	{
		GameObject _returnObj = GetCharacterWithCreate(_chr);
		_returnObj.transform.parent = _parent;
		NGUITools.SetChildLayer(_returnObj.transform, _parent.gameObject.layer);
		// Turning the object off and on again makes its OnDisable and OnEnable run even when it
		// was already active.
		_returnObj.SetActive(false);
		_returnObj.SetActive(true);
		_returnObj.layer = _parent.gameObject.layer;
		_returnObj.transform.localPosition = Vector3.zero;
		_returnObj.transform.localScale = Vector3.one;

		Character _Character = _returnObj.GetComponent<Character>();
		if(!Equals(_Character, null))
		{
			// Resets the zoom child, which undoes any earlier zoom tween on the reused object.
			_Character.zoomAnim.transform.GetChild(0).localPosition = Vector3.zero;
			_Character.zoomAnim.transform.GetChild(0).localScale = Vector3.one;
			_Character.FaceAnimOnOff(_isFaceAnim);
		}

		return _returnObj;
	}

	public void DespawnCharacter(CHARACTERS _chr)
	{
		if(!HasCharacter(_chr))
			return;

		GetCharacterWithCreate(_chr).SetActive(false);
	}

	private bool HasCharacter(CHARACTERS _chr)
	{
		if(mCharacterList.ContainsKey(_chr))
		{
			// Unity's == reports a destroyed object as null, so a destroyed entry is removed here.
			if(mCharacterList[_chr] == null)
				mCharacterList.Remove(_chr);
		}

		return mCharacterList.ContainsKey(_chr);
	}

	/// <summary>
	/// Returns null when the character has not been pooled.
	/// </summary>
	public GameObject GetCharacter(CHARACTERS _chr)
	{
		GameObject returnObj = null;
		if(HasCharacter(_chr))
			returnObj = mCharacterList[_chr];

		return returnObj;
	}

	private GameObject GetCharacterWithCreate(CHARACTERS _chr)
	{
		GameObject returnObj = null;

		if(HasCharacter(_chr))
		{
			returnObj = mCharacterList[_chr];
			returnObj.SetActive(true);
		}
		else
		{
			returnObj = Singleton<CharacterManager>.Instance.CreateCharacter(_chr);
			mCharacterList.Add(_chr, returnObj);
		}

		return returnObj;
	}
}
