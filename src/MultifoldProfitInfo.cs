/// <summary>
/// 双倍
/// </summary>
public class MultifoldProfitInfo
{
    #region field attribute

    /// <summary>
    /// Backing fields for the properties below; the class only stores values and has no logic, so
    /// each field changes only through its setter.
    /// </summary>
    private int _activityID;
    /// <summary>
    /// Holds the enum's zero value until a caller assigns a state.
    /// </summary>
    private ActivityState _activityState;
    private string _multifoldProfitContent;
    /// <summary>
    /// Stays at MatchMode's zero value until set; nothing here checks it against any battle.
    /// </summary>
    private MatchMode _battleMatchMode;

    #endregion

    #region method

    #endregion

    #region property accessor

    /// <summary>
    /// 活动ID
    /// </summary>
    public int ActivityID
    {
        get { return _activityID; }
        set { _activityID = value; }
    }

    /// <summary>
    /// 活动状态
    /// </summary>
    public ActivityState ActivityState
    {
        get { return _activityState; }
        set { _activityState = value; }
    }

    /// <summary>
    /// 双倍的内容
    /// </summary>
    public string MultifoldProfitContent
    {
        get { return _multifoldProfitContent; }
        set { _multifoldProfitContent = value; }
    }

    /// <summary>
    /// 开启双倍活动的对战模式
    /// </summary>
    public MatchMode BattleMatchMode
    {
        get { return _battleMatchMode; }
        set { _battleMatchMode = value; }
    }

    #endregion
}
