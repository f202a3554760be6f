/// <summary>
/// Turret actions: left rotate is 1, right rotate is 2, Stop is 3 and None is 0.
/// </summary>
public enum TurretActionMode
{
	None,
	TurretLeftRotate,
	TurretRightRotate,
	Stop
}
