/// <summary>
/// 玩家所在的军团
/// </summary>
public class PlayerLegionInfoModel
{
    #region field attribute

    /// <summary>
    /// Zero means no legion. IsHasLegion treats any value not above zero as none.
    /// </summary>
    private long _legionID;
    /// <summary>
    /// Starts as None and is set separately from the ID.
    /// </summary>
    private LegionJobType _legionJobType = LegionJobType.None;

    /// <summary>
    /// 所在军团的 ID，没有军团时为 0
    /// </summary>
    public long LegionID
    {
        get { return _legionID; }
        set { _legionID = value; }
    }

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
