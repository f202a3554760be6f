/// <summary>
/// OPPO
/// </summary>
public class TankOPPOExternalCaller : AndroidExternalCaller
{
}
