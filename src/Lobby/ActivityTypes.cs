/// <summary>
/// 活动的状态（0无效，1有效或者条件已达到，2未达到，3完成，5没有）
/// </summary>
public enum ActivityState
{
    Invalid = 0,
    TiaoJianReach = 1,
    TiaoJianNoReach = 2,
    Complete = 3,
    None = 5
}

/// <summary>
/// 活动组，即 t_activity_templete.activity_group
/// </summary>
public enum AvtivityGroupType
{
    None,

    /// <summary>
    /// 多倍收益
    /// </summary>
    MultifoldProfit,

    /// <summary>
    /// 夺旗模式开放
    /// </summary>
    GetFlagActity,

    /// <summary>
    /// 杀戮模式开放
    /// </summary>
    ShaLuActity,

    /// <summary>
    /// 天梯模式开放
    /// </summary>
    TianTiActity
}

/// <summary>
/// 活动详情面板的样式，即 t_activity_new_templete.show_type
/// </summary>
public enum ActivityPanelStyle
{
    None,
    TaskStyle,
    TextStyle,
    OilStyle
}

/// <summary>
/// 活动标签上的角标，即 t_activity_new_templete.tips
/// </summary>
public enum ActivityLeftTabTagType
{
    None,
    Hot,
    New
}
