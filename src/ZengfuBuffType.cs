/// <summary>
/// The codes are sparse and explicit, and an unset member follows the one before, so SkillCD is 24.
/// </summary>
public enum ZengfuBuffType
{
	Life,
	Attack = 2,
	CommonSkillCD,
	MoveSpeed,
	Baoji = 6,
	SheCheng,
	Oil = 9,
	Coin,
	Exp = 13,
	Rongyu = 15,
	Amor = 21,
	CommonSkillAttack = 23,
	SkillCD,
	AddBuffTime
}
