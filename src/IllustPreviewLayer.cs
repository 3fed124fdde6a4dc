/*
 * Works as a layer whose object StartLayer shows and EndLayer hides, each after the base call; Set
 * fills illustImg by index before or while shown, and OnClose ends it with a button sound.
 */
using UnityEngine;

/// <summary>
/// Shows an illustration, or a mini-cut when the illustration bundle has none of that name.
/// </summary>
public class IllustPreviewLayer : BCLayer
{
	public UI2DSprite illustImg;

	public override void StartLayer()
	{
		base.StartLayer();

		gameObject.SetActive(true);
	}

	public override void EndLayer()
	{
		base.EndLayer();

		gameObject.SetActive(false);
	}

	public void Set(int _idx)
	{
		string cutName = Singleton<UserInfoManager>.Instance.GetIllustOrMinicutInfo(_idx).cutName;
		string url = "https://cdn.example/DuckOfTheDuck_Global/Android/Illust.assetBundle";
		Sprite sprite = Singleton<AssetBundleManager>.Instance.getAssetBundle(url).LoadAsset<Sprite>(cutName);
		// The same cut name is then tried in the second bundle; if that also lacks it, illustImg
		// gets a null sprite.
		if (sprite == null)
		{
			url = "https://cdn.example/DuckOfTheDuck_Global/Android/Minicut.assetBundle";
			sprite = Singleton<AssetBundleManager>.Instance.getAssetBundle(url).LoadAsset<Sprite>(cutName);
		}
		illustImg.sprite2D = sprite;
		illustImg.MakePixelPerfect();
	}

	public void OnClose()
	{
		EndLayer();
		Singleton<AudioManager>.Instance.PlaySFX("button");
	}
}
