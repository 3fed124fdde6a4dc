/// <summary>
/// Five members, AD_1 to AD_5, valued 0 to 4 in order.
/// </summary>
public enum FREE_CHARGE_TYPE
{
	AD_1,
	AD_2,
	AD_3,
	AD_4,
	AD_5
}
