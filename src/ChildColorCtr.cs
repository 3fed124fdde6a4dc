/*
 * Each LateUpdate, in edit mode too, copies color onto every UIWidget cached under this object.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ChildColorCtr : MonoBehaviour
{
    private UIWidget[] mChildWidget;

    public Color color = Color.white;

    // Use this for initialization
    public void Init()
    {
        mChildWidget = GetComponentsInChildren<UIWidget>();
    }

    void LateUpdate()
    {
        // Init fills the cache; until it runs nothing is tinted, and widgets added later are not
        // included.
        if (object.Equals(mChildWidget, null))
        {
            return;
        }

        for (int i = 0; i < mChildWidget.Length; i++)
        {
            if (!object.Equals(mChildWidget[i], null))
            {
                mChildWidget[i].color = color;
            }
        }
    }
}
