/*
 * Asks the server whether GuardGlory can be played and hands the reply to a callback that is kept
 * only until the response arrives.
 */
using System;

/// <summary>
/// 玩家的守卫荣耀模式数据
/// </summary>
public class PlayerGuardGloryInfo
{
    #region field attribute

    private Action<bool> _onCheckComplete;

    #endregion

    #region method

    /// <summary>
    /// 是否满足进入守卫荣耀的条件：问服务器（329，服务器判断当前是否是活动时间），应答后交给回调
    /// </summary>
    public void checkIsGetConditionToPlayGuardGlory(Action<bool> onCheckComplete)
    {
        _onCheckComplete = onCheckComplete;
        GameSystem.Instance.NetworkProxy.ResetCountsForGuardGlory();
    }

    /// <summary>
    /// 329 的应答
    /// </summary>
    public void OnReceiveGuardGloryCondition(bool isGetCondition)
    {
        // Cleared before it runs, so a later response without a new request does not reach the old
        // caller.
        Action<bool> onCheckComplete = _onCheckComplete;
        _onCheckComplete = null;
        onCheckComplete.Execute(isGetCondition);
    }

    #endregion
}
