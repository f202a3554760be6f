/*
 * Plain data carriers for battle messages: movement state per player, a fighter that adds tank and
 * health to that state, fire parameters with their missiles, and Guard Glory wave timing and
 * monsters.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 一名玩家的坦克动作（移动同步）
/// </summary>
public class UserActionInfo
{
    public long UserID { get; set; }
    public TankActionMode TankActionMode { get; set; }
    public float MoveSpeed { get; set; }
    /// <summary>
    /// Only X and Z are carried, which is a position on the ground plane.
    /// </summary>
    public float PosX { get; set; }
    public float PosZ { get; set; }
    /// <summary>
    /// Hull facing is given as an X/Z pair rather than an angle; the turret uses the same scheme
    /// below.
    /// </summary>
    public float BottomForwardPosX { get; set; }
    public float BottomForwardPosZ { get; set; }
    public float TurretForwardPosX { get; set; }
    public float TurretForwardPosZ { get; set; }
    public float BottomRotateSpeed { get; set; }
    public float TurretYRotateSpeedTo { get; set; }
}

/// <summary>
/// 进入战场的一名玩家：动作信息加坦克与生命
/// </summary>
public class UserFighterInfo : UserActionInfo
{
    public int TankTemplateID { get; set; }
    public int TankResTemplateID { get; set; }
    public int CurrentHP { get; set; }
    public int UserMaxHP { get; set; }
    /// <summary>
    /// 射程
    /// </summary>
    public int AttackDistance { get; set; }
}

/// <summary>
/// 一次开火的参数
/// </summary>
public class FireParamInfo
{
    public Vector3 FirePos { get; set; }
    public Vector3 FireTargetPos { get; set; }
    public int FireBarrelIndex { get; set; }
    public int FireSkill { get; set; }
    public string ShotID { get; set; }
    /// <summary>
    /// 开火的玩家（不发送给服务器）
    /// </summary>
    public long FireUserID { get; set; }
    /// <summary>
    /// Settable list that stays null until it is assigned.
    /// </summary>
    public List<Net.Model.MissileFireParamInfo> MissileFireParamInfoList { get; set; }
}

/// <summary>
/// 守卫荣耀一个波次的开始时间
/// </summary>
public class DefenseWaveTimeInfo
{
    public int WaveIndex { get; set; }
    /// <summary>
    /// Counted from the time DefenseWaveManager receives the wave times, not from the start of the
    /// battle.
    /// </summary>
    public int WaveBeginTimeSeccond { get; set; }
}

/// <summary>
/// 守卫荣耀即将到达的一只怪物
/// </summary>
public class DefenseWaveMonsterItem
{
    /// <summary>
    /// Both lists are created with the item and exposed through getter-only properties, so callers
    /// fill them but cannot replace them or find them null.
    /// </summary>
    private readonly List<MatchedUserSkillInfo> _matchedUserSkillInfoList = new List<MatchedUserSkillInfo>();
    private readonly List<int> _techIDList = new List<int>();

    public int TankTemplateID { get; set; }
    public int TankResTemplateID { get; set; }
    public string UserNickName { get; set; }
    public int UserLevel { get; set; }
    /// <summary>
    /// 段位
    /// </summary>
    public int UserDuanwei { get; set; }
    public byte UserTeam { get; set; }
    public PlayerType PlayerType { get; set; }
    public int Wave { get; set; }

    public List<MatchedUserSkillInfo> MatchedUserSkillInfoList
    {
        get { return _matchedUserSkillInfoList; }
    }

    public List<int> TechIDList
    {
        get { return _techIDList; }
    }
}
