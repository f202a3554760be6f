/*
 * Gives the server-side clock as UTC plus eight hours and keeps a list of countdowns.
 * AddTimeListener converts a second timestamp to a DateTime and registers a TimeListenerEvent. The
 * caller then configures it and calls Start. RemoveTimeListener stops a countdown and drops it
 * from the list.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 服务器时间与倒计时：ServerTimeNow 为服务器所在时区（东八区）的当前时间，
/// AddTimeListener 按服务器时间的秒时间戳建立倒计时，由主循环驱动
/// </summary>
public class SyncTimeManager
{
    #region field attribute

    private readonly List<TimeListenerEvent> _timeListenerList = new List<TimeListenerEvent>();

    /// <summary>
    /// 服务器当前时间（东八区的钟点，与 Extensions 的时间戳换算一致）
    /// </summary>
    public DateTime ServerTimeNow
    {
        // Example: at 12:00 UTC this returns 20:00. The value keeps DateTimeKind.Utc even though
        // it holds the shifted clock time.
        get { return DateTime.UtcNow.AddHours(8); }
    }

    #endregion

    #region method

    /// <summary>
    /// 建立一个到 endTimeSeconds（秒时间戳）结束的倒计时，调用 Start 后开始
    /// </summary>
    /// <param name="isRemoveOnComplete">结束后从管理器中移除</param>
    public TimeListenerEvent AddTimeListener(long endTimeSeconds, bool isRemoveOnComplete)
    {
        TimeListenerEvent timeListener = new TimeListenerEvent(this, endTimeSeconds.SecondsToDateTime(), isRemoveOnComplete);
        _timeListenerList.Add(timeListener);
        return timeListener;
    }

    /// <summary>
    /// 停止并移除倒计时；null 或已移除的忽略
    /// </summary>
    public void RemoveTimeListener(TimeListenerEvent timeListener)
    {
        if (timeListener == null)
        {
            return;
        }
        // Stop only clears the flag; the coroutine exits at its next loop check.
        timeListener.Stop();
        _timeListenerList.Remove(timeListener);
    }

    #endregion
}
