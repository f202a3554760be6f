/// <summary>
/// 好友列表（208）的应答：人数和每个玩家
/// </summary>
public class ScGetFriendsList : FriendListMessageCommand
{
    /// <summary>
    /// Passes the list ReadData built to PlayerFriendInfo; empty when the count was 0.
    /// </summary>
    public override bool Execut()
    {
        GameSystem.Instance.PlayerInfo.PlayerFriendInfo.OnReceiveFriendsList(PlayerList);
        return true;
    }
}
