/*
 * Base stats panel that shows the time left until the stored battle end time, measured against
 * synced server time, and toggles an end-of-battle warning. Both UI references are optional and
 * are set by the owner.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 战斗统计面板的基类：战斗剩余时间，最后一分钟显示结束警告
/// </summary>
public class BattleStatsUIBase : MonoBehaviour
{
    #region field attribute

    /// <summary>
    /// 显示战斗结束警告的剩余秒数
    /// </summary>
    private const int BattleEndTipSecconds = 60;

    private UILabel _lblCountdown;
    private UISprite _spBattleEndTip;

    /// <summary>
    /// 剩余时间
    /// </summary>
    public UILabel LblCountdown
    {
        get { return _lblCountdown; }
        set { _lblCountdown = value; }
    }

    /// <summary>
    /// 战斗即将结束的警告
    /// </summary>
    public UISprite SpBattleEndTip
    {
        get { return _spBattleEndTip; }
        set { _spBattleEndTip = value; }
    }

    #endregion

    #region method

    public virtual void InitUI()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// 占旗进度，夺旗模式的面板显示
    /// </summary>
    public virtual void SetDuoQiProgress(List<OccupyInfo> list)
    {
    }

    /// <summary>
    /// 每帧刷新战斗剩余时间（分:秒）
    /// </summary>
    public virtual void UpdateGameRemainTime()
    {
        // Negative remaining time is clamped to zero, so after the end the label reads 00:00 and
        // the warning hides.
        TimeSpan remainTime = GameSystem.Instance.CurGameLevelInfo.BattleEndTime - GameSystem.Instance.SyncTimeManager.ServerTimeNow;
        if (remainTime < TimeSpan.Zero)
        {
            remainTime = TimeSpan.Zero;
        }
        if (_lblCountdown)
        {
            // Minutes come from TotalMinutes and are not capped at 59: 75 s left gives 01:15, and
            // 3725 s gives 62:05.
            _lblCountdown.text = string.Format("{0:D2}:{1:D2}", (int)remainTime.TotalMinutes, remainTime.Seconds);
        }
        if (_spBattleEndTip)
        {
            // The warning shows only for more than 0 and at most 60 seconds left, e.g. it is shown
            // at 60 or 0.5 and hidden at 61 or 0.
            _spBattleEndTip.gameObject.SetActive(remainTime.TotalSeconds > 0 && remainTime.TotalSeconds <= BattleEndTipSecconds);
        }
    }

    #endregion
}
