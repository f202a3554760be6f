/// <summary>
/// 木蚂蚁
/// </summary>
public class TankMumayiExternalCaller : AndroidExternalCaller
{
}
