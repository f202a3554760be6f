/*
 * Wraps Unity's Debug logging behind one switch. When IsEnableLog is false, Log and LogWarning
 * return before writing anything, while LogError always writes.
 */
using UnityEngine;

/// <summary>
/// 游戏日志，写到引擎的日志里
/// </summary>
public static class Logger
{
    /// <summary>
    /// 关闭时跳过 Log 和 LogWarning，LogError 总是输出（UserSettingManager.SetEnableLog）
    /// </summary>
    public static bool IsEnableLog { get; set; } = true;

    public static void Log(object message)
    {
        if (!IsEnableLog) return;
        Debug.Log(message);
    }

    public static void LogWarning(object message)
    {
        if (!IsEnableLog) return;
        Debug.LogWarning(message);
    }

    public static void LogError(object message)
    {
        Debug.LogError(message);
    }
}
