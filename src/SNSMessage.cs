/*
 * Renders one feed message into a row: the photo sprite and display name come from the character
 * number, then the day, the text with heroine-name substitution, and an optional attached image.
 * After that the row height is recomputed and its bottom line moved. A null message hides the row,
 * so lists can ask for indexes past the end. Tapping routes by type and story fields to the album
 * layer, an illustration preview, or a pushed episode scene.
 */
using System.Collections.Generic;
using UnityEngine;

public class SNSMessage : MonoBehaviour
{
	public SNSData data;

	public UISprite characterPhoto;

	public UILabel characterName;

	public UILabel day;

	public UILabel content;

	public UI2DSprite insertImg;

	public UISprite bottomLine;

	public int defaultHegiht = 210;

	private void OnEnable()
	{
		// Each enable pins the row's local x to 0 and keeps its y and z.
		Vector3 localPosition = base.transform.localPosition;
		localPosition.x = 0f;
		base.transform.localPosition = localPosition;
	}

	private void UpdateLine()
	{
		// worldCorners[0] is the widget's bottom-left corner; the line takes that height but world
		// x 0.
		Vector3 position = GetComponent<UIWidget>().worldCorners[0];
		position.x = 0f;
		bottomLine.transform.position = position;
	}

	public void UpdateData(SNSData _data)
	{
		if (object.Equals(_data, null))
		{
			base.gameObject.SetActive(false);
			return;
		}
		base.gameObject.SetActive(true);
		data = _data;
		characterPhoto.spriteName = GetCharacterPhotoName(data.chrNum);
		if (BaseScene.LANGUAGE_TYPE == "TW")
		{
			characterName.text = Singleton<CharacterManager>.Instance.GetProfile((CHARACTERS)data.chrNum).fullName;
		}
		else
		{
			string firstName = Singleton<CharacterManager>.Instance.GetProfile((CHARACTERS)data.chrNum).firstName;
			string lastName = Singleton<CharacterManager>.Instance.GetProfile((CHARACTERS)data.chrNum).lastName;
			characterName.text = string.Format("{0} {1}", firstName, lastName);
		}
		day.text = data.day;
		// The text goes through HeroineNameChange before display rather than showing the stored
		// content as is.
		content.text = Singleton<CharacterManager>.Instance.HeroineNameChange(data.content);
		// The image must be placed before UpdateBoxSize, because the box height adds the image
		// widget's height.
		InsertImg(data.insertImg);
		UpdateBoxSize();
	}

	private void InsertImg(string _imgName)
	{
		// The string "-1" marks a message without an image. Both branches read data.insertImg, not
		// the _imgName parameter.
		if (string.Equals(data.insertImg, "-1"))
		{
			insertImg.gameObject.SetActive(false);
			return;
		}
		insertImg.gameObject.SetActive(true);
		string url = "https://cdn.example/DuckOfTheDuck_Global/Android/Thumbnail.assetBundle";
		// The first bundle is tried and the second is used as a fallback when it has no sprite of
		// that name.
		Sprite sprite = Singleton<AssetBundleManager>.Instance.getAssetBundle(url).LoadAsset<Sprite>(data.insertImg);
		if (sprite == null)
		{
			url = "https://cdn.example/DuckOfTheDuck_Global/Android/Item.assetBundle";
			sprite = Singleton<AssetBundleManager>.Instance.getAssetBundle(url).LoadAsset<Sprite>(data.insertImg);
		}
		insertImg.sprite2D = sprite;
		// A button on the image gets the same sprite as its normal-state sprite.
		if (insertImg.GetComponent<UIButton>() != null)
		{
			insertImg.GetComponent<UIButton>().normalSprite2D = sprite;
		}
		// MakePixelPerfect sizes the widget to the sprite before UpdateBoxSize reads its height.
		// The image is then snapped to the text's bottom-left corner and moved down by one font
		// size in local space.
		insertImg.MakePixelPerfect();
		Vector3 position = content.worldCorners[0];
		insertImg.transform.position = position;
		position = insertImg.transform.localPosition;
		position.y -= content.fontSize;
		insertImg.transform.localPosition = position;
	}

