/// <summary>
/// 九妖（头条）
/// </summary>
public class TankToutiaoExternalCaller : AndroidExternalCaller
{
}
