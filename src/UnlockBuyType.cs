/// <summary>
/// Purchase permission: AllowBuy is 1, UnallowedBuy is 2 and None is zero.
/// </summary>
public enum UnlockBuyType
{
	None,
	AllowBuy,
	UnallowedBuy
}
