/*
 * Builds one lookup of item definitions, keyed by item number, from the goods, equip and set XML
 * for the current language. Each item is stamped with its ITEM_TYPE as it is added.
 * LookManager.Init runs after all three lists are stored. Lookups return typed items and resolve
 * an equip item's slot from its parts name. Hard-coded tables map each character to fixed item
 * numbers.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemManager : Singleton<ItemManager>
{
    /// <summary>
    /// Shared by all three item kinds, so item numbers must be unique across them.
    /// </summary>
    private Dictionary<int, Item> mItemInfoList = new Dictionary<int, Item>();

    private bool mIsInit;

    private void OnEnable()
    {
        if (!mIsInit)
        {
            LoadData();
        }
    }

    private void LoadData()
    {
        string goodsItemPath = string.Format("Xml/{0}/Item/GoodsItem", BaseScene.LANGUAGE_TYPE);
        List<GoodsItem> goodsItemList = XmlParser.Read<GoodsItem>(goodsItemPath);
        AddItemList<GoodsItem>(goodsItemList, ITEM_TYPE.GOODS);

        string equipItemPath = string.Format("Xml/{0}/Item/EquipItem", BaseScene.LANGUAGE_TYPE);
        List<EquipItem> equipItemList = XmlParser.Read<EquipItem>(equipItemPath);
        AddItemList<EquipItem>(equipItemList, ITEM_TYPE.EQUIP);

        string setPath = string.Format("Xml/{0}/Item/SetItem", BaseScene.LANGUAGE_TYPE);
        List<SetItem> setItemList = XmlParser.Read<SetItem>(setPath);
        AddItemList<SetItem>(setItemList, ITEM_TYPE.SETITEM);

        // Called only after all three lists are in the map.
        Singleton<LookManager>.Instance.Init();

        mIsInit = true;
    }

    private void AddItemList<T>(List<T> _itemList , ITEM_TYPE _type) where T : Item
    {
        // A missing file's null list is logged and treated as empty, so loading continues.
        if (Equals(_itemList, null))
        {
            Debug.LogWarningFormat("Empty ItemList : {0}", _itemList);
            _itemList = new List<T>();
        }

        for (int i = 0; i < _itemList.Count; i++)
        {
            Item item = _itemList[i];
            item.itemType = (int)_type;

            // A duplicate number is skipped, so the first list wins, in the order goods, equip,
            // then set.
            if (!ItemContains(item.num))
            {
                mItemInfoList.Add(item.num, item);
            }
        }
    }

    public bool ItemContains(int _itemNum)
    {
        return mItemInfoList.ContainsKey(_itemNum);
    }

    public T GetItem<T>(int _itemNum) where T : Item
    {
        // Returns null for unknown numbers; a stored item of another type makes the cast throw
        // InvalidCastException.
        if (!ItemContains(_itemNum)) { return null; }
        return (T)mItemInfoList[_itemNum] ;
    }

    public EQUIP_TYPE GetEquipItemType(int _itemNum)
    {
        // Zero or negative numbers are treated as no item.
        if (_itemNum <= 0) { return EQUIP_TYPE.ETC; }

        Item item = Singleton<ItemManager>.Instance.GetItem<Item>(_itemNum);
        // An itemType of 0 is a set here, which returns ETC; any other type is cast to EquipItem,
        // and parts must match an EQUIP_TYPE name.
        if (item.itemType.Equals((int)ITEM_TYPE.SETITEM)) { return EQUIP_TYPE.ETC; }

        EquipItem equip = (EquipItem)item;
        // Enum.Parse matches case-sensitively and throws ArgumentException for an unknown name.
        EQUIP_TYPE parts = (EQUIP_TYPE)System.Enum.Parse(typeof(EQUIP_TYPE), equip.parts);

        return parts;
    }

    public int[] GetManItem(CHARACTERS _chr)
    {
        // Characters without a case get {0, 0}.
        int[] reVal = new int[2];

        switch (_chr)
        {
            case CHARACTERS.WOOBIN:
                reVal = new int[] { 307, 306 };
                break;
            case CHARACTERS.HAEJIN:
                reVal = new int[] { 407, 406 };
                break;
            case CHARACTERS.DOWON:
                reVal = new int[] { 506, 505 };
                break;
            case CHARACTERS.TAEHEE:
                reVal = new int[] { 607, 606 };
                break;
            case CHARACTERS.PARANG:
                reVal = new int[] { 708, 707 };
                break;
        }

        return reVal;
    }

    public int[] GetCoupleItemNum(CHARACTERS _chr)
    {
        // As in GetManItem, unlisted characters get {0, 0}; HAYAN is listed only here.
        int[] reVal = new int[2];

        switch (_chr)
        {
            case CHARACTERS.WOOBIN:
                reVal = new int[] { 150, 310 };
                break;
            case CHARACTERS.HAEJIN:
                reVal = new int[] { 160, 410 };
                break;
            case CHARACTERS.DOWON:
                reVal = new int[] { 170, 510 };
                break;
            case CHARACTERS.TAEHEE:
                reVal = new int[] { 180, 610 };
                break;
            case CHARACTERS.PARANG:
                reVal = new int[] { 190, 710 };
                break;
            case CHARACTERS.HAYAN:
                reVal = new int[] { 140, 1010 };
                break;
        }

        return reVal;
    }

    public int GetGoodsItemNum(CHARACTERS _chr)
    {
        // Characters without a case, HAYAN among them, get 0.
        int reVal = 0;

        switch (_chr)
        {
            case CHARACTERS.WOOBIN:
                reVal = 3001;
                break;
            case CHARACTERS.HAEJIN:
                reVal = 3002;
                break;
            case CHARACTERS.DOWON:
                reVal = 3005;
                break;
            case CHARACTERS.TAEHEE:
                reVal = 3004;
                break;
            case CHARACTERS.PARANG:
                reVal = 3003;
                break;
        }

        return reVal;
    }

}
