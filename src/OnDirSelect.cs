/*
 * Moves the centered item of a grid one step left or right, wrapping at the ends. Only the
 * centered item's button is enabled. OnDir finds the current index in a cached child list, steps
 * and wraps it, then moves the enabled button. The Left instance also follows drag-centering
 * through onCenter.
 */
using UnityEngine;

public class OnDirSelect : MonoBehaviour
{
    public enum Dir
    {
        Left,
        Right
    }

    public Dir dir;
    public UIGrid grid;
    public UICenterOnChild center;

    /// <summary>
    /// Filled on the first OnDir call and not refreshed, so grid children added later are not seen.
    /// </summary>
    private System.Collections.Generic.List<Transform> mTransList;
    private GameObject mCenterObj;

    private void OnEnable()
    {
        // Only the Left instance subscribes, so each centering is handled once even when both
        // directions share one center.
        if (dir.Equals(Dir.Left)) center.onCenter += OnCenterCollider;
    }

    private void OnDisable()
    {
        if (dir.Equals(Dir.Left)) center.onCenter -= OnCenterCollider;
    }

    public void OnDir()
    {
        if (mTransList == null) mTransList = grid.GetChildList();
        Transform _transform = center.centeredObject.transform;
        // Stays 0 if the centered object is not in the list.
        int _checkId = 0;
        for (int i = 0; i < mTransList.Count; i++)
        {
            if (_transform.Equals(mTransList[i])) _checkId = i;
        }
        switch (dir)
        {
            case Dir.Left: _checkId--; break;
            case Dir.Right: _checkId++; break;
        }
        // Wraps around: with 6 items, Right from index 5 goes to 0, and Left from 0 goes to 5.
        if (_checkId >= mTransList.Count) _checkId = 0;
        else if (_checkId < 0) _checkId = mTransList.Count - 1;
        _transform.GetComponent<UIButton>().enabled = false;
        mTransList[_checkId].GetComponent<UIButton>().enabled = true;
        center.CenterOn(mTransList[_checkId]);
    }

    /// <summary>
    /// mCenterObj holds the previously centered object, whose button is switched off before the new
    /// one is enabled.
    /// </summary>
    private void OnCenterCollider(GameObject _obj)
    {
        if(!object.Equals(mCenterObj, null)) mCenterObj.GetComponent<UIButton>().enabled = false;
        mCenterObj = _obj;
        _obj.GetComponent<UIButton>().enabled = true;
    }
}
