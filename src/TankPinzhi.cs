/// <summary>
/// Grades A to D take the values 1 to 4, and None is zero.
/// </summary>
public enum TankPinzhi
{
	None,
	A,
	B,
	C,
	D
}
