using System;

/// <summary>
/// 玩家的守卫荣耀模式数据
/// </summary>
public class PlayerGuardGloryInfo
{
    #region field attribute

    private int _remainTimes;

    /// <summary>
    /// 今天还能进入守卫荣耀的次数
    /// </summary>
    public int RemainTimes
    {
        get { return _remainTimes; }
        set { _remainTimes = value; }
    }

    #endregion

    #region method

    /// <summary>
    /// 是否满足进入守卫荣耀的条件（还有次数），结果交给回调
    /// </summary>
    public void checkIsGetConditionToPlayGuardGlory(Action<bool> onCheckComplete)
    {
        onCheckComplete.Execute(_remainTimes > 0);
    }

    #endregion
}
