/// <summary>
/// BuyFree is zero and the default, BuyOnce is 1 and BuyMore is 2.
/// </summary>
public enum enumChipBuyType
{
	BuyFree,
	BuyOnce,
	BuyMore
}
