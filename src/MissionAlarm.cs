/*
 * Shows the alarm sprite while the saved mission-complete flag is set, checking on enable and on
 * each OnMissionAlarm event.
 */
using UnityEngine;

public class MissionAlarm : MonoBehaviour {
	public UISprite alarm;

	void OnEnable()
	{
		Singleton<EventManager>.Instance.OnMissionAlarm += ShowAlarm;

		ShowAlarm ();
	}

	void OnDisable()
	{
		Singleton<EventManager>.Instance.OnMissionAlarm -= ShowAlarm;
	}
	
	void ShowAlarm()
	{
		alarm.gameObject.SetActive (Prefs.Load<bool>("missionCompleteKey"));
	}
}
