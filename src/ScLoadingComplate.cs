/// <summary>
/// 更新加载战场进度
/// </summary>
public class ScLoadingComplate : NetMessageCommand
{
    /// <summary>
    /// 玩家UID
    /// </summary>
    public long UID;
    /// <summary>
    /// 当前 加载 进度 值 0-100
    /// </summary>
    public byte LoadingProgress;

    public override void ReadData()
    {
        // Progress is one byte, documented as 0 to 100.
        base.ReadData();
        UID = ReadLong();
        LoadingProgress = ReadByte();
    }

    public override bool Execut()
    {
        GameSystem.Instance.PlayerInfo.OnReceivePlayerLoadingComplate(UID, LoadingProgress);
        return true;
    }
}
