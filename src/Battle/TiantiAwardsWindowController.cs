/// <summary>
/// 天梯模式的结算窗口
/// </summary>
public class TiantiAwardsWindowController : BaseAwards
{
}
