/// <summary>
/// 好友申请列表（204）的应答：人数和每个玩家
/// </summary>
public class ScGetApplyList : FriendListMessageCommand
{
    /// <summary>
    /// Passes on the list ReadData built; empty when the count was 0.
    /// </summary>
    public override bool Execut()
    {
        GameSystem.Instance.PlayerInfo.PlayerFriendInfo.OnReceiveApplyList(PlayerList);
        return true;
    }
}
