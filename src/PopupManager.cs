/*
 * Gives the rest of the game one access point to the current scene's popup and alert layers. Each
 * call fills the shared PopupLayer or AlertLayer and pushes it onto the current scene's BCScene.
 * Alerts are never stacked: if one is already up, or the caller asks to wait, a coroutine polls
 * each frame and shows the new alert once the way is clear.
 */
using System;
using System.Collections;
using UnityEngine;

public class PopupManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it is null until this component has woken, and it points to whichever
    /// instance woke last.
    /// </summary>
    public static PopupManager Instance { get; set; }

    [HeaderAttribute("레이어")]
    public AlertLayer alertLayer;
    public PopupLayer popupLayer;

    void Awake()
    {
        Instance = this;
    }

    public enum POPUP_TYPE
    {
        OK,
        YES_NO
    }

    /// <summary>
    /// Both popup calls go through one shared PopupLayer, so a second call before the first closes
    /// overwrites its texts and actions.
    /// </summary>
    public void CallPopup(POPUP_TYPE _type, string _title, string _detail, bool isBackWall = true, Action okEvent = null, Action noEvent = null, bool _useBackKey = true)
    {
        popupLayer.SetPopup(_type, _title, _detail, isBackWall, okEvent, noEvent);
        // backKeyEnable is set after SetPopup, so each call decides whether the back key may close
        // its popup.
        popupLayer.backKeyEnable = _useBackKey;

        BCSceneManager.Instance.CurrentScene().scene.GetComponent<BCScene>().AddLayer(popupLayer);
    }

    /// <summary>
    /// Same as CallPopup, but the layer is handed to AddWaitLayer instead of AddLayer.
    /// </summary>
    public void CallWaitPopup(POPUP_TYPE _type, string _title, string _detail, bool isBackWall = true, Action okEvent = null, Action noEvent = null, bool _useBackKey = true)
    {
        popupLayer.SetPopup(_type, _title, _detail, isBackWall, okEvent, noEvent);
        popupLayer.backKeyEnable = _useBackKey;

        BCSceneManager.Instance.CurrentScene().scene.GetComponent<BCScene>().AddWaitLayer(popupLayer);
    }

    /// <summary>
    /// With _isWait, the alert also waits for the share layer to close. Otherwise it shows at once,
    /// unless an alert is already active; in that case WaitAlert queues it. _showTime is passed on
    /// to the alert and defaults to 1.5 seconds.
    /// </summary>
    public void CallAlert(string _title, string _detail, bool _isDetailOnly, bool isBackWall = true, float _showTime = 1.5f, bool _isWait = false)
    {
        if(_isWait)
        {
            StartCoroutine(WaitShareAlert(_title, _detail, _isDetailOnly, isBackWall, _showTime));
        }
        else
        {
            if (!BCSceneManager.Instance.CurrentScene().scene.GetComponent<BCScene>().IsActiveLayer(alertLayer))
            {
                alertLayer.SetAlert(_title, _detail, _isDetailOnly, isBackWall, _showTime);
                BCSceneManager.Instance.CurrentScene().scene.GetComponent<BCScene>().AddLayer(alertLayer);
            }
            else
            {
                StartCoroutine(WaitAlert(_title, _detail, _isDetailOnly, isBackWall, _showTime));
            }
        }
    }

    IEnumerator WaitShareAlert(string _title, string _detail, bool _isDetailOnly, bool isBackWall = true, float _showTime = 1.5f)
    {
        BCScene _scene = BCSceneManager.Instance.CurrentScene().scene.GetComponent<BCScene>();
        // Polls once per frame, also waiting out an alert on screen; if the share layer never
        // closes, the alert is never shown.
        while (_scene.IsActiveLayer(BaseScene.Instance.twitterShareLayer) || _scene.IsActiveLayer(alertLayer))
        {
            yield return new WaitForEndOfFrame();
        }

        alertLayer.SetAlert(_title, _detail, _isDetailOnly, isBackWall, _showTime);
        BCSceneManager.Instance.CurrentScene().scene.GetComponent<BCScene>().AddLayer(alertLayer);
    }

    IEnumerator WaitAlert(string _title, string _detail, bool _isDetailOnly, bool isBackWall = true, float _showTime = 1.5f)
    {
        BCScene _scene = BCSceneManager.Instance.CurrentScene().scene.GetComponent<BCScene>();
        // Checks once per frame until the active alert closes, then shows this one.
        while (_scene.IsActiveLayer(alertLayer))
        {
            yield return new WaitForEndOfFrame();
        }

        alertLayer.SetAlert(_title, _detail, _isDetailOnly, isBackWall, _showTime);
        BCSceneManager.Instance.CurrentScene().scene.GetComponent<BCScene>().AddLayer(alertLayer);
    }

    /// <summary>
    /// A yes/no popup with Text_1 as title and Text_2 as body. okEvent runs on yes, and no close
    /// action is given.
    /// </summary>
    public void NotEnoughStarPopup(bool isBackWall = true, Action okEvent = null)
    {
        CallPopup(POPUP_TYPE.YES_NO, Localization.Get("Text_1"), Localization.Get("Text_2"), isBackWall, okEvent);
    }
}
