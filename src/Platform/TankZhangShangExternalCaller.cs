/// <summary>
/// 掌上公司
/// </summary>
public class TankZhangShangExternalCaller : AndroidExternalCaller
{
}
