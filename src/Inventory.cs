/*
 * Keeps owned item numbers as strings in a set and saves them to Prefs as one comma-joined string.
 * Adding and removing save only when the set actually changes, and LoadInventory rebuilds the set
 * from the saved string.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class Inventory
{
    private HashSet<string> mInventory = new HashSet<string>();

    public void SaveAndAddItem(int _itemNum)
    {
        // HashSet.Add returns false for an item already owned, so adding a duplicate skips the
        // save.
        if (mInventory.Add(_itemNum.ToString())) SaveInventory();
    }
    public void SaveAndRemoveItem(int _itemNum)
    {
        if (HasItem(_itemNum))
        {
            mInventory.Remove(_itemNum.ToString());
            SaveInventory();
        }
    }
    public bool HasItem(int _itemNum)
    {
        return mInventory.Contains(_itemNum.ToString());
    }

    private void SaveInventory()
    {
        // Items 5 and 12 are saved as "5,12", in the set's enumeration order.
        Prefs.Save("inventoryKey", string.Join(",", mInventory.ToArray()));
    }

    public void LoadInventory()
    {
        string loadStr = Prefs.Load<string>("inventoryKey");
        // An empty or missing save leaves the set empty (a restored game without items).
        mInventory.Clear();
        if(!string.IsNullOrEmpty(loadStr))
        {
            string[] split = loadStr.Split(',');
            mInventory = new HashSet<string>(split);
        }
    }
}
