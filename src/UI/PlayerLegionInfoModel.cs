/// <summary>
/// 玩家所在的军团
/// </summary>
public class PlayerLegionInfoModel
{
    #region field attribute

    private long _legionID;
    private LegionJobType _legionJobType = LegionJobType.None;

    /// <summary>
    /// 在军团中的职位
    /// </summary>
    public LegionJobType LegionJobType
    {
        get { return _legionJobType; }
        set { _legionJobType = value; }
    }

    #endregion

    #region method

    public bool IsHasLegion()
    {
        return _legionID > 0;
    }

    #endregion
}
