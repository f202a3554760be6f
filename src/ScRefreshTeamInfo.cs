using System.Collections.Generic;

/// <summary>
/// 刷新队伍消息
/// 队伍 内 玩家 人员改变，如进入，离开 等 
/// 踢出 队伍 发送此命令,但队长 有单独的 踢出自定义命令
/// </summary>
public class ScRefreshTeamInfo : NetMessageCommand
{
    /// <summary>
    /// 房间 ID
    /// </summary>
    private int _roomID;
    /// <summary>
    /// 在队伍 中 队员 列表
    /// 包括 队长 
    /// </summary>
    private List<TeamUserItem> _userList;

    /// <summary>
    /// There is no result code: the full member list, including the leader, is always sent and
    /// replaces the old one.
    /// </summary>
    public override void ReadData()
    {
        _roomID = ReadInt();
        int size = ReadInt();
        _userList = new List<TeamUserItem>();
        for (int i = 0; i < size; i++)
        {
            TeamUserItem teamUserItem = new TeamUserItem();
            teamUserItem.UserID = ReadLong();
            teamUserItem.EquippedTankID = ReadInt();
            // Leader flag is a byte where only 1 means true.
            teamUserItem.IsTeamLeader = ReadByte() == 1?true:false;
            teamUserItem.UserNickName = ReadString();
            teamUserItem.UserLevel = ReadInt();
            teamUserItem.State = (UserTeamState)ReadByte();
            // Per member: long ID, int tank, byte leader flag, string name, int level, byte state,
            // int team index.
            teamUserItem.TeamIndex = ReadInt();
            _userList.Add(teamUserItem);
        }
    }

    public override bool Execut()
    {
        GameSystem.Instance.PlayerInfo.PlayerTeamBaseInfo.OnRefreshTeamInfo(_roomID, _userList);
        return true;
    }
}
