/// <summary>
/// Four tech items, Shield through Fix, take the values 1 to 4, and None is zero.
/// </summary>
public enum TechItemType
{
	None,
	Shield,
	Accelerate,
	Rocket,
	Fix
}
