/// <summary>
/// 守卫荣耀的结算窗口：基地被摧毁时等爆炸播完再结算
/// </summary>
public class DefendGloryAwardsWindowController : BaseAwards
{
    public override void ReciveBattleAwards(IBattleAwards battleAwards)
    {
        // Only the defense mode has this controller, so in other cases the check below falls
        // through.
        DefenseBaseBattleController defenseBase = GameSystem.Instance.CurGameLevelInfo.BattleController.DefenseBaseBattleController;
        if (defenseBase)
        {
            // Results are deferred: the base handling runs inside the callback, after the base
            // explosion is done.
            defenseBase.OnReciveBattleAwards(() => base.ReciveBattleAwards(battleAwards));
        }
        else
        {
            base.ReciveBattleAwards(battleAwards);
        }
    }
}
