/// <summary>
/// 处理好友申请（206）的应答：结果为 1 时带申请人 UID 和处理结果（2 同意，3 拒绝）
/// </summary>
public class ScDealApplyFriend : FriendMessageCommand
{
    private bool _isSuccess;
    private long _uid;
    private int _dealResult;

    public override void ReadData()
    {
        _isSuccess = ReadInt() == 1;
        if (_isSuccess)
        {
            _uid = ReadLong();
            _dealResult = ReadInt();
        }
    }

    public override bool Execut()
    {
        GameSystem.Instance.PlayerInfo.PlayerFriendInfo.OnDealApply(_isSuccess, _uid, _dealResult);
        return true;
    }
}
