/// <summary>
/// 按名字搜索玩家（200）的应答：人数和每个玩家
/// </summary>
public class ScSearchFriend : FriendListMessageCommand
{
    /// <summary>
    /// Search results from ReadData go to PlayerFriendInfo; zero matches give an empty list.
    /// </summary>
    public override bool Execut()
    {
        GameSystem.Instance.PlayerInfo.PlayerFriendInfo.OnSearchPlayer(PlayerList);
        return true;
    }
}
