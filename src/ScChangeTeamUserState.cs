/// <summary>
/// 改变玩家队伍内的状态
/// </summary>
public class ScChangeTeamUserState : NetMessageCommand
{
    /// <summary>
    /// 更改 状态 结果
    /// </summary>
    public int Result;
    /// <summary>
    /// 是否成功
    /// </summary>
    public bool IsSuccess;
    /// <summary>
    /// 是否准备 此命令 只能 0 1 进行切换，到战斗状态，不会 变为 准备状态
    /// </summary>
    private byte isToReady;

    /// <summary>
    /// The local result is not stored in Result, so that field stays 0; IsSuccess alone carries the
    /// outcome.
    /// </summary>
    public override void ReadData()
    {
        int result = ReadInt();
        if (result == 1)
        {
            IsSuccess = true;
            // On failure isToReady stays 0, which the handler receives along with false.
            isToReady = ReadByte();
        }
    }

    public override bool Execut()
    {
        GameSystem.Instance.UIController.LobbyController.MainMenuController.TeamBaseController.OnTeamUserStateChanged(IsSuccess,isToReady);
        return true;
    }
}
