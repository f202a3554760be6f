/// <summary>
/// 遭遇战模式的结算窗口
/// </summary>
public class ShaLuAwardsWindowController : BaseAwards
{
}
