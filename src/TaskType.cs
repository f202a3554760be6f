/// <summary>
/// Four task kinds take the values 1 to 4, with None as zero.
/// </summary>
public enum TaskType
{
	None,
	Daily,
	Dekaron,
	MouthCard,
	VipTask
}
