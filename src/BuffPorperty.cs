/// <summary>
/// Stored and table data hold these numbers, so never renumber; None=0, Life=1, SheSu=2 follow
/// implicitly, others are fixed.
/// </summary>
public enum BuffPorperty
{
    /// <summary>
    /// 无
    /// </summary>
    None,

    /// <summary>
    /// 生命
    /// </summary>
    Life,

    /// <summary>
    /// 射速
    /// </summary>
    SheSu,

    /// <summary>
    /// 移动
    /// </summary>
    Speed = 4,

    /// <summary>
    /// 攻击
    /// </summary>
    Attack = 5,

    /// <summary>
    /// 暴击率
    /// </summary>
    Baoji = 9,

    /// <summary>
    /// 射程
    /// </summary>
    SheCheng = 11,

    //生命上限
    LifeLimit = 16,
}
