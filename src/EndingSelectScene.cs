/*
 * Sets up the ending selection scene. It picks the TW or EN title by language, configures
 * BaseScene's top and bottom bars, fills the acrylic displays for attackMan and starts the
 * background music.
 */
using UnityEngine;
using System.Collections.Generic;

public class EndingSelectScene : BCScene {
	
	private ENDING_TYPE mSelectEndingType;

	public GameObject TitleEN;
	public GameObject TitleTW;

	public AcrylicInfo[] friendAcrylics = new AcrylicInfo[2];
	public AcrylicInfo[] coupleAcrylics = new AcrylicInfo[2];

	void Start()
	{
		if(BaseScene.LANGUAGE_TYPE == "TW")
		{
			TitleEN.SetActive(false);
			TitleTW.SetActive(true);
		}
		else
		{
			TitleEN.SetActive(true);
			TitleTW.SetActive(false);
		}
		BaseScene.Instance.ShowTopBar(false, true);
		BaseScene.Instance.topSocial.SetActive(true);
		BaseScene.Instance.BottomActive(true, false);
		BaseScene.Instance.ChangeTopUI(BaseScene.TOP_UI_STATE.FREE_CHARGE, false);

		Set(Singleton<UserInfoManager>.Instance.attackMan);
		Singleton<AudioManager>.Instance.PlayBGM("bgm_ch");
	}

	public override void StartWithData(Dictionary<string, object> datas)
	{
		base.StartWithData(datas);
	}

	/// <summary>
	/// The friend pair shows the heroine and the ending character, both with argument 0. In the
	/// couple pair the heroine gets the character's enum value and the character gets 2.
	/// </summary>
	void Set(CHARACTERS _endingMan)
	{
		friendAcrylics[0].OnChangeAcrylic(CHARACTERS.HEROINE, 0);
		friendAcrylics[1].OnChangeAcrylic(_endingMan, 0);

		coupleAcrylics[0].OnChangeAcrylic(CHARACTERS.HEROINE, (int)_endingMan);
		coupleAcrylics[1].OnChangeAcrylic(_endingMan, 2);
	}
}
