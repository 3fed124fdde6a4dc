/*
 * Reads the current time from a server at start and keeps it as a text clock advanced by one
 * second each second, then runs the daily mission setup and a cloud save. GetDataLinkProcess
 * retries a URL until a request succeeds, then hands the unescaped response to the callback; if it
 * gives up instead, it shows a localized alert.
 */
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;


public class NetworkManager : Singleton<NetworkManager>
{
    private string mServerTime;

    public string serverTime
    {
        get
        {
            return mServerTime;
        }
    }

    private void Start()
    {
        GetDataLink("http://coupon.example/coupon/init/getCurrentTime.ctv", GetServerTime);
    }

    public void GetServerTime(string _time)
    {
        JSONObject _serverObj = new JSONObject(_time);

        // The time is taken as a string from the response's desc field.
        mServerTime = _serverObj["desc"].str;

        InvokeRepeating("serverTimeClock", 0f, 1f);

        Singleton<MissionManager>.Instance.DayMissionInit();
        Singleton<CloudManager>.Instance.DataSave();
    }

    public void serverTimeClock()
    {
        // The value round-trips through text every tick, so it must stay in a form DateTime.Parse
        // accepts.
        System.DateTime _passTime = System.DateTime.Parse(mServerTime).AddSeconds(1);

        mServerTime = _passTime.ToString("yyyy-MM-dd HH:mm:ss");
    }

    #region Link Comunite
    public void GetDataLink(string _linkPage, System.Action<string> _parse)
    {
        StartCoroutine(GetDataLinkProcess(_linkPage, _parse));
    }

    public IEnumerator GetDataLinkProcess(string _linkPage, System.Action<string> _parse)
    {
        bool _isRunning = true;
        float _time = 0f;

        while (_isRunning)
        {
            // Only one frame's deltaTime is added per attempt, not the time a request takes, so
            // giving up depends on the frame deltas of all attempts summing past 3.
            _time += Time.deltaTime;

            WWW _www = new WWW(_linkPage);
            yield return _www;

            if (!object.Equals(_www.error, null))
            {
                if (_time > 3f)
                {
                    _isRunning = false;
                }
            }
            else
            {
                // 링크가 정상작동하여 서버정보 수신되었을때.
                if (!object.Equals(_parse, null))
                {
                    string _strings = Regex.Unescape(_www.text);

                    _parse(_strings);
                }

                _www.Dispose();
                _www = null;
                _time = 0f;
                _isRunning = false;
            }
        }

        // Success resets _time to 0, so the alert only follows a give-up.
        if (!_isRunning && _time > 3f)
        {
            string _message = Localization.Get("Text_9");
            PopupManager.Instance.CallAlert(string.Empty, _message, true, true, 1.5f);
        }

        yield break;
    }
    #endregion
}
