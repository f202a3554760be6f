/// <summary>
/// Nine unlock conditions take the values 1 to 9, with None as zero.
/// </summary>
public enum TankUnLockType
{
	None,
	LevelUnlock,
	HonourUnlock,
	VIPUnlock,
	TankUnlock,
	ActivityUnLock,
	SevenLoginUnlock,
	MaxPartLevelAndSkillLevel,
	AlwaysUnlock,
	TankOrTankAllPart
}
