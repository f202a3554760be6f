/// <summary>
/// Part states: None is zero, then Updating, EnableReceived and EnableUpdate are 1 to 3.
/// </summary>
public enum TankPartStateType
{
	None,
	Updating,
	EnableReceived,
	EnableUpdate
}
