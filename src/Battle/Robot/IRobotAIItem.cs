/// <summary>
/// Marks a single robot action (a move, an aim or a stop) run by the robot's RobotAIManager.
/// </summary>
public interface IRobotAIItem
{
}
