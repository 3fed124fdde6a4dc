/*
 * Shows a tip for one character. Init clears the label and hides the object, and OnDirectStart
 * fills the label with the localized text chosen for the given character. AnimWait can also set a
 * text once the object's Animation has stopped, followed by a 0.2-second pause.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BundleTip : MonoBehaviour
{
	public UILabel tipMent;
	public TypewriterEffect typingEffect;

	public BundleTip()
	{
	}


	public void Init()
	{
		tipMent.text = string.Empty;
		gameObject.SetActive(false);
	}


	public void OnDirectStart(CHARACTERS _chr)
	{
		tipMent.text = GetCharacterTip(_chr);
	}


	private IEnumerator AnimWait(string _ment)
	{
		var _anim = gameObject.GetComponent<Animation>();
		while(_anim.isPlaying)
		{
			yield return new WaitForEndOfFrame();
		}

		yield return new WaitForSeconds(0.2f);
		tipMent.text = _ment;
	}


	/// <summary>
	/// Each of the six listed characters maps to its own localized string. Any other value returns
	/// an empty string, which blanks the label.
	/// </summary>
	private string GetCharacterTip(CHARACTERS _chr)
	{
		var _name = string.Empty;

		switch(_chr)
		{
		case CHARACTERS.WOOBIN:
			_name = Localization.Get("Text_Bundle_18");
			break;
		case CHARACTERS.HAEJIN:
			_name = Localization.Get("Text_Bundle_19");
			break;
		case CHARACTERS.DOWON:
			_name = Localization.Get("Text_Bundle_20");
			break;
		case CHARACTERS.TAEHEE:
			_name = Localization.Get("Text_Bundle_21");
			break;
		case CHARACTERS.PARANG:
			_name = Localization.Get("Text_Bundle_22");
			break;
		case CHARACTERS.HAYAN:
			_name = Localization.Get("Text_Bundle_23");
			break;
		}

		return _name;
	}
}
