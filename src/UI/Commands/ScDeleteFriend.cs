/// <summary>
/// 删除好友（210）的应答：结果为 1 时带玩家 UID
/// </summary>
public class ScDeleteFriend : FriendMessageCommand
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
        GameSystem.Instance.PlayerInfo.PlayerFriendInfo.OnDeleteFriend(_isSuccess, _uid);
        return true;
    }
}
