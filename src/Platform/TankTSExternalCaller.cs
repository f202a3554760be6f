/// <summary>
/// 天舒（TS、Opera、2411、2412、2413、D1 应用共用）
/// </summary>
public class TankTSExternalCaller : AndroidExternalCaller
{
}
