/// <summary>
/// 匹配模式（模板 t_playmodel_templete.modelType 按此取值）
/// </summary>
public enum MatchMode
{
    None,
    /// <summary>
    /// 夺旗
    /// </summary>
    GetFlagMatch,
    /// <summary>
    /// 混战（杀戮）
    /// </summary>
    HunZhanMatch,
    /// <summary>
    /// 遭遇战
    /// </summary>
    ZaoYuMatch,
    /// <summary>
    /// 守卫荣耀
    /// </summary>
    GuardGlory,
    /// <summary>
    /// 天梯
    /// </summary>
    TianTiMatch,
    /// <summary>
    /// 新手引导的虚拟匹配
    /// </summary>
    VirtualNewMatch,
    Dynamic,
    /// <summary>
    /// 闪电战
    /// </summary>
    ShanDianMatch
}

/// <summary>
/// 战斗模式（模板 t_playmodel_templete.pvType 按此取值）
/// </summary>
public enum PlayModeType
{
    None,
    PVPPlayMode,
    PVEPlayMode,
    EDPlayMode
}

/// <summary>
/// PVE 难度等级，PVP 房间为 None
/// </summary>
public enum PVEDifficultyLevel
{
    None,
    Simple,
    Middle,
    Advanced
}

/// <summary>
/// 邀请列表的页面（也是加入队伍的途径）
/// </summary>
public enum InviteListMode
{
    None,
    /// <summary>
    /// 招募
    /// </summary>
    Recruitment
}

/// <summary>
/// 可邀请玩家的好友状态（服务器发来的一个字节）
/// </summary>
public enum FriendState
{
}

/// <summary>
/// 战斗中玩家的类型：玩家或怪物（机器人、守卫荣耀的怪物）
/// </summary>
public enum PlayerType
{
    Actor,
    Monster,
    MonsterBoss
}

/// <summary>
/// 匹配名单中玩家加载战场的状态
/// </summary>
public enum PlayerLoadingState
{
    Loading,
    Complate
}
