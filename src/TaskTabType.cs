/// <summary>
/// Three task tabs take the values 1 to 3, with None as the zero default.
/// </summary>
public enum TaskTabType
{
	None,
	DailyTaskTab,
	AchievementTab,
	PVE
}
