/*
 * Mission list layer. Opening it clears the saved mission-complete flag and raises OnMissionAlarm,
 * so alarm icons update. The free mission entry is hidden when ads are not in use.
 */
using UnityEngine;

public class MissionLayer : BCLayer {

	public GameObject freeMission;

	private void Start()
	{
		if(!Day7ADLib.Instance.isUseDay7Ad())
		{
			freeMission.SetActive(false);
		}
	}

	public override void StartLayer()
	{
		base.StartLayer();
		this.gameObject.SetActive(true);

		Prefs.Save<bool> ("missionCompleteKey", false);

		if( Singleton<EventManager>.Instance.OnMissionAlarm != null)
			Singleton<EventManager>.Instance.OnMissionAlarm ();
    }
	
	public override void EndLayer()
	{
		base.EndLayer();
		this.gameObject.SetActive(false);
    }
	
	public void OnClose()
	{
		EndLayer ();
		Singleton<AudioManager>.Instance.PlaySFX ("button");
	}
}
