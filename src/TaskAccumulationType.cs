/// <summary>
/// None and NotAccumulation share the value 1, so Accumulation is 2 and StageAccumulation is 3.
/// </summary>
public enum TaskAccumulationType
{
	None = 1,
	NotAccumulation = 1,
	Accumulation,
	StageAccumulation
}
