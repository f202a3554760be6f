/// <summary>
/// 从平台回到 游戏 应答
/// </summary>
public class ScGotoLobbyTeamComplate : NetMessageCommand
{
    /// <summary>
    /// 是否成功
    /// </summary>
    public bool IsSuccess;

    public int Result;

    /// <summary>
    /// The result is decoded but Execut does nothing with it.
    /// </summary>
    public override void ReadData()
    {
        Result = ReadInt();
        if (Result == 1)
        {
            IsSuccess = true;
        }
    }

    public override bool Execut()
    {

        return true;
    }
}
