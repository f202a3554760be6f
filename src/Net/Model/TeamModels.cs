/*
 * Data carriers for teams and matching. They cover the chosen match mode and its wait, team
 * members, players who can be invited, group sizes while matching, and the final match roster. The
 * roster also carries each player's skills, tech, loading progress and titles.
 */
using System.Collections.Generic;

/// <summary>
/// 匹配模式信息，如匹配模式、预计等待时间
/// </summary>
public class MatchModeInfo
{
    public MatchMode MatchMode { get; set; }
    /// <summary>
    /// 匹配等待时间（秒）
    /// </summary>
    public int MatchWaitTime { get; set; }
}

/// <summary>
/// 队伍中的一名队员（包括队长）
/// </summary>
public class TeamUserItem
{
    public long UserID { get; set; }
    public int EquippedTankID { get; set; }
    /// <summary>
    /// The team leader also appears among the members with this flag set.
    /// </summary>
    public bool IsTeamLeader { get; set; }
    public string UserNickName { get; set; }
    public int UserLevel { get; set; }
    public UserTeamState State { get; set; }
    public int TeamIndex { get; set; }
}

/// <summary>
/// 可以邀请进队伍的玩家
/// </summary>
public class InviteableUserItem
{
    public long UserID { get; set; }
    public string UserNickName { get; set; }
    public int UserLevel { get; set; }
    public int EquippedTankTemplateID { get; set; }
    /// <summary>
    /// 军团名
    /// </summary>
    public string JuntuanName { get; set; }
    public FriendState FriendState { get; set; }
    /// <summary>
    /// 所在的邀请列表页面
    /// </summary>
    public InviteListMode InviteListMode { get; set; }
}

/// <summary>
/// 匹配中的一个坦克组的人数
/// </summary>
public class MatchingUserInfo
{
    public int TankGroup { get; set; }
    /// <summary>
    /// Number of tanks currently matched in this group.
    /// </summary>
    public int TankNum { get; set; }
}

/// <summary>
/// 匹配到的玩家可用的技能及次数
/// </summary>
public class MatchedUserSkillInfo
{
    public int SkillID { get; set; }
    /// <summary>
    /// Held in a byte, so the count ranges from 0 to 255.
    /// </summary>
    public byte CanUsedCount { get; set; }
}

/// <summary>
/// 匹配完成后对战名单中的一名玩家（包括机器人）
/// </summary>
public class TeamMatchedUserItem
{
    public long UserID { get; set; }
    public int TankTemplateID { get; set; }
    public int TankResTemplateID { get; set; }
    public string UserNickName { get; set; }
    public int UserLevel { get; set; }
    /// <summary>
    /// 军衔称号（夺旗、混战、遭遇战、守卫荣耀）
    /// </summary>
    public int MilitrayTemplateID { get; set; }
    /// <summary>
    /// 战功称号（天梯）
    /// </summary>
    public int ExpoitTemplateID { get; set; }
    /// <summary>
    /// 加载进度条上的特效
    /// </summary>
    public int ExpotTemplateIDInLoading { get; set; }
    public string LegionName { get; set; }
    public PlayerLoadingState LoadingState { get; set; }
    /// <summary>
    /// 加载战场的进度 0-100（ScLoadingComplate 更新）
    /// </summary>
    public byte LoadingProgress { get; set; }
    public PlayerType PlayerType { get; set; }
    /// <summary>
    /// Team as a single byte, the same form as DefenseWaveMonsterItem.UserTeam.
    /// </summary>
    public byte UserTeam { get; set; }
    /// <summary>
    /// 坦克部件等级总和
    /// </summary>
    public int UserPartTotal { get; set; }
    /// <summary>
    /// 1 时显示平台名
    /// </summary>
    public byte IsShowPlatformName { get; set; }
    public string StrPlatformName { get; set; }
    /// <summary>
    /// Unlike DefenseWaveMonsterItem, both lists here are settable and stay null until assigned.
    /// </summary>
    public List<MatchedUserSkillInfo> MatchedUserSkillInfoList { get; set; }
    public List<int> TechIDList { get; set; }
}
