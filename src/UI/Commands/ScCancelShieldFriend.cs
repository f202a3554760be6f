/// <summary>
/// 解除屏蔽（216）的应答：结果为 1 时带玩家 UID
/// </summary>
public class ScCancelShieldFriend : FriendMessageCommand
{
    private bool _isSuccess;
    private long _uid;

    public override void ReadData()
    {
        _isSuccess = ReadInt() == 1;
        if (_isSuccess)
        {
            _uid = ReadLong();
        }
    }

    public override bool Execut()
    {
        GameSystem.Instance.PlayerInfo.PlayerFriendInfo.OnCancelShield(_isSuccess, _uid);
        return true;
    }
}
