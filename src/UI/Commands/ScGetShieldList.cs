/// <summary>
/// 屏蔽列表（214）的应答：人数和每个玩家
/// </summary>
public class ScGetShieldList : FriendListMessageCommand
{
    /// <summary>
    /// The shield list from ReadData goes to PlayerFriendInfo; empty, not null, for a count of 0.
    /// </summary>
    public override bool Execut()
    {
        GameSystem.Instance.PlayerInfo.PlayerFriendInfo.OnReceiveShieldList(PlayerList);
        return true;
    }
}
