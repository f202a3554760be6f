/*
 * Base readers for friend replies: ReadPlayerModel fixes the player field order, and the list and
 * result variants implement ReadData, so concrete replies only implement Execut.
 */
using System.Collections.Generic;

/// <summary>
/// 好友协议应答的基类：读取玩家信息（UID、名字、等级、在线状态、军团名、使用的坦克）
/// </summary>
public abstract class FriendMessageCommand : NetMessageCommand
{
    #region method

    protected PlayerModel ReadPlayerModel()
    {
        // The field order must match the server: long, string, int, int, string, int.
        var player = new PlayerModel();
        player.UID = ReadLong();
        player.PlayerName = ReadString();
        player.PlayerLevel = ReadInt();
        player.PlayerOnlineState = ReadInt();
        player.PlayerLegionName = ReadString();
        player.PlayerCurrentUseTank = ReadInt();
        return player;
    }

    #endregion
}

/// <summary>
/// 玩家列表的应答（搜索、申请、好友、屏蔽）：人数（int）和每个玩家
/// </summary>
public abstract class FriendListMessageCommand : FriendMessageCommand
{
    protected List<PlayerModel> PlayerList { get; private set; }

    public override void ReadData()
    {
        int count = ReadInt();
        // A count of 0 gives an empty list, never null.
        PlayerList = new List<PlayerModel>(count);
        for (int i = 0; i < count; i++)
        {
            PlayerList.Add(ReadPlayerModel());
        }
    }
}

/// <summary>
/// 对一个玩家操作的应答（删除、解除屏蔽、处理申请）：结果为 1 时带玩家 UID
/// </summary>
public abstract class FriendResultMessageCommand : FriendMessageCommand
{
    protected bool IsSuccess { get; private set; }

    protected long UID { get; private set; }

    public override void ReadData()
    {
        // Any value other than 1 is failure; then no UID is read and it stays 0.
        IsSuccess = ReadInt() == 1;
        if (IsSuccess)
        {
            UID = ReadLong();
        }
    }
}
