/*
 * Cross-fades between two sprite slots. The hidden slot is loaded with the next character's image
 * from _filePath, sized and scaled. Then both slots tween alpha over 0.5 seconds in opposite
 * directions, and the two indices swap, so the next call fades out what this call faded in.
 */
using UnityEngine;

public class CharacterFadeChange : MonoBehaviour
{
	public UI2DSprite[] characters;
	public float alpha = 1.0f;

	/// <summary>
	/// activeIndex is the visible slot and deactiveIndex the slot to load next. They start at 0 and
	/// 1 and swap on every call, so characters needs at least two entries.
	/// </summary>
	private int activeIndex = 0;
	private int deactiveIndex = 1;

	public void OnFadeChange(
			CHARACTERS 	_nextChr,
			string 		_filePath,
			float		_size)
	{
		var _nextChrStr = GetCharacterFileName(_nextChr);
		characters[deactiveIndex].sprite2D = Resources.Load<Sprite>(_filePath + "/" + _nextChrStr);
		characters[deactiveIndex].MakePixelPerfect();
		characters[deactiveIndex].transform.localScale = Vector3.one * _size;

		var _prevTween = TweenAlpha.Begin(characters[activeIndex].gameObject, 0.5f, 0.0f);
		_prevTween.from = alpha;

		var _nextTween = TweenAlpha.Begin(characters[deactiveIndex].gameObject, 0.5f, alpha);
		_nextTween.from = 0.0f;

		var _from = activeIndex;
		activeIndex = deactiveIndex;
		deactiveIndex = _from;
	}


	private string GetCharacterFileName(CHARACTERS _chr)
	{
		var _name = string.Empty;

		switch(_chr)
		{
		case CHARACTERS.WOOBIN:
			_name = "b1";
			break;
		case CHARACTERS.HAEJIN:
			_name = "b2";
			break;
		case CHARACTERS.DOWON:
			_name = "b3";
			break;
		case CHARACTERS.TAEHEE:
			_name = "b4";
			break;
		case CHARACTERS.PARANG:
			_name = "b5";
			break;
		case CHARACTERS.HAYAN:
			_name = "n1";
			break;
		}

		return _name;
	}
}
