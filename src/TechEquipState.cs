/// <summary>
/// Backed by byte, so each state fits in one byte, with Lock as 3.
/// </summary>
public enum TechEquipState : byte
{
	None,
	NotEquiped,
	Equiped,
	Lock
}
