/// <summary>
/// Parses a join-team reply: an int result, then the room ID and a byte room type only when the
/// result is 1. Execut ends the start menu's wait-loading task before passing the result, room ID
/// and type to the team info.
/// </summary>
public class ScJoinTeam : NetMessageCommand
{
    /// <summary>
    /// 房间 ID
    /// </summary>
    public int RoomID;
    /// <summary>
    /// 房间 类型
    /// </summary>
    public byte RoomType;
    /// <summary>
    /// 操作结果
    /// </summary>
    public int Result;

    public override void ReadData()
    {
        Result = ReadInt();
        if (Result == 1)
        {
            RoomID = ReadInt();
            RoomType = ReadByte();
        }
    }

    public override bool Execut()
    {
        GameSystem.Instance.UIController.LobbyController.MainMenuController.StartMenuController.WaitLoadingTask.EndLoading();
        GameSystem.Instance.PlayerInfo.PlayerTeamBaseInfo.OnReceiveJoinTeam(Result,RoomID, RoomType);
        return true;
    }
}
