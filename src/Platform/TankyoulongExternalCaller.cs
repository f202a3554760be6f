/// <summary>
/// 优龙
/// </summary>
public class TankyoulongExternalCaller : AndroidExternalCaller
{
}
