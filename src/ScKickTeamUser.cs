/// <summary>
/// 踢出队伍玩家 的请求应答
/// 此应答可以用于判断 自己是否被踢出 队伍
/// </summary>
public class ScKickTeamUser : NetMessageCommand
{
    /// <summary>
    /// 被踢玩家 ID
    /// </summary>
    public long KickedUserID;
    /// <summary>
    /// 是否成功
    /// </summary>
    public bool IsSuccess;
    /// <summary>
    /// 操作结果
    /// </summary>
    public int Result;

    public override void ReadData()
    {
        Result = ReadInt();
        if (Result == 1)
        {
            IsSuccess = true;
            KickedUserID = ReadLong();
        }
    }

    /// <summary>
    /// Acted on only for success while in the lobby; failures and replies in other states are
    /// ignored.
    /// </summary>
    public override bool Execut()
    {
        if (Result == 1 && GameSystem.Instance.CurrentGameState == GameState.Lobby)
        {
            GameSystem.Instance.UIController.LobbyController.MainMenuController.TeamBaseController.OnKickedUser(IsSuccess, KickedUserID);
        }
        return true;
    }
}
