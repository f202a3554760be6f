using System;

/// <summary>
/// 一次属性变化：新值和造成变化的玩家
/// </summary>
public class FighterInfoModel
{
    public int Value { get; set; }

    /// <summary>
    /// 造成这次变化的玩家 UID
    /// </summary>
    public long SourceUID { get; set; }
}

/// <summary>
/// 被击中的一条结果
/// </summary>
public class UserHitResultItemInfo
{
    /// <summary>
    /// 被击中的玩家 UID
    /// </summary>
    public long UserID { get; set; }

    /// <summary>
    /// 伤害值
    /// </summary>
    public int Hurt { get; set; }

    /// <summary>
    /// 飘血的类型（击中部位、暴击）
    /// </summary>
    public BloodMessageType BloodMessageType { get; set; }
}

/// <summary>
/// 战绩面板的一行数据
/// </summary>
public class RecordItemInfo
{
    public long UID { get; set; }

    /// <summary>
    /// 队伍编号
    /// </summary>
    public byte PlayerDuiWu { get; set; }

    public string PlayerName { get; set; }

    public int PlayerLevel { get; set; }

    public string PlatformName { get; set; }

    /// <summary>
    /// 总伤害
    /// </summary>
    public int TotalHurt { get; set; }

    /// <summary>
    /// 承受的总伤害
    /// </summary>
    public int TotalInfilctHarm { get; set; }

    public int KillNum { get; set; }

    public int DeathNum { get; set; }
}

/// <summary>
/// 一方的占旗信息
/// </summary>
public class OccupyInfo
{
    public byte TeamID { get; set; }

    public OccupyState State { get; set; }

    /// <summary>
    /// 预计占领成功的时间（服务器时间）
    /// </summary>
    public DateTime OccupySucessTime { get; set; }

    /// <summary>
    /// 已经占领的毫秒数
    /// </summary>
    public int OccupyProgress { get; set; }
}

/// <summary>
/// 当前坦克的属性
/// </summary>
public class TankAttributeInfo
{
    public float MoveSpeed { get; set; }
}

/// <summary>
/// 坦克当前的行动状态
/// </summary>
public class TankStatusInfo
{
    public TankActionMode TankActionMode { get; set; }

    /// <summary>
    /// 目标移动速度（1/100 单位）
    /// </summary>
    public float MoveSpeedTo { get; set; }

    /// <summary>
    /// 车身旋转速度
    /// </summary>
    public float BottomRotateSpeed { get; set; }

    /// <summary>
    /// 炮塔要转到的 y 角度
    /// </summary>
    public float TurretYRotateSpeedTo { get; set; }
}

/// <summary>
/// 战斗中的技能
/// </summary>
public interface ISkill
{
    int SkillID { get; }

    void Fire(FireParamInfo fireParamInfo);
}

/// <summary>
/// 战斗中可以被瞄准的物体
/// </summary>
public interface IBattleItem
{
    bool IsAimAble();
}

/// <summary>
/// 战斗结算奖励
/// </summary>
public interface IBattleAwards
{
    bool IsSuccess { get; }
}

/// <summary>
/// 各模式的结算奖励窗口
/// </summary>
public interface IBattleModelAwards
{
    /// <summary>
    /// 战绩面板关闭后继续结算的回调
    /// </summary>
    Action CloseWindowBack { get; set; }

    void InitUI();

    void ReciveBattleAwards(IBattleAwards battleAwards);
}

/// <summary>
/// 服务器发给战绩面板的消息（死亡、结算）
/// </summary>
public interface IScRecordAgreement
{
}
