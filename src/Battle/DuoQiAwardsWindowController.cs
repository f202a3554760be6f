/// <summary>
/// 夺旗模式的结算窗口
/// </summary>
public class DuoQiAwardsWindowController : BaseAwards
{
}
