using UnityEngine;

/// <summary>
/// 游戏日志，写到引擎的日志里
/// </summary>
public static class Logger
{
    public static void Log(object message)
    {
        Debug.Log(message);
    }

    public static void LogWarning(object message)
    {
        Debug.LogWarning(message);
    }

    public static void LogError(object message)
    {
        Debug.LogError(message);
    }
}
