/// <summary>
/// 自由混战模式的结算窗口
/// </summary>
public class FreedomBattleAwardsWindowController : BaseAwards
{
}
