/// <summary>
/// 删除好友（210）的应答：结果为 1 时带玩家 UID
/// </summary>
public class ScDeleteFriend : FriendResultMessageCommand
{
    public override bool Execut()
    {
        GameSystem.Instance.PlayerInfo.PlayerFriendInfo.OnDeleteFriend(IsSuccess, UID);
        return true;
    }
}
