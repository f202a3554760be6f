/// <summary>
/// UC
/// </summary>
public class TankUCExternalCaller : AndroidExternalCaller
{
}
