/// <summary>
/// 屏蔽玩家（212）的应答：结果为 1 时带被屏蔽的玩家
/// </summary>
public class ScShieldFriend : FriendMessageCommand
{
    private bool _isSuccess;
    private PlayerModel _shieldPlayer;

    public override void ReadData()
    {
        // Any value other than 1 is failure, and no player follows.
        _isSuccess = ReadInt() == 1;
        if (_isSuccess)
        {
            _shieldPlayer = ReadPlayerModel();
        }
    }

    public override bool Execut()
    {
        // On failure _shieldPlayer stays null and null is passed on.
        GameSystem.Instance.PlayerInfo.PlayerFriendInfo.OnShieldFriend(_isSuccess, _shieldPlayer);
        return true;
    }
}
