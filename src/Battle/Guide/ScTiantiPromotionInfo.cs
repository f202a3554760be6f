/// <summary>
/// 天梯战斗后的晋级状态
/// </summary>
public enum TiantiPromotionState : byte
{
    /// <summary>
    /// 可以开始晋级赛
    /// </summary>
    CanPromotion = 1,
    /// <summary>
    /// 晋级成功
    /// </summary>
    PromotionSuccess = 2,
    /// <summary>
    /// 晋级失败
    /// </summary>
    PromotionFaield = 3
}

/// <summary>
/// 推送（天梯）：这场天梯战斗的晋级结果。回到大厅后要显示的对话框排进战斗回调大厅管理器
/// </summary>
public class ScTiantiPromotionInfo : NetMessageCommand
{
    /// <summary>
    /// 晋级状态
    /// </summary>
    public TiantiPromotionState PromotionState;
    /// <summary>
    /// 战功称号 ID：晋级成功时是晋级到的称号，晋级失败时是当前的称号
    /// </summary>
    public int ExploitID;

    public override void ReadData()
    {
        PromotionState = (TiantiPromotionState)ReadByte();
        ExploitID = ReadInt();
    }

    public override bool Execut()
    {
        switch (PromotionState)
        {
            case TiantiPromotionState.CanPromotion:
                GameSystem.Instance.BattleCallbackLobbyManager.Add(new TiantiCanPromotionCallback());
                break;
            case TiantiPromotionState.PromotionSuccess:
                GameSystem.Instance.BattleCallbackLobbyManager.Add(new TiantiPromotionSuccessCallback { PromotionToExploitID = ExploitID });
                break;
            case TiantiPromotionState.PromotionFaield:
                GameSystem.Instance.BattleCallbackLobbyManager.Add(new TiantiPromotionFaieldCallback { ExploitID = ExploitID });
                break;
        }
        return true;
    }
}
