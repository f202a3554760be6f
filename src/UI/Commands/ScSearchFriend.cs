using System.Collections.Generic;

/// <summary>
/// 按名字搜索玩家（200）的应答：人数和每个玩家
/// </summary>
public class ScSearchFriend : FriendMessageCommand
{
    private List<PlayerModel> _playerList;

    public override void ReadData()
    {
        _playerList = ReadPlayerModelList();
    }

    public override bool Execut()
    {
        GameSystem.Instance.PlayerInfo.PlayerFriendInfo.OnSearchPlayer(_playerList);
        return true;
    }
}
