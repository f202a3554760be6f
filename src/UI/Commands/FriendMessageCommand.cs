using System.Collections.Generic;

/// <summary>
/// 好友协议应答的基类：读取玩家信息（UID、名字、等级、在线状态、军团名、使用的坦克）
/// </summary>
public abstract class FriendMessageCommand : NetMessageCommand
{
    #region method

    protected PlayerModel ReadPlayerModel()
    {
        var player = new PlayerModel();
        player.UID = ReadLong();
        player.PlayerName = ReadString();
        player.PlayerLevel = ReadInt();
        player.PlayerOnlineState = ReadInt();
        player.PlayerLegionName = ReadString();
        player.PlayerCurrentUseTank = ReadInt();
        return player;
    }

    /// <summary>
    /// 人数（int）和每个玩家
    /// </summary>
    protected List<PlayerModel> ReadPlayerModelList()
    {
        int count = ReadInt();
        var playerList = new List<PlayerModel>(count);
        for (int i = 0; i < count; i++)
        {
            playerList.Add(ReadPlayerModel());
        }
        return playerList;
    }

    #endregion
}
