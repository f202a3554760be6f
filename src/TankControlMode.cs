/// <summary>
/// Three control modes, with None as the zero and default value.
/// </summary>
public enum TankControlMode
{
	None,
	JiaShiMode,
	CaoKongMode
}
