/// <summary>
/// Maps a character number to the set item it wears by default.
/// </summary>
public class DefaultSet
{
	public int characterNum;
	public int setNum;
}
