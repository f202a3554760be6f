/// <summary>
/// 道具种类，即 t_item_templete.item_type
/// </summary>
public enum PropType
{
    /// <summary>
    /// 战场拾取的道具
    /// </summary>
    PickUpProp,

    /// <summary>
    /// 增益道具
    /// </summary>
    BuffProp,

    /// <summary>
    /// 技能道具
    /// </summary>
    SkillProp,

    /// <summary>
    /// 道具箱（在仓库中打开）
    /// </summary>
    PropBox
}

/// <summary>
/// 道具装备栏的位置：普通道具栏为 0、1、2，技能道具放在其后的技能栏
/// </summary>
public enum EquiptPropIndex
{
    skill = 3
}
