/*
 * Shows one mission's type, name, progress and reward, and lets its reward be claimed. Init runs
 * on every enable and reads the mission data and count from MissionManager. UpdateBtn shows the
 * single button in btns whose index matches BTN_TYPE. OnReward marks the reward taken, refreshes
 * the buttons, shows an alert and saves.
 */
using UnityEngine;

public class Mission : MonoBehaviour {

	public int missionNum = 0;
	public MissionManager.MISSION_TYPE missionType;
	private MissionManager.MissionData mMissionData;

	[Header ("UI")]
	public UILabel typeName;
	public UILabel missionName;
	public UILabel count;
	public UISlider countSlider;
	public UILabel[] reward;

	[Header ("버튼")]
	public GameObject[] btns;

	/// <summary>
	/// Each value's number is the index in btns of the button shown for that state.
	/// </summary>
	enum BTN_TYPE {LOCK, REWARD, REWARD_COMPLETE};

	void OnEnable()
	{
		Init ();
	}
	
	void Init()
	{
		mMissionData = Singleton<MissionManager>.Instance.GetMissionData (missionNum);
		missionType = (MissionManager.MISSION_TYPE)mMissionData.missionType;

		typeName.text = GetTypeName (missionType);
		missionName.text = mMissionData.name;

		for (int i = 0; i < reward.Length; i++)
		{
			// Every reward label shows the same star amount.
			reward[i].text = mMissionData.giftStar;
		}

		int missionCount = Singleton<MissionManager>.Instance.GetMissionCount (missionNum);
		int missionCompleteCount = int.Parse (mMissionData.completeCount);

		// Caps the shown progress at the goal, so 7 of 5 displays 5/5 with a full bar.
		missionCount = Mathf.Clamp (missionCount, 0, missionCompleteCount);

		// Strings.sBuilder gives a fresh builder on each read, so only this count is shown.
		count.text = Strings.sBuilder.AppendFormat ("{0}/{1}", missionCount, missionCompleteCount).ToString();
		countSlider.value = (float)missionCount / (float)missionCompleteCount;

		UpdateBtn ();
	}

	string GetTypeName(MissionManager.MISSION_TYPE _type)
	{
		string retVal = string.Empty;

		switch(_type)
		{
		case MissionManager.MISSION_TYPE.NORMAL:
			retVal = Localization.Get("Text_103");
			break;
		case MissionManager.MISSION_TYPE.DAY:
			retVal = Localization.Get("Text_104");
			break;
		}

		return retVal;
	}
	
	void UpdateBtn()
	{
		int missionCount = Singleton<MissionManager>.Instance.GetMissionCount (missionNum);
		int missionCompleteCount = int.Parse (mMissionData.completeCount);

		// Claimed beats reached, and reached beats locked, so a claimed mission shows
		// REWARD_COMPLETE whatever its count.
		BTN_TYPE btnType = BTN_TYPE.LOCK;
		if (missionCount >= missionCompleteCount) 
		{
			btnType = BTN_TYPE.REWARD;
		}
		
		if (Singleton<MissionManager>.Instance.GetMissionRewardComplete(missionNum))
		{
			btnType = BTN_TYPE.REWARD_COMPLETE;
		}
		
		for (int i = 0; i < btns.Length; i++)
		{
			if(i.Equals((int)btnType))
			{
				btns[i].SetActive(true);
			}
			else
			{
				btns[i].SetActive(false);	
			}
		}
	}

	public void OnReward()
	{
		int star = int.Parse (mMissionData.giftStar);
		Singleton<UserInfoManager>.Instance.userStar = star;
		
		Singleton<MissionManager>.Instance.MissionRewardComplete (missionNum);
		UpdateBtn ();
		
		PopupManager.Instance.CallAlert (string.Empty, string.Format(Localization.Get("Text_105"), star), true, true, 1.5f, false);
		Singleton<CloudManager>.Instance.DataSave ();
	}
}
