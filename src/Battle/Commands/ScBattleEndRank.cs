/// <summary>
/// 推送：战斗结束的最终排名（内容与查看战绩的应答相同）
/// </summary>
public class ScBattleEndRank : ScGetBattleRank, IScRecordAgreement
{
    /// <summary>
    /// Reads the same rank data as ScGetBattleRank but sends it to the record window's awards path.
    /// </summary>
    public override bool Execut()
    {
        GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.RecordWindow.ReciveRecordAwards(this);
        return true;
    }
}
