using UnityEngine;

/// <summary>
/// The Memory screen pushed from the title: the top bar with Back, and its own music.
/// </summary>
public class MemoryScene : BCScene
{
	void Start()
	{
		BaseScene.Instance.ShowTopBar(false, true);
		BaseScene.Instance.topSocial.SetActive(true);
		BaseScene.Instance.BottomActive(true, false);
		BaseScene.Instance.ChangeTopUI(BaseScene.TOP_UI_STATE.FREE_CHARGE, false);
		Singleton<AudioManager>.Instance.PlayBGM(Strings.MEMORY_BGM);
	}
}
