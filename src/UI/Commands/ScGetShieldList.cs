using System.Collections.Generic;

/// <summary>
/// 屏蔽列表（214）的应答：人数和每个玩家
/// </summary>
public class ScGetShieldList : FriendMessageCommand
{
    private List<PlayerModel> _playerList;

    public override void ReadData()
    {
        _playerList = ReadPlayerModelList();
    }

    public override bool Execut()
    {
        GameSystem.Instance.PlayerInfo.PlayerFriendInfo.OnReceiveShieldList(_playerList);
        return true;
    }
}
