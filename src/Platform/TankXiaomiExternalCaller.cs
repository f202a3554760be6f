/// <summary>
/// 小米
/// </summary>
public class TankXiaomiExternalCaller : AndroidExternalCaller
{
}