	private void UpdateBoxSize()
	{
		if (string.Equals(data.insertImg, "-1"))
		{
			// Example: defaultHegiht 210 and content height 100 give 286; with a 150-pixel image
			// the row becomes 436.
			GetComponent<UIWidget>().height = defaultHegiht + content.height - 24;
		}
		else
		{
			GetComponent<UIWidget>().height = defaultHegiht + content.height - 24 + insertImg.height;
		}
		UpdateLine();
	}

	/// <summary>
	/// Maps a character number to a localized name, with a fixed string for HAYAN; any value not
	/// listed returns an empty string.
	/// </summary>
	private string GetCharacterName(int _chrNum)
	{
		CHARACTERS chr = (CHARACTERS)_chrNum;
		string result = string.Empty;
		switch (chr)
		{
		case CHARACTERS.HEROINE:
			result = Localization.Get("Text_113");
			break;
		case CHARACTERS.WOOBIN:
			result = Localization.Get("Text_114");
			break;
		case CHARACTERS.HAEJIN:
			result = Localization.Get("Text_115");
			break;
		case CHARACTERS.DOWON:
			result = Localization.Get("Text_116");
			break;
		case CHARACTERS.TAEHEE:
			result = Localization.Get("Text_117");
			break;
		case CHARACTERS.PARANG:
			result = Localization.Get("Text_118");
			break;
		case CHARACTERS.HAYAN:
			result = "LEO";
			break;
		}
		return result;
	}

	/// <summary>
	/// Any character value not listed returns an empty sprite name.
	/// </summary>
	private string GetCharacterPhotoName(int _chrNum)
	{
		CHARACTERS chr = (CHARACTERS)_chrNum;
		string result = string.Empty;
		switch (chr)
		{
		case CHARACTERS.HEROINE:
			result = "07_sns_c_0";
			break;
		case CHARACTERS.WOOBIN:
			result = "07_sns_c_1";
			break;
		case CHARACTERS.HAEJIN:
			result = "07_sns_c_2";
			break;
		case CHARACTERS.DOWON:
			result = "07_sns_c_3";
			break;
		case CHARACTERS.TAEHEE:
			result = "07_sns_c_4";
			break;
		case CHARACTERS.PARANG:
			result = "07_sns_c_5";
			break;
		case CHARACTERS.HAYAN:
			result = "07_sns_c_6";
			break;
		}
		return result;
	}

	public void OnStory()
	{
		// Type 1 opens the album. Otherwise an empty storyName opens the preview for the cut found
		// by fileName, and a named story pushes the episode scene.
		if (data.type.Equals(1))
		{
			WaitScene.Instance.albumLayer.Set(data);
			WaitScene.Instance.AddLayer(WaitScene.Instance.albumLayer);
			return;
		}
		if (string.IsNullOrEmpty(data.storyName))
		{
			CutInfo illustOrMinicutInfo = Singleton<UserInfoManager>.Instance.GetIllustOrMinicutInfo(data.fileName);
			WaitScene.Instance.previewLayer.Set(illustOrMinicutInfo.idx);
			WaitScene.Instance.AddLayer(WaitScene.Instance.previewLayer);
			return;
		}
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary.Add("chr", (CHARACTERS)data.chrNum);
		dictionary.Add("fileName", data.fileName);
		// The title and the three WaitScene flags are set before the push, so the episode scene
		// starts with them in place.
		BaseScene.Instance.TitleChange(data.storyName);
		WaitScene.Instance.isBackKeyLock = true;
		WaitScene.Instance.isSubStory = true;
		WaitScene.Instance.isLeoSide = true;
		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSHFORADD, "EpisodeScene", dictionary);
	}
}
