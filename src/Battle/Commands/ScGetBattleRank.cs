/*
 * Reads a success flag and the rank rows and hands both to the record window; ScBattleEndRank
 * reuses this reading and changes only the delivery.
 */
using System.Collections.Generic;

/// <summary>
/// 查看战绩（1011）的应答：打开战绩面板
/// </summary>
public class ScGetBattleRank : ScRecordBase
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
        GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.RecordWindow.ReciveRecordData(IsSuccess, RankList);
        return true;
    }
}
