using System.Collections.Generic;

/// <summary>
/// 好友申请列表（204）的应答：人数和每个玩家
/// </summary>
public class ScGetApplyList : FriendMessageCommand
{
    private List<PlayerModel> _playerList;

    public override void ReadData()
    {
        _playerList = ReadPlayerModelList();
    }

    public override bool Execut()
    {
        GameSystem.Instance.PlayerInfo.PlayerFriendInfo.OnReceiveApplyList(_playerList);
        return true;
    }
}
