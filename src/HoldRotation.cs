/*
 * Resets this object's world rotation to zero after each frame's updates while isHold is set, and
 * forwards press and drag input to an OnDragSpin, which Start looks for among the parents when
 * none is assigned.
 */
using UnityEngine;

public class HoldRotation : MonoBehaviour
{
    public bool isHold;
    public OnDragSpin dragSpin;

    void Start()
    {
        if (object.Equals(dragSpin, null))
        {
            dragSpin = NGUITools.FindInParents<OnDragSpin>(transform);
        }
    }

    void LateUpdate()
    {
        if (isHold)
        {
            transform.eulerAngles = Vector3.zero;
        }
    }

    public void OnPress(bool _isPressed)
    {
        dragSpin.OnPress(_isPressed);
    }

    public void OnDrag()
    {
        dragSpin.OnDrag();
    }

    public void OnDragEnd()
    {
        dragSpin.OnDragEnd();
    }
}
