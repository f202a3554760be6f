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
    public byte TeamID2;
    public int TeamID2KillCount;

    public override void ReadData()
    {
        IsSuccess = ReadByte();
        TeamID1 = ReadByte();
        TeamID1KillCount = ReadInt();
        TeamID2 = ReadByte();
        TeamID2KillCount = ReadInt();
    }

    public override bool Execut()
    {
        GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.ShowKillCount(this);
        return true;
    }
}
