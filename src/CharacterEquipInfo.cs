/*
 * Tracks what one character wears as a slot-to-item map and a matching set of item id strings.
 * SetEquipItem and SetStripItem keep the two in step and return the id they displace.
 */
using System;
using System.Linq;
using System.Collections.Generic;

/// <summary>
/// 캐릭터 에 대한 정보.
/// </summary>
public class CharacterEquipInfo
{
	public HashSet<string> equipItemIds	= new HashSet<string>();
	public Dictionary<string, EquipItem> equipItems	= new Dictionary<string, EquipItem>();

	/// <summary>
	/// 해당 캐릭터에 옷을 입히기.
	/// </summary>
	/// <param name="_itemId">Item identifier.</param>
	public string SetEquipItem(string _itemId)
	{
		EquipItem item	= Singleton<ItemManager>.Instance.GetItem<EquipItem>(int.Parse(_itemId));
		string id		= string.Empty;
		// An occupied slot is replaced and its old id returned. For example, wearing 12 over 9 in
		// the same slot returns "9"; a free slot returns empty.
		if (equipItems.ContainsKey(item.parts))
		{
			id					= equipItems[item.parts].num.ToString();
			equipItemIds.Remove(id);
			equipItems[item.parts]	= item;
			equipItemIds.Add(_itemId);
		}
		else
		{
			equipItems.Add(item.parts, item);
			equipItemIds.Add(_itemId);
		}
		
		// Item 707 also empties the hood slot.
		if (string.Equals(_itemId, "707")) SetStripItem("hood");

		return id;
	}

	/// <summary>
	/// 해당 캐릭터에 옷벗기기.
	/// </summary>
	/// <param name="_parts">Parts.</param>
	public string SetStripItem(string _parts)
	{
		string id		= string.Empty;
		if (!equipItems.ContainsKey(_parts)) return id;
		EquipItem equipItem	= equipItems[_parts];
		equipItemIds.Remove(equipItem.num.ToString());
		equipItems.Remove(_parts);
		id		= equipItem.num.ToString(); 
		return id;
	}

	public string GetEquipItemIds()
	{
		return string.Join(",", equipItemIds.ToArray());
	}
}
