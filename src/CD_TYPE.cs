/// <summary>
/// Four members, CD_1 to CD_4, valued 0 to 3 in order.
/// </summary>
public enum CD_TYPE
{
	CD_1,
	CD_2,
	CD_3,
	CD_4
}
