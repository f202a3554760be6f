/// <summary>
/// Four tank classes take the values 1 to 4, with None as zero.
/// </summary>
public enum TankType
{
	None,
	LightTank,
	MediumSizedTank,
	HeavyTank,
	MissileTank
}
