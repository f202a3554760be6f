/*
 * A countdown built in fluent style: set the interval and the update and complete actions, then
 * call Start. It runs as a coroutine on GameBaseController. Each pass compares
 * SyncTimeManager.ServerTimeNow with the end time, runs OnComplete once when it is reached
 * (removing itself first if requested), and otherwise runs OnUpdate and waits.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 一个倒计时：Start 后每隔 IntervalTime 秒调用 OnUpdate，到结束时间调用 OnComplete
/// </summary>
public class TimeListenerEvent
{
    #region field attribute

    private readonly SyncTimeManager _syncTimeManager;
    private readonly DateTime _endTime;
    private readonly bool _isRemoveOnComplete;
    private float _intervalTime;
    private Action _onUpdate;
    private Action _onComplete;
    private bool _isRunning;

    #endregion

    public TimeListenerEvent(SyncTimeManager syncTimeManager, DateTime endTime, bool isRemoveOnComplete)
    {
        _syncTimeManager = syncTimeManager;
        _endTime = endTime;
        _isRemoveOnComplete = isRemoveOnComplete;
    }

    #region method

    /// <summary>
    /// OnUpdate 的间隔（秒），为 0 时每帧调用
    /// </summary>
    public TimeListenerEvent SetIntervalTime(float seconds)
    {
        _intervalTime = seconds;
        return this;
    }

    public TimeListenerEvent OnUpdate(Action onUpdate)
    {
        _onUpdate = onUpdate;
        return this;
    }

    public TimeListenerEvent OnComplete(Action onComplete)
    {
        _onComplete = onComplete;
        return this;
    }

    /// <summary>
    /// 在主循环上开始计时
    /// </summary>
    public TimeListenerEvent Start()
    {
        // Guards against starting a second coroutine while one is running. StartCoroutine runs
        // run() synchronously up to its first yield, so if the end time has already passed,
        // OnComplete fires before Start returns.
        if (!_isRunning)
        {
            _isRunning = true;
            GameSystem.Instance.GameBaseController.StartCoroutine(run());
        }
        return this;
    }

    public void Stop()
    {
        // A pending WaitForSeconds still completes first, so the coroutine ends up to one interval
        // later.
        _isRunning = false;
    }

    private IEnumerator run()
    {
        while (_isRunning)
        {
            // The end check comes before OnUpdate, so no update runs at or after the end time.
            if (_syncTimeManager.ServerTimeNow >= _endTime)
            {
                _isRunning = false;
                if (_isRemoveOnComplete)
                {
                    // Removal happens before OnComplete runs.
                    _syncTimeManager.RemoveTimeListener(this);
                }
                _onComplete.Execute();
                yield break;
            }

            _onUpdate.Execute();

            // Example: with an interval of 1, OnUpdate runs about once per scaled-time second, and
            // completion can be detected up to one second after the end time.
            if (_intervalTime > 0)
            {
                yield return new WaitForSeconds(_intervalTime);
            }
            else
            {
                yield return null;
            }
        }
    }

    #endregion
}
