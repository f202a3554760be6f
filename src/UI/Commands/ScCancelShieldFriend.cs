/// <summary>
/// 解除屏蔽（216）的应答：结果为 1 时带玩家 UID
/// </summary>
public class ScCancelShieldFriend : FriendResultMessageCommand
{
    public override bool Execut()
    {
        // Passes the success flag and UID inherited from the base command to the player's friend
        // info.
        GameSystem.Instance.PlayerInfo.PlayerFriendInfo.OnCancelShield(IsSuccess, UID);
        return true;
    }
}
