/// <summary>
/// 芯片仓库界面的打开方式
/// </summary>
public enum OperationType
{
    /// <summary>
    /// 查看芯片库
    /// </summary>
    ChipLibrary,

    /// <summary>
    /// 选择芯片替换已装备的芯片
    /// </summary>
    Replace
}

/// <summary>
/// 玩家芯片库中的一块芯片
/// </summary>
public class chipStoreModel
{
    /// <summary>
    /// 服务器上这块芯片的 ID
    /// </summary>
    public int SeverID;

    /// <summary>
    /// 芯片的种类 ID
    /// </summary>
    public int ChipId;

    /// <summary>
    /// 名字的词表键
    /// </summary>
    public string Name;

    public int Level;

    /// <summary>
    /// 属性描述的词表键，{0} 为属性值
    /// </summary>
    public string Dis;

    /// <summary>
    /// 升级效果描述的词表键，{0} 为每级增加的值
    /// </summary>
    public string Dis_add;

    /// <summary>
    /// 芯片的属性类型
    /// </summary>
    public int Chip_type;

    /// <summary>
    /// 数值的显示方式（整数的字符串）：1 为数值，其它为万分比
    /// </summary>
    public string Value_type;
}

/// <summary>
/// 抽芯片得到的一块芯片
/// </summary>
public class ChipAwardInfo
{
    public chipStoreModel Chip;
}
