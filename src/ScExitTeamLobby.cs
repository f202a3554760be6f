/// <summary>
/// 退出队伍 请求的应答
/// </summary>
public class ScExitTeamLobby : NetMessageCommand
{
    /// <summary>
    /// 是否成功
    /// </summary>
    public bool IsSuccess;

    /// <summary>
    /// Raw server result. IsSuccess becomes true only when it is 1, and both values are passed on
    /// so the team info can tell failure codes apart.
    /// </summary>
    public int Result;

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
        GameSystem.Instance.PlayerInfo.PlayerTeamBaseInfo.OnExitTeamLobby(IsSuccess,Result);
        return true;
    }
}
