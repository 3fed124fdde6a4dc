/// <summary>
/// Stored in Item.itemType; sets are 0.
/// </summary>
public enum ITEM_TYPE
{
	SETITEM = 0,
	GOODS,
	EQUIP
}
