/// <summary>
/// There is no None member, so ZengFu is zero and is the default value.
/// </summary>
public enum TipsType
{
	ZengFu,
	Skill,
	Prop,
	Tech,
	Chip
}
