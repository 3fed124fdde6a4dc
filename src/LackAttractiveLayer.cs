/*
 * Holds a callback given through Set. OnPass runs it and then closes the layer, while OnClose only
 * closes it. Set must come before OnPass, because calling a null mEvent throws.
 */
using UnityEngine;

public class LackAttractiveLayer : BCLayer
{
    private System.Action mEvent;

    public override void StartLayer()
    {
        base.StartLayer();

        gameObject.SetActive(true);
    }

    public override void EndLayer()
    {
        base.EndLayer();

        gameObject.SetActive(false);
    }

    public void Set(System.Action _event)
    {
        mEvent = _event;
    }

    public void OnPass()
    {
        mEvent();
        OnClose();
    }

    public void OnClose()
    {
        EndLayer();
    }
}
