using UnityEngine;

/// <summary>
/// The Pandora screen pushed from the title and the room: the top bar with Back, and its own music.
/// </summary>
public class PandoraScene : BCScene
{
	void Start()
	{
		BaseScene.Instance.ShowTopBar(false, true);
		BaseScene.Instance.topSocial.SetActive(true);
		BaseScene.Instance.BottomActive(true, false);
		BaseScene.Instance.ChangeTopUI(BaseScene.TOP_UI_STATE.FREE_CHARGE, false);
		Singleton<AudioManager>.Instance.PlayBGM(Strings.PANDORA_BGM);
	}
}
