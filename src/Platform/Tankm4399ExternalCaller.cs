/// <summary>
/// 4399
/// </summary>
public class Tankm4399ExternalCaller : AndroidExternalCaller
{
}
