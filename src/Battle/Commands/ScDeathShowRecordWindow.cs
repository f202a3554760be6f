/*
 * Reads a success flag and the record rows, then passes the whole message to the record window's
 * death handler.
 */
using System.Collections.Generic;

/// <summary>
/// 推送：当前玩家死亡，打开带复活倒计时的战绩面板
/// </summary>
public class ScDeathShowRecordWindow : ScRecordBase, IScRecordAgreement
{
    public bool IsSuccess;
    public List<RecordItemInfo> RecordItemInfoList;

    public override void ReadData()
    {
        IsSuccess = ReadBool();
        RecordItemInfoList = ReadRecordItemInfoList();
    }

    public override bool Execut()
    {
        GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.RecordWindow.ReciveRecordDeath(this);
        return true;
    }
}
