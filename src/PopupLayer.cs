/*
 * Shows one reusable popup with a title, a body text and either an OK button or a yes/no pair,
 * plus an optional darkened background. SetPopup fills it in and stores the actions. OnPopupEvent
 * handles the confirm button and OnClose handles the close path; both end the layer.
 */
using System;
using UnityEngine;

public class PopupLayer : BCLayer
{
    [HeaderAttribute("필요 UI")]
    public GameObject showBackWall;
    public GameObject hideBackWall;
    public UILabel title;
    public UILabel detail;

    [HeaderAttribute("버튼들")]
    public GameObject[] btns;

    Action PopupEvent;
    Action closeEvent;

    public override void StartLayer()
    {
        base.StartLayer();

        gameObject.SetActive(true);

        Singleton<AudioManager>.Instance.PlaySFX("popup");
    }

    public override void EndLayer()
    {
        base.EndLayer();

        gameObject.SetActive(false);
    }

    public void SetPopup(PopupManager.POPUP_TYPE _type, string _title,  string _detail, bool isBackWall = true, Action okEvent = null, Action noEvent = null)
    {
        // Exactly one of the two background objects is active, chosen by isBackWall.
        if(isBackWall)
        {
            showBackWall.SetActive(true);
            hideBackWall.SetActive(false);
        }
        else
        {
            showBackWall.SetActive(false);
            hideBackWall.SetActive(true);
        }

        // btns is indexed by the POPUP_TYPE value, so btns[0] holds the OK set and btns[1] the
        // yes/no set. Only the matching one stays active.
        for (int i = 0; i < btns.Length; i++)
        {
            if(i.Equals((int)_type))
            {
                btns[i].SetActive(true);
            }
            else
            {
                btns[i].SetActive(false);
            }
        }

        // With no OK action, the OK button just closes the popup (OnPopupEvent closes it first).
        if (object.Equals(okEvent, null))
        {
            PopupEvent = delegate { };
        }
        else
        {
            PopupEvent = okEvent;
        }

        if (!object.Equals(noEvent, null))
        {
            closeEvent = noEvent;
        }    

        title.text = _title;
        detail.text = _detail;

    }

    public void OnPopupEvent()
    {
        /// 무조건 close.
        closeEvent = null;

        // Closing before running the action means an action that opens another popup on this same
        // layer is not hidden by the close.
        if (!object.Equals(PopupEvent, null))
        {
            OnClose();
            PopupEvent();
        }

        Singleton<AudioManager>.Instance.PlaySFX("button");
    }

    /// <summary>
    /// Ends the layer, then runs the stored close action once and clears it so a later close does
    /// not repeat it.
    /// </summary>
    public void OnClose()
    {
        EndLayer();

        if (!object.Equals(closeEvent, null))
        {
            closeEvent();
            closeEvent = null;
        }

        Singleton<AudioManager>.Instance.PlaySFX("button");
    }
}
