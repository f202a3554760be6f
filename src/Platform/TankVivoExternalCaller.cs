/// <summary>
/// vivo
/// </summary>
public class TankVivoExternalCaller : AndroidExternalCaller
{
}
