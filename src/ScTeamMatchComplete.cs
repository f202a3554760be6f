/*
 * Parses the server's match-found message and hands it to the team info. ReadData reads the map,
 * battle ID, match mode, PVE difficulty, a byte-counted list of matched users and a byte-counted
 * list of scene item IDs. Execut forwards everything to OnTeamMatchSuccess, deferring the call by
 * one second when this message follows ScBeginTeamMatch's reply within 1000 ms.
 */
using System;
using System.Collections.Generic;


/// <summary>
/// 队伍匹配完成的应答
/// </summary>
public class ScTeamMatchComplete : NetMessageCommand
{
    /// <summary>
    /// 匹配后 战斗 开始的地图ID
    /// </summary>
    public int MapID;
    /// <summary>
    /// 战场 ID
    /// </summary>
    public int BattleID;
    /// <summary>
    /// 匹配模式
    /// </summary>
    public MatchMode MatchMode;
    /// <summary>
    /// PVE 难度等级
    /// </summary>
    public int PVEDifficultyLevel;
    /// <summary>
    /// Receive time of the last match-complete message, compared against ScBeginTeamMatch.LastTime
    /// in Execut.
    /// </summary>
    public static System.DateTime LastTime = System.DateTime.Now;
    /// <summary>
    /// 队伍匹配 的 用户 列表
    /// </summary>
    private List<TeamMatchedUserItem> _userList;
    public List<int> SceneItemList;
    /// <summary>
    /// 队伍 匹配 的 用户列表
    /// </summary>
    public List<TeamMatchedUserItem> UserList
    {
        get { if(_userList==null){_userList=new List<TeamMatchedUserItem>();} return _userList; }
    }

    public override void ReadData()
    {
        SceneItemList = new List<int>();
        MapID = ReadInt();
        BattleID = ReadInt();
        MatchMode=(MatchMode)ReadByte();
        PVEDifficultyLevel = ReadInt();
        byte size = ReadByte();
        for (int i = 0; i < size; i++)
        {
            TeamMatchedUserItem teamMatchedUserItem = new TeamMatchedUserItem();
            teamMatchedUserItem.UserID = ReadLong();
            teamMatchedUserItem.TankTemplateID = ReadInt();
            teamMatchedUserItem.TankResTemplateID = ReadInt();
            teamMatchedUserItem.UserNickName = ReadString();
            teamMatchedUserItem.UserLevel =ReadInt();
            // The mode selects one optional int per user. GetFlagMatch, HunZhanMatch, ZaoYuMatch
            // and GuardGlory read MilitrayTemplateID, and TianTiMatch reads ExpoitTemplateID.
            // None, VirtualNewMatch and any unlisted mode read nothing, so later fields line up
            // only if both sides agree on the mode.
            switch (MatchMode)
            {
                case MatchMode.None:
                    break;
                case MatchMode.GetFlagMatch:
                case MatchMode.HunZhanMatch:
                case MatchMode.ZaoYuMatch:
                case MatchMode.GuardGlory:
                    teamMatchedUserItem.MilitrayTemplateID = ReadInt();
                    break;
                case MatchMode.TianTiMatch:
                    teamMatchedUserItem.ExpoitTemplateID= ReadInt();    //战功称号 现在已经没有了 
                    break;
                case MatchMode.VirtualNewMatch:
                    break;
            }
            teamMatchedUserItem.ExpotTemplateIDInLoading = ReadInt();  //玩家装备的进度条特效，默认没有传输 爆仓特效
            teamMatchedUserItem.LegionName = ReadString();

            teamMatchedUserItem.LoadingState = (PlayerLoadingState)ReadByte();
            // Only a robot flag is sent: a robot becomes PlayerType.Monster and anyone else
            // becomes PlayerType.Actor.
            bool isRobot = ReadBool();  //匹配到的是否为 机器人
            if (isRobot)
            {
                teamMatchedUserItem.PlayerType = PlayerType.Monster;
            }
            else
            {
                teamMatchedUserItem.PlayerType = PlayerType.Actor;
            }
            teamMatchedUserItem.UserTeam = ReadByte();
            teamMatchedUserItem.UserPartTotal=ReadInt();
            //平台信息 开始
            teamMatchedUserItem.IsShowPlatformName = ReadByte();
            teamMatchedUserItem.StrPlatformName = ReadString();
            //平台信息 结束
            teamMatchedUserItem.MatchedUserSkillInfoList = new List<MatchedUserSkillInfo>();
            // Skill and tech counts are one byte each, so each list holds at most 255 entries.
            // Both lists are created fresh for every user.
            byte skillSize = ReadByte();
            for (int s = 0; s < skillSize; s++)
            {
                MatchedUserSkillInfo skillInfo = new MatchedUserSkillInfo();
                skillInfo.SkillID = ReadInt();
                skillInfo.CanUsedCount = ReadByte();
                teamMatchedUserItem.MatchedUserSkillInfoList.Add(skillInfo);
            }

            byte techSize = ReadByte();
            teamMatchedUserItem.TechIDList = new List<int>();
            for (int t = 0; t < techSize; t++)
            {
                teamMatchedUserItem.TechIDList.Add(ReadInt());
            }

            UserList.Add(teamMatchedUserItem);
        }
        // Scene item IDs follow all the users. The list was created at the start of ReadData, so
        // it is empty, not null, when the count is zero.
        byte sceneItemCount = ReadByte();
        for (int j = 0; j < sceneItemCount; j++)
        {
            int sceneItemID = ReadInt();
            SceneItemList.Add(sceneItemID);
        }
    }

    public override bool Execut()
    {
        LastTime = System.DateTime.Now;
        // For example, a begin reply at 10.0 s and a match at 10.4 s give 400 ms, so the call is
        // deferred one second through WaitCallBack. A match at 11.5 s runs at once.
        if ((LastTime - ScBeginTeamMatch.LastTime).TotalMilliseconds > 1000)
        {
            GameSystem.Instance.PlayerInfo.PlayerTeamBaseInfo.OnTeamMatchSuccess(MapID, MatchMode, PVEDifficultyLevel,  BattleID, UserList,SceneItemList);
        }
        else
        {
            // The lambda captures this command, so it passes these same parsed fields when it
            // fires a second later.
            GameSystem.Instance.GameBaseController.WaitCallBack(1f, () =>
            {
                GameSystem.Instance.PlayerInfo.PlayerTeamBaseInfo.OnTeamMatchSuccess(MapID, MatchMode, PVEDifficultyLevel, BattleID, UserList,SceneItemList); 
            });
        }

        return true;
    }
}
