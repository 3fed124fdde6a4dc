/// <summary>
/// One member a draw set of the data, numbered from 1 with no gap.
/// </summary>
public enum DrawSetType
{
	SET_1 = 1,
	SET_2,
	SET_3,
	SET_4,
	SET_5
}
