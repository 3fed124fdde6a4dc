/*
 * Packs the prefs values stored under the SaveKeyStrings field keys into one string for
 * CloudSaveManager, and restores them from such a string. Both sides read the fields by reflection
 * in the same order, so a value's position in the string tells which key it belongs to. After a
 * restore, Init reloads the dependent managers from the new prefs and raises the star point and
 * name events.
 */
using UnityEngine;
using System.Text;
using System.Text.RegularExpressions;
using System.Reflection;

public class CloudManager : Singleton<CloudManager>
{
    private string token = "#vl#";
    private string tokenNull = "#nl#";

    #region Cloud Save&Load

    string GetDataStrings()
    {
        SaveKeyStrings _keyStrings = new SaveKeyStrings();
        FieldInfo[] m_info = _keyStrings.GetType().GetFields();

        StringBuilder _builder = new StringBuilder();

        for (int i = 0; i < m_info.Length; i++)
        {
            // The separator goes only between entries, so three fields give A#vl#B#vl#C.
            if (0 < i)
            {
                _builder.Append(token);
            }

            string _key = m_info[i].GetValue(_keyStrings).ToString();

            if (Prefs.HasKey(_key))
            {
                _builder.Append(Prefs.Load<string>(_key));
            }
            else
            {
                // An absent key still takes a slot, which keeps later values at their positions.
                _builder.Append(tokenNull);
            }
        }

        return _builder.ToString();
    }

    public void DataSave()
    {
        string _dataString = GetDataStrings();
        Singleton<CloudSaveManager>.Instance.Save(_dataString);
    }

    public void DataLoad(string _data)
    {
        #region Reset
        // All known keys are cleared first, so a key restored as the null token, or missing from a
        // short string, stays absent.
        SaveKeyStrings _reset = new SaveKeyStrings();
        FieldInfo[] m_reset = _reset.GetType().GetFields();
        for (int i = 0; i < m_reset.Length; i++)
        {
            string _key = m_reset[i].GetValue(_reset).ToString();

            if (Prefs.HasKey(_key))
            {
                Prefs.DeleteKey(_key);
            }
        }
        #endregion

        if (!string.IsNullOrEmpty(_data))
        {
            string[] _splitsKeys = Regex.Split(_data, token);

            for (int i = 0; i < _splitsKeys.Length; i++)
            {
                // Extra pieces stop the restore with an error; the pieces before them are already
                // saved.
                if (i >= m_reset.Length)
                {
                    Debug.LogError("Key Length Error");
                    break;
                }

                string _key = m_reset[i].GetValue(_reset).ToString();

                if (!string.Equals(_splitsKeys[i], tokenNull))
                {
                    Prefs.Save<string>(_key, _splitsKeys[i]);
                }
            }
        }

        // This runs even for an empty string, when every key has just been deleted.
        Init();
    }

    void Init()
    {
        Singleton<LookManager>.Instance.Init();
        Singleton<UserInfoManager>.Instance.Init();
        Singleton<MissionManager>.Instance.Init();
        Singleton<UserInfoManager>.Instance.CutInit();
        Singleton<CharacterManager>.Instance.Init();

        if (!object.Equals(Singleton<EventManager>.Instance.OnStarPoint, null))
        {
            Singleton<EventManager>.Instance.OnStarPoint();
        }
        if (!object.Equals(Singleton<EventManager>.Instance.OnSettingName, null))
        {
            Singleton<EventManager>.Instance.OnSettingName();
        }

        if (Singleton<UserInfoManager>.Instance.isAdFree)
        {
            Singleton<UserInfoManager>.Instance.isAdFree = true;
        }
    }

    #endregion
}
