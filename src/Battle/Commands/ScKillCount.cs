/// <summary>
/// 推送：两队的击杀数
/// </summary>
public class ScKillCount : NetMessageCommand
{
    /// <summary>
    /// 1 为成功
    /// </summary>
    public byte IsSuccess;
    public byte TeamID1;
    public int TeamID1KillCount;
    public int TeamID2KillCount;

    public override void ReadData()
    {
        IsSuccess = ReadByte();
        TeamID1 = ReadByte();
        TeamID1KillCount = ReadInt();
        // The second team's id is read and discarded to keep the stream aligned; only team one's
        // id and both kill counts are kept.
        ReadByte(); // 第二队的队伍号
        TeamID2KillCount = ReadInt();
    }

    public override bool Execut()
    {
        GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.ShowKillCount(this);
        return true;
    }
}
