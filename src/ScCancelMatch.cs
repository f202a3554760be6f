/// <summary>
/// 取消队伍匹配请求的应答
/// </summary>
public class ScCancelMatch : NetMessageCommand
{
    /// <summary>
    /// 是否 成功 取消 队伍等待 匹配
    /// </summary>
    public bool IsCancel;
    /// <summary>
    /// 玩家 原始 房间ID
    /// </summary>
    public int RoomID;

    /// <summary>
    /// Both fields are always read, whatever the cancel outcome.
    /// </summary>
    public override void ReadData()
    {
        IsCancel = ReadBool();
        RoomID = ReadInt();
        base.ReadData();
    }

    public override bool Execut()
    {
        GameSystem.Instance.UIController.LobbyController.MainMenuController.TeamMatchingController.OnCancelMatch(IsCancel, RoomID);
        return true;
    }
}
