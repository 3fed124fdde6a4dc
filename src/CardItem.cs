/*
 * Maps each of five CHARACTERS values to the sprite name of its card photo and of its special
 * illustration, for subclasses of this Unity component to use. It also holds the lock objects,
 * photo sprite and string-keyed data table those subclasses work with.
 */
using System.Collections.Generic;
using UnityEngine;

public class CardItem : MonoBehaviour
{
	public GameObject[] openLock;

	public UISprite photo;

	protected Dictionary<string, object> mDatas = new Dictionary<string, object>();

	/// <summary>
	/// Each character has a fixed name ending in 1 to 5, such as DOWON giving "card_c_3". Any other
	/// value matches no case and returns string.Empty.
	/// </summary>
	protected string GetManPhotoName(CHARACTERS _chr)
	{
		string result = string.Empty;
		switch (_chr)
		{
		case CHARACTERS.WOOBIN:
			result = "card_c_1";
			break;
		case CHARACTERS.HAEJIN:
			result = "card_c_2";
			break;
		case CHARACTERS.DOWON:
			result = "card_c_3";
			break;
		case CHARACTERS.TAEHEE:
			result = "card_c_4";
			break;
		case CHARACTERS.PARANG:
			result = "card_c_5";
			break;
		}
		return result;
	}

	/// <summary>
	/// Same character-to-number order as GetManPhotoName, with "card_special_img_" as the prefix.
	/// </summary>
	protected string GetManIllustName(CHARACTERS _chr)
	{
		string result = string.Empty;
		switch (_chr)
		{
		case CHARACTERS.WOOBIN:
			result = "card_special_img_1";
			break;
		case CHARACTERS.HAEJIN:
			result = "card_special_img_2";
			break;
		case CHARACTERS.DOWON:
			result = "card_special_img_3";
			break;
		case CHARACTERS.TAEHEE:
			result = "card_special_img_4";
			break;
		case CHARACTERS.PARANG:
			result = "card_special_img_5";
			break;
		}
		return result;
	}
}
