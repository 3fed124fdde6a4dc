/*
 * Tracks mission progress. Fixed mission definitions come from language-specific XML, and
 * per-mission counters and reward flags are persisted as a list under the missionKey pref.
 * DayMissionInit zeroes daily missions once the server date reaches the next-day mark saved in
 * missionTimeKey, then saves a new mark. AddMissionCount raises a completion alert only when a
 * counter crosses its target, then saves locally and to the cloud. Each alert sets
 * missionCompleteKey and raises OnMissionAlarm.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MissionManager : Singleton<MissionManager> {

    #region public class
    /// <summary>
    /// Serializable because the list is saved through Prefs; count is kept as a string behind an
    /// int property.
    /// </summary>
    [Serializable]
    public class MissionCount
    {
        public int missionNum = 0;

        private string mCount;
        public int count
        {
            set
            {
                int val = 0;
                int.TryParse(mCount, out val);
                val = value;
                mCount = val.ToString();
            }
            get
            {
                int val = 0;
                int.TryParse(mCount, out val);
                // An empty or unparsable stored value reads as 0.
                return !string.IsNullOrEmpty(mCount) ? val : 0;
            }
        }

        public bool isRewardComplete = false;
    }

    /// <summary>
    /// Read from XML; completeCount is parsed with int.Parse when counted, so it must hold an
    /// integer.
    /// </summary>
    public class MissionData
    {
        public int missionNum = 0;          // 미션 번호
        public int missionType = 0;         // 미션 타입
        public string detail;               // 미션 설명
        public string completeCount;        // 미션 완료 카운트

        public string name;                 // 미션 제목
        public string giftStar;             // 미션 보상
    }

    public enum MISSION_TYPE
    {
        NORMAL,
        DAY,
    }

    #endregion
    #region private member
    private List<MissionData> mMissionDataList;      // 미션 리스트
    private List<MissionCount> mMissionCountList;    // 미션 카운트 리스트

    private bool mIsInit;
    #endregion

    #region MonoBehaviour
    private void OnEnable()
    {
        // Definitions and counters load only once per instance.
        if (mIsInit) { return; }

        LoadData();
        mIsInit = true;
    }
    #endregion
    #region private func

    private void LoadData()
    {
        string path = string.Format("Xml/{0}/Mission/Mission", BaseScene.LANGUAGE_TYPE);
        mMissionDataList = XmlParser.Read<MissionData>(path);
        mMissionCountList = Prefs.Load<List<MissionCount>>("missionKey");
        // No save yet means no counters, and every mission starts at 0.
        if (Equals(mMissionCountList, null))
        {
            mMissionCountList = new List<MissionCount>();
        }
    }

    //세이브 다시 불러오기
    public void Init()
    {
        // Replaces in-memory counters with the saved ones, then applies the daily reset.
        mMissionCountList = Prefs.Load<List<MissionCount>>("missionKey");
        if (Equals(mMissionCountList, null))
        {
            mMissionCountList = new List<MissionCount>();
        }
        DayMissionInit();
    }

    /// <summary>
    /// 일일 미션을 초기화
    /// </summary>
	public void DayMissionInit()
    {
        // Holds the midnight after the last reset day; empty on first run, which forces a reset.
        string dayMission = Prefs.Load<string>("missionTimeKey");

        if (!string.IsNullOrEmpty(dayMission))
        {
            DateTime serverDate = DateTime.Parse(Singleton<NetworkManager>.Instance.serverTime);
            DateTime missionDate = DateTime.Parse(dayMission);

            // Round-tripping through a yyyy-MM-dd string drops the time of day, so the difference
            // below counts whole days.
            serverDate = DateTime.Parse(serverDate.ToString("yyyy-MM-dd"));
            missionDate = DateTime.Parse(missionDate.ToString("yyyy-MM-dd"));

            // After a reset on day D the mark is D+1, so on D the difference is 1 and nothing
            // changes; on D+1 or later it is 0 or less and daily counters reset.
            if ((missionDate - serverDate).TotalDays > 0)
            {
                return;
            }
        }

        // Only counters already in the list are touched, and missions of NORMAL type keep their
        // progress.
        for (int i = 0; i < mMissionCountList.Count; i++)
        {
            MISSION_TYPE type = GetMissionType(mMissionCountList[i].missionNum);
            if (MISSION_TYPE.DAY.Equals(type))
            {
                mMissionCountList[i].count = 0;
                mMissionCountList[i].isRewardComplete = false;
            }
        }

        Prefs.Save<List<MissionCount>>("missionKey", mMissionCountList);
        MissionTimeSave();
    }

    /// <summary>
    /// 새로고침 했을때 미션 시간 저장
    /// </summary>
	private void MissionTimeSave()
    {
        DateTime serverDate = DateTime.Parse(Singleton<NetworkManager>.Instance.serverTime);
        serverDate = DateTime.Parse(serverDate.ToString("yyyy-MM-dd"));
        // Stores the next midnight as the mark that triggers the following reset.
        serverDate = serverDate.AddDays(1);

        Prefs.Save<string>("missionTimeKey", serverDate.ToString("yyyy-MM-dd HH:mm:ss"));
    }
    #endregion
    #region public func

    public int GetMissionCount(int _missionNum)
    {
        for (int i = 0; i < mMissionCountList.Count; i++)
        {
            if (_missionNum.Equals(mMissionCountList[i].missionNum))
            {
                return mMissionCountList[i].count;
            }
        }

        // A mission never counted reads as 0.
        return 0;
    }

    /// <summary>
    /// 미션 내용을 서버에서 불러오지 않아도 되서, 미션 보상을 받음 체크
    /// </summary>
	public void MissionRewardComplete(int _missionNum)
    {
        // Marks every entry with that number. If none exists, nothing is marked, but the list is
        // still saved.
        for (int i = 0; i < mMissionCountList.Count; i++)
        {
            if (_missionNum.Equals(mMissionCountList[i].missionNum))
            {
                mMissionCountList[i].isRewardComplete = true;
            }
        }

        Prefs.Save<List<MissionCount>>("missionKey", mMissionCountList);
    }

    /// <summary>
    /// 미션 보상을 이때까지 받았는지
    /// </summary>
    /// <param name="_missionNum">Mission number.</param>
	public bool GetMissionRewardComplete(int _missionNum)
    {
        for (int i = 0; i < mMissionCountList.Count; i++)
        {
            if (_missionNum.Equals(mMissionCountList[i].missionNum))
            {
                return mMissionCountList[i].isRewardComplete;
            }
        }

        return false;
    }

    /// <summary>
    /// 미션 체크
    /// </summary>
    /// <param name="_missionNum">Mission number.</param>
    /// <param name="_addCount">Add count.</param>
    public void AddMissionCount(int _missionNum, int _addCount = 1 )
    {
        bool isAdd = false;

        for (int i = 0; i < mMissionCountList.Count; i++)
        {
            if (_missionNum.Equals(mMissionCountList[i].missionNum))
            {
                // The mission number must exist in the loaded definitions, because data is used
                // without a null check.
                MissionData data = GetMissionData(mMissionCountList[i].missionNum);
                
                int completeMission = int.Parse(data.completeCount);
                // With a target of 3, going from 2 to 3 alerts, but going from 3 to 4 does not, so
                // each completion alerts once.
                bool wasIncomplete = mMissionCountList[i].count < completeMission;

                mMissionCountList[i].count += _addCount;

                if(wasIncomplete && mMissionCountList[i].count >= completeMission)
                {
                    MissionCompleteAlert(data.name, data.missionNum);
                }

                isAdd = true;
                // Only the first matching entry is updated.
                break;
            }
        }

        if (!isAdd)
        {
            MissionCount missionCount = new MissionCount();
            missionCount.missionNum = _missionNum;
            missionCount.count = _addCount;

            mMissionCountList.Add(missionCount);

            MissionData data = GetMissionData(_missionNum);

            int completeMission = int.Parse(data.completeCount);
            

            // A first count that meets the target alone alerts at once.
            if(missionCount.count >= completeMission)
            {
                MissionCompleteAlert(data.name, data.missionNum);
            }
        }

        Prefs.Save<List<MissionCount>>("missionKey", mMissionCountList);
        Singleton<CloudManager>.Instance.DataSave();
    }

    /// <summary>
    /// 해당 넘버의 미션 타입 리턴.
    /// </summary>
    /// <param name="_missionNum">MissionNumber.</param>
	public MISSION_TYPE GetMissionType(int _missionNum)
    {
        for (int i = 0; i < mMissionDataList.Count; i++)
        {
            if (mMissionDataList[i].missionNum.Equals(_missionNum))
            {
                return (MISSION_TYPE)mMissionDataList[i].missionType;
            }
        }

        // Unknown numbers count as NORMAL, so DayMissionInit never resets them.
        return MISSION_TYPE.NORMAL;
    }

    /// <summary>
    /// 해당 넘버의 미션 정보 리턴
    /// </summary>
    /// <param name="_missionNum">mission number</param>
    public MissionData GetMissionData(int _missionNum)
    {
        for (int i = 0; i < mMissionDataList.Count; i++)
        {
            if (mMissionDataList[i].missionNum.Equals(_missionNum))
            {
                return mMissionDataList[i];
            }
        }

        // Returns null for unknown numbers.
        return null;
    }

    /// <summary>
    /// 미션 완료시 효과
    /// </summary>
    /// <param name="_missionName">Mission name.</param>
	public void MissionCompleteAlert(string _missionName, int _missionNum)
    {
        string detail = string.Format(Localization.Get("Text_24"), _missionName);
        // Missions 1, 4 and 5 wait for any showing alert to close; the rest alert immediately.
        if (_missionNum.Equals(1) || _missionNum.Equals(4) || _missionNum.Equals(5))
        {
            //각 씬마다 가입 로그인... (이중 체크)
            StartCoroutine(WaitCompleteAlert(detail));
        }
        else
        {
            PopupManager.Instance.CallAlert(string.Empty, detail, true);
        }
        
        // Set on every completion; it is not cleared here.
        Prefs.Save<bool>("missionCompleteKey", true);

        
        //미션 별하나 켜적
        if (Singleton<EventManager>.Instance.OnMissionAlarm != null)
        {
            Singleton<EventManager>.Instance.OnMissionAlarm();
        }
    }
    private IEnumerator WaitCompleteAlert(string _detail)
    {
        // If the current scene has no BCScene component, _scene is null and the alert shows
        // without waiting.
        BCScene _scene = BCSceneManager.Instance.CurrentScene().scene.GetComponent<BCScene>();

        // Polls at each frame end until the alert layer is inactive, so this alert does not
        // replace one still open.
        while (_scene != null && _scene.IsActiveLayer(PopupManager.Instance.alertLayer)) {
            yield return new WaitForEndOfFrame();
        }

        PopupManager.Instance.CallAlert(string.Empty, _detail, true);
    }
    #endregion
}
