/*
 * Runs a weighted random draw of collectible items grouped into sets. Set and item definitions are
 * read once from language-specific XML. Each set goes into two maps: the full catalogue, and a
 * pool of sets that still hold items the user does not own. Both maps point at the same DrawSet
 * objects. Draw picks a set by its drawRate weight, then a random item from it, marks the item as
 * owned and removes it from the pool, dropping the set once it is empty. ReDraw undoes the last
 * draw, and the other methods query or empty the pool.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DrawManager : Singleton<DrawManager>
{ 
    private bool mIsInit;

    /// <summary>
    /// Full catalogue; because its sets are the same objects as in mDrawPoket, each set's itemList
    /// holds only the items not yet drawn.
    /// </summary>
    private Dictionary<DrawSetType, DrawSet> mDrawSetDatas = new Dictionary<DrawSetType, DrawSet>();
    /// <summary>
    /// Sets with at least one undrawn item; a set type missing from this map counts as complete.
    /// </summary>
    private Dictionary<DrawSetType, DrawSet> mDrawPoket = new Dictionary<DrawSetType, DrawSet>();
    private Dictionary<int, DrawItem> mDrawItems = new Dictionary<int, DrawItem>();

    /// <summary>
    /// Number of the last item taken by GetRandomDrawItem, held only in memory as a string;
    /// drawItem reads it back as 0 before any draw, since TryParse fails on null.
    /// </summary>
    private string mDrawItem;
    public bool isDrawing 
    {
        set { Prefs.Save("drawingKey", value); }
        get { return Prefs.Load<bool>("drawingKey"); }
    }
    private int drawItem { 
        get {
            int reVal = 0;
            int.TryParse(mDrawItem, out reVal);
            return reVal;
        } 
        set { mDrawItem = value.ToString(); } 
    }
    

    #region MonoBehaviour
    private void OnEnable()
    {
        if (!mIsInit) { DataLoad(); }
    }
    #endregion
    #region private Func
    private void DataLoad()
    {
        string setPath = string.Format("Xml/{0}/Draw/DrawSet", BaseScene.LANGUAGE_TYPE);
        List<DrawSet> setList = XmlParser.Read<DrawSet>(setPath);

        for (int i = 0; i < setList.Count; i++)
        {
            mDrawSetDatas.Add((DrawSetType)setList[i].setType, setList[i]);
            mDrawPoket.Add((DrawSetType)setList[i].setType, setList[i]);
        }

        string itemPath = string.Format("Xml/{0}/Draw/DrawItem", BaseScene.LANGUAGE_TYPE);
        List<DrawItem> itemList = XmlParser.Read<DrawItem>(itemPath);

        for (int i = 0; i < itemList.Count; i++)
        {
            mDrawItems.Add(itemList[i].itemNum, itemList[i]);

            DrawSet set = GetDrawPoket((DrawSetType)itemList[i].setType);
            // Items the user already owns never enter the pool, so a fresh load resumes where the
            // collection stands.
            if(!Singleton<UserInfoManager>.Instance.IsPossessItem(itemList[i].itemNum))
            {
                set.itemList.Add(itemList[i]);
            }
        }

        // Visits enum values 1 through the count of names, so every set type in that range must
        // have a set in the data, or GetDrawPoket throws.
        for (int i = 1; i <= System.Enum.GetNames(typeof(DrawSetType)).Length; i++)
        {
            DrawSet set = GetDrawPoket((DrawSetType)i);
            if (set.itemList.Count <= 0) { mDrawPoket.Remove((DrawSetType)set.setType); }
        }

        mIsInit = true;
    }

    public DrawItem Draw()
    {
        int maxRate = GetMaxRate();
       
        int randomNum = Random.Range(1, maxRate + 1);
        int reRate = maxRate;

        // Each present set, in enum order, wins if a roll in 1..reRate lands above reRate minus
        // its rate. With rates 50, 30, 20, the first set wins on 51..100 (50%) and the second on
        // 21..50 of the remaining 50 (30% overall). The last always wins, so the odds match the
        // weights.
        for (int i = 1; i <= System.Enum.GetNames(typeof(DrawSetType)).Length; i++)
        {
            if(!mDrawPoket.ContainsKey((DrawSetType)i)) { continue; }

            randomNum = Random.Range(1, reRate + 1);
            reRate -= int.Parse(mDrawPoket[(DrawSetType)i].drawRate);

            if (randomNum > reRate)
            {
                DrawItem item = GetRandomDrawItem(mDrawPoket[(DrawSetType)i]);
                isDrawing = false;
                return item;
            }
        }

        // Reached only when the pool is empty, because the last present set always wins.
        isDrawing = false;
        Debug.LogWarning("not DrawItem");
        Singleton<CloudManager>.Instance.DataSave();
        return null;
    }

    private int GetMaxRate()
    {
        int reVal = 0;
        for (int i = 1; i <= System.Enum.GetNames(typeof(DrawSetType)).Length; i++)
        {
            if (!mDrawPoket.ContainsKey((DrawSetType)i)) { continue; }
            reVal += int.Parse(mDrawPoket[(DrawSetType)i].drawRate);
        }
        return reVal;
    }

    private DrawItem GetRandomDrawItem(DrawSet _set)
    {
        int randomNum = Random.Range(0, _set.itemList.Count);

        DrawItem item = _set.itemList[randomNum];
        // Records the pick so ReDraw can return it.
        drawItem = item.itemNum;
        Singleton<UserInfoManager>.Instance.PossessItem(item.itemNum);
        _set.itemList.Remove(item);

        // Keeps pooled sets non-empty, which the Random.Range index above relies on.
        if (_set.itemList.Count <= 0)
        {
            mDrawPoket.Remove((DrawSetType)_set.setType);
        }

        return item;
    }
    #endregion
    #region public Func

    /// <summary>
    /// Returns the last drawn item to the pool, restoring its set from the catalogue if the draw
    /// had emptied it.
    /// </summary>
    public void ReDraw()
    {
        Singleton<UserInfoManager>.Instance.RemoveItem(drawItem);
        DrawItem item = mDrawItems[drawItem];
        DrawSetType type = (DrawSetType)item.setType;
        if (!mDrawPoket.ContainsKey(type)) {
            DrawSet set = mDrawSetDatas[type];
            mDrawPoket.Add(type, set);
        }

        mDrawPoket[type].itemList.Add(item);
        Singleton<CloudManager>.Instance.DataSave();
    }

    public DrawItem GetDrawItem(int _itemNum)
    {
        foreach (DrawItem item in mDrawItems.Values)
        {
            if (item.itemNum.Equals(_itemNum))
            {
                return item;
            }
        }

        Debug.LogErrorFormat("{0} : null",_itemNum);
        return null;
    }

    public DrawSet GetDrawPoket(DrawSetType _type) {
        return mDrawPoket[_type];
    }

    public bool HasDrawPoket(DrawSetType _type)
    {
        return mDrawPoket.ContainsKey(_type);
    }

    public DrawSet GetDrawSet(DrawSetType _type)
    {
        return mDrawSetDatas[_type];
    }

    public bool IsSetComplete(DrawSetType _type)
    {
        return !mDrawPoket.ContainsKey(_type);
    }

    public void OnBuyToSetDrawItem(DrawSetType _type)
    {
        DrawSet set = GetDrawPoket(_type);
        int count = set.itemList.Count;

        // The count is read first because each call shrinks the list; the pool entry is gone after
        // the last call, so calling this for a complete set throws.
        for (int i = 0; i < count; i++)
        {
            GetRandomDrawItem(set);
        }
    }

    public DrawItem GetDrawItemRandomNum(DrawSetType _type)
    {
        DrawItem item = null;
        // Gives null for a complete set.
        if (HasDrawPoket(_type))
        {
            item = GetRandomDrawItem(GetDrawPoket(_type));
        }

        return item;
    }
    #endregion
}
