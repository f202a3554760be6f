/*
 * During matching, reads an int count of entries, each an int tank group and an int tank count,
 * and passes the resulting list to the team matching controller.
 */
using System.Collections.Generic;

/// <summary>
/// 更新匹配用户信息
/// </summary>
public class ScUpdateUsersInfoOnMatching : NetMessageCommand
{
    /// <summary>
    /// 匹配的队伍也的信息
    /// </summary>
    private List<MatchingUserInfo> _matchingUsersList;
    /// <summary>
    /// 队伍的个数
    /// </summary>
    private int _userNum;

    public override void ReadData()
    {
        base.ReadData();
        _matchingUsersList = new List<MatchingUserInfo>();
        // _userNum is the entry count. A zero or negative value yields an empty list, because the
        // loop never runs.
        _userNum = ReadInt();
        for (int i = 0; i < _userNum; i++)
        {
            MatchingUserInfo info = new MatchingUserInfo();
            info.TankGroup = ReadInt();
            info.TankNum = ReadInt();
            _matchingUsersList.Add(info);
        }
    }

    public override bool Execut()
    {
        GameSystem.Instance.UIController.LobbyController.MainMenuController.TeamMatchingController.OnReceiveMatchingUsersInfo(_matchingUsersList);
        return true;
    }
}
