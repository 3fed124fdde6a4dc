/// <summary>
/// Two members: FRIEND is 0 and COUPLE is 1, by order.
/// </summary>
public enum ENDING_TYPE
{
	FRIEND,
	COUPLE
}
