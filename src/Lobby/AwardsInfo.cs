/// <summary>
/// 奖励的种类
/// </summary>
public enum AwardType
{
    /// <summary>
    /// 属性（金币、钻石、经验、荣誉…），TypeID 为属性类型
    /// </summary>
    Property,

    /// <summary>
    /// 道具，TypeID 为道具模板 ID
    /// </summary>
    DaoJv,

    /// <summary>
    /// 芯片，TypeID 为芯片 ID
    /// </summary>
    Chip
}

/// <summary>
/// 一项奖励：种类、种类中的 ID、数量
/// </summary>
public class AwardsInfo
{
    public AwardType AwardType { get; set; }

    public int TypeID { get; set; }

    public int Number { get; set; }
}
