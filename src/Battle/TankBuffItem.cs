using System;
using Net.Model;

/// <summary>
/// buff 的种类（buff 模板的 buff_type）
/// </summary>
public enum TankBuffType
{
    /// <summary>
    /// 电磁干扰：小地图失效
    /// </summary>
    DianCiGanRao = 1
}

/// <summary>
/// 坦克身上的一个 buff：开始和结束时按种类产生效果
/// </summary>
public class TankBuffItem
{
    #region field attribute

    /// <summary>
    /// 身上有这个 buff 的玩家
    /// </summary>
    public long UserID { get; set; }

    public t_buff_templete BuffTemplate { get; set; }

    public DateTime BuffEndTime { get; set; }

    #endregion

    #region method

    /// <summary>
    /// 按 buff 模板的种类建立 buff
    /// </summary>
    public static TankBuffItem Create(t_buff_templete buffTemplate)
    {
        TankBuffItem buffItem;
        switch ((TankBuffType)buffTemplate.buff_type)
        {
            case TankBuffType.DianCiGanRao:
                buffItem = new TankBuffDianCiGanRaoItem();
                break;
            default:
                buffItem = new TankBuffItem();
                break;
        }
        buffItem.BuffTemplate = buffTemplate;
        return buffItem;
    }

    public virtual void BeginShowBuff()
    {
    }

    public virtual void EndShowBuff()
    {
    }

    #endregion
}
