using Net.Model;

/// <summary>
/// 玩家拥有的一种道具
/// </summary>
public interface IProp
{
    int PropID { get; }

    /// <summary>
    /// 是否装备在道具栏
    /// </summary>
    bool IsEquipped { get; set; }

    /// <summary>
    /// 装备的道具栏位置
    /// </summary>
    int EquipIndex { get; set; }

    int PropCount { get; set; }

    /// <summary>
    /// 一个道具栏最多装备的数量
    /// </summary>
    int MaxEquipNum { get; }

    /// <summary>
    /// 一次最多购买的数量
    /// </summary>
    int MaxBuyNum { get; }

    string PropIcon { get; }

    t_item_templete GetPropTemplete();

    string GetPropShortDes();

    string GetPropDes();

    void OnPropSale();

    bool isSkillProp();
}
