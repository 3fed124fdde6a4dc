/// <summary>
/// A wearable item for one character, placed in the slot named by parts.
/// </summary>
public class EquipItem : Item
{
	public int chrNum;
	public string parts;
	public string point;
	public string img;
	public string imgPath;
	public int depth;
	public int shareItem;
	public string icon;
}
