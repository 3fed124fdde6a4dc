/// <summary>
/// One entry of a draw set, keyed by set type and item number.
/// </summary>
public class DrawItem
{
	public int setType;
	public int itemNum;
	public string name;
	public string reward;
}
