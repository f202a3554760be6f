/// <summary>
/// Twelve part kinds, None being zero and TankPreview being 11.
/// </summary>
public enum TankPartType
{
	None,
	TankAttack,
	TankArmor,
	TankAim,
	TankReloading,
	TankEngine,
	TankStartDefault,
	TankLeftShow,
	PointRightFocusTank,
	TankFeiDan,
	TankFix,
	TankPreview
}
