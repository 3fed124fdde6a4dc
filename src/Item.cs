/*
 * Serializable base for all items; price defaults to the string "0".
 */
using System;

[Serializable]
public class Item
{
	public int num;
	//! ItemManager.ITEM_TYPE
	public int itemType;
	public string name;
	public string description;
	public string price	= "0";
}
