/// <summary>
/// Numbering starts at 1 and skips 4, so PVEZaoYu_Match is 5 and PVEGuardGlory_Room is 13.
/// </summary>
public enum WindowType
{
	PVPZaoYu_Match = 1,
	PVPShaLu_Match,
	PVPGetFlag_Match,
	PVEZaoYu_Match = 5,
	PVPTianTi_Match,
	SelectModeWindow,
	ExchangeCoinsWindow,
	TankZuJianWindow,
	SkillUpgradeWindow,
	DaliyOilWindow,
	XLC_Match,
	PVEGuardGlory_Room
}
