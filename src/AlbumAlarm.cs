/*
 * Shows the alarm sprite whenever either of two saved flags is true, and rechecks when the object
 * is enabled and whenever the album alarm event fires.
 */
using UnityEngine;

public class AlbumAlarm : MonoBehaviour
{
    public UISprite alarm;

    void OnEnable()
    {
        Singleton<EventManager>.Instance.OnAlbumAlarm += ShowAlarm;
        ShowAlarm();
    }

    void OnDisable()
    {
        Singleton<EventManager>.Instance.OnAlbumAlarm -= ShowAlarm;
    }

    void ShowAlarm()
    {
        bool _showAlarm = Prefs.Load<bool>("teaserAlrarmKey") || Prefs.Load<bool>("fullAlrarmKey");
        alarm.gameObject.SetActive(_showAlarm);
    }
}
