/// <summary>
/// 天梯模式的结算窗口：按晋级结果排下回到大厅后要执行的回调
/// </summary>
public class TiantiAwardsWindowController : BaseAwards
{
    #region method

    public override void ReciveBattleAwards(IBattleAwards battleAwards)
    {
        // The base handling runs before any promotion callback is queued.
        base.ReciveBattleAwards(battleAwards);

        // The cast assumes the awards object is a ScBattleAwards; any other IBattleAwards throws
        // InvalidCastException.
        ScBattleAwards awards = (ScBattleAwards)battleAwards;
        // Each listed state queues exactly one callback, and any other state queues nothing.
        switch (awards.TiantiPromotionState)
        {
            case TiantiPromotionState.CanPromotion:
                GameSystem.Instance.BattleCallbackLobbyManager.Add(new TiantiCanPromotionCallback());
                break;
            case TiantiPromotionState.PromotionSuccess:
                GameSystem.Instance.BattleCallbackLobbyManager.Add(new TiantiPromotionSuccessCallback { PromotionToExploitID = awards.ExploitID });
                break;
            case TiantiPromotionState.PromotionFaield:
                GameSystem.Instance.BattleCallbackLobbyManager.Add(new TiantiPromotionFaieldCallback { ExploitID = awards.ExploitID });
                break;
        }
    }

    #endregion
}
