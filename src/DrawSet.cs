/*
 * Describes a draw set: display texts, image, price, reward, maximum count and its items.
 */
using System.Collections.Generic;

public class DrawSet
{
	public int setType;
	public string name;
	public string description;
	public string imgName;

	public int maxCount;

	public string rewardContent;
	public string reward;
	public string price;
	public List<DrawItem> itemList	= new List<DrawItem>();
	public string drawRate;
}
