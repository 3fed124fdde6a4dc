using UnityEngine;

/// <summary>
/// First-run notice of the permissions the game uses; once agreed to, the game goes on to the intro
/// and does not show it again.
/// </summary>
public class PermissionScene : BCScene
{
	public UILabel permissionLabel;

	void Start()
	{
		permissionLabel.text = Localization.Get("Text_Permission");
	}

	public void OnAgree()
	{
		PlayerPrefs.SetInt("Permission", 1);
		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, "IntroScene");
		Singleton<AudioManager>.Instance.PlaySFX("button");
	}
}
