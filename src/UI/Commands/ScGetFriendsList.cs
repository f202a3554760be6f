using System.Collections.Generic;

/// <summary>
/// 好友列表（208）的应答：人数和每个玩家
/// </summary>
public class ScGetFriendsList : FriendMessageCommand
{
    private List<PlayerModel> _playerList;

    public override void ReadData()
    {
        _playerList = ReadPlayerModelList();
    }

    public override bool Execut()
    {
        GameSystem.Instance.PlayerInfo.PlayerFriendInfo.OnReceiveFriendsList(_playerList);
        return true;
    }
}
