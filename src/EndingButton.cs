/*
 * Drives one ending button on the ending selection screen. For the couple type, Start enables its
 * colliders only if attackMan's couple ending was already seen. A click asks for confirmation in a
 * YES_NO popup. On yes, the story position is set to the ending's line, the watchingEnding flag
 * and cloud data are saved, and EpisodeScene replaces the current scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class EndingButton : MonoBehaviour {

	public ENDING_TYPE type;
	public BoxCollider2D [] buttonCol;
	void Start () {
		if(type.Equals(ENDING_TYPE.COUPLE))
		{
			for(int i = 0;i<buttonCol.Length;i++)
				buttonCol[i].enabled = Singleton<CharacterManager>.Instance.SawCoupleEnding(Singleton<UserInfoManager>.Instance.attackMan);
		}
	}
	
	public void OnEndingView()
	{
		string endingName = string.Empty;
		switch(type)
		{
		case ENDING_TYPE.FRIEND: endingName = Localization.Get("Text_32"); break;
		case ENDING_TYPE.COUPLE: endingName = Localization.Get("Text_33"); break;
		}

		string fullName = string.Empty;
		string firstName = Singleton<CharacterManager>.Instance.GetProfile(Singleton<UserInfoManager>.Instance.attackMan).firstName;
		string lastName = Singleton<CharacterManager>.Instance.GetProfile(Singleton<UserInfoManager>.Instance.attackMan).lastName;
		// TW joins first and last name with no space; other languages put the last name first,
		// separated by a space.
		if(BaseScene.LANGUAGE_TYPE == "TW")
			fullName = string.Format("{0}{1}", firstName, lastName);
		else
			fullName = string.Format("{0} {1}", lastName, firstName);


		string description = string.Format(Localization.Get("Text_34"), fullName, endingName);
		string buttonStr = Localization.Get("Text_35");
		PopupManager.Instance.CallPopup(PopupManager.POPUP_TYPE.YES_NO, description, buttonStr, true, OnEndingEvent);
	}
	
	void OnEndingEvent()
	{
		CHARACTERS attackMan = Singleton<UserInfoManager>.Instance.attackMan;

		string dateLine = string.Empty;
		switch(type)
		{
		case ENDING_TYPE.FRIEND: dateLine = "16#1#0"; break;
		case ENDING_TYPE.COUPLE: dateLine = "16#2#0"; break;
		}

		// For example "16#2#0" splits into "16", "2" and "0", which are passed in order to
		// SetDayPartLine; the whole string is also sent as dayPartLine.
		string[] lines = dateLine.Split('#');

		Singleton<UserInfoManager>.Instance.SetDayPartLine(attackMan, lines[0], lines[1], lines[2]);
		Prefs.Save<bool>("watchingEnding", true);
		Singleton<CloudManager>.Instance.DataSave();

		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("chr", attackMan);
		param.Add("dayPartLine", dateLine);
		param.Add("isReplay", false);
		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, "EpisodeScene", param);
	}
}
