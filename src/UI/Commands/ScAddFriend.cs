/// <summary>
/// 发出好友申请（202）的应答：结果为 1 时成功
/// </summary>
public class ScAddFriend : FriendMessageCommand
{
    private bool _isSuccess;

    public override void ReadData()
    {
        // Any value other than 1 counts as failure; no further fields follow.
        _isSuccess = ReadInt() == 1;
    }

    public override bool Execut()
    {
        // 从聊天加好友时显示了等待界面
        GameSystem.Instance.UIController.LobbyController.MainMenuController.StartMenuController.WaitLoadingTask.EndLoading();
        // Loading is ended before the result is handled, on failure too.
        GameSystem.Instance.PlayerInfo.PlayerFriendInfo.OnAddFriend(_isSuccess);
        return true;
    }
}
