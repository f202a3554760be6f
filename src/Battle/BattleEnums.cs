/// <summary>
/// 战斗中玩家的属性类型（奖励表里也用这些编号，按 byte 传输）
/// </summary>
public enum FighterPropsType : byte
{
    None = 0,
    Diamond = 1,
    Coin = 2,
    Experience = 3,
    Honor = 4,
    OilCount = 5,
    Score = 6,
    /// <summary>
    /// 当前生命
    /// </summary>
    HPCurrent = 7,
    /// <summary>
    /// 生命上限
    /// </summary>
    HPMax = 8
}

/// <summary>
/// 飘血数字的类型，决定用哪个飘字预设
/// </summary>
public enum BloodMessageType : byte
{
    None = 0,
    Normal = 1,
    FrontAmor = 2,
    SideAmor = 3,
    BackAmor = 4,
    Baoji = 5,
    Jiaxue = 6
}

/// <summary>
/// 战斗中的系统消息样式
/// </summary>
public enum SystemMessageType : byte
{
    None = 0,
    BattleMessage1 = 1,
    BattleMessage2 = 2,
    BattleMessage3 = 3,
    BattleMessage4 = 4
}

/// <summary>
/// 战绩面板打开时的状态
/// </summary>
public enum OpenRecordState
{
    None,
    Battle,
    Death,
    Awards
}

/// <summary>
/// 当前玩家在战斗中的状态：PlayerOffLive 表示已经离开战斗（死亡等待复活）
/// </summary>
public enum BattleOverMode
{
    None,
    PlayerOffLive
}

/// <summary>
/// 瞄准模式
/// </summary>
public enum AimMode
{
    None,
    NormalAim,
    MediumAim
}

/// <summary>
/// 玩家坦克的显示状态
/// </summary>
public enum PlayerVisibleState
{
    None,
    Visible,
    Hidden,
    Translucent
}

/// <summary>
/// 生死状态
/// </summary>
public enum LiveMode
{
    Live,
    Dead
}

/// <summary>
/// 占旗状态
/// </summary>
public enum OccupyState : byte
{
    BeginOccupy = 1,
    PauseOccupy = 2,
    OccupySuccess = 3
}

/// <summary>
/// 属性状态的变化
/// </summary>
public enum PropertyStateChange
{
}

/// <summary>
/// 天梯战斗后的晋级状态（天梯的战斗奖励带回）
/// </summary>
public enum TiantiPromotionState : byte
{
    /// <summary>
    /// 可以开始晋级赛
    /// </summary>
    CanPromotion = 1,
    /// <summary>
    /// 晋级成功
    /// </summary>
    PromotionSuccess = 2,
    /// <summary>
    /// 晋级失败
    /// </summary>
    PromotionFaield = 3
}
