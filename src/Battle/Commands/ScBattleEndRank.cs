using System.Collections.Generic;

/// <summary>
/// 推送：战斗结束的最终排名
/// </summary>
public class ScBattleEndRank : ScRecordBase, IScRecordAgreement
{
    public bool IsSuccess;
    public List<RecordItemInfo> RankList;

    public override void ReadData()
    {
        IsSuccess = ReadBool();
        RankList = ReadRecordItemInfoList();
    }

    public override bool Execut()
    {
        GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.RecordWindow.ReciveRecordAwards(this);
        return true;
    }
}
