/// <summary>
/// Three members: Maid is 0, Star 1, AnswerSheet 2, in order.
/// </summary>
public enum Package_Type
{
	Maid,
	Star,
	AnswerSheet
}
