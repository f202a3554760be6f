/// <summary>
/// 处理好友申请（206）的应答：结果为 1 时带申请人 UID 和处理结果（2 同意，3 拒绝）
/// </summary>
public class ScDealApplyFriend : FriendResultMessageCommand
{
    private int _dealResult;

    public override void ReadData()
    {
        // The base reads the result and UID; the deal result follows only on success and otherwise
        // stays 0, as does the UID.
        base.ReadData();
        if (IsSuccess)
        {
            _dealResult = ReadInt();
        }
    }

    public override bool Execut()
    {
        GameSystem.Instance.PlayerInfo.PlayerFriendInfo.OnDealApply(IsSuccess, UID, _dealResult);
        return true;
    }
}
