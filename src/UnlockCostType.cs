/// <summary>
/// The currencies use explicit codes, Coin 10 and Diamond 11, while None stays zero.
/// </summary>
public enum UnlockCostType
{
	None,
	Coin = 10,
	Diamond = 11
}
