/// <summary>
/// 应用宝
/// </summary>
public class TankYingyongbaoExternalCaller : AndroidExternalCaller
{
}
