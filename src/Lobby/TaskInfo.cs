/// <summary>
/// 每日任务的状态
/// </summary>
public enum DailyTaskState
{
    /// <summary>
    /// 未完成
    /// </summary>
    Unfinished,

    /// <summary>
    /// 已完成未领取
    /// </summary>
    NoReceive,

    /// <summary>
    /// 已领取
    /// </summary>
    Receive
}

/// <summary>
/// 成就的状态
/// </summary>
public enum AchievementState
{
    Unfinished,
    NoReceive,
    Receive
}

/// <summary>
/// 一个每日任务：模板 ID、当前进度和状态
/// </summary>
public class DailyTaskInfo
{
    public int DailyTaskID { get; set; }

    public int CurrentValue { get; set; }

    public DailyTaskState DailyTaskState { get; set; }
}

/// <summary>
/// 一个成就：模板 ID、当前进度、状态，以及模板中的排序号
/// </summary>
public class AchievementInfo
{
    public int AchievementTemplateID { get; set; }

    public int CurrentValue { get; set; }

    public AchievementState State { get; set; }

    public int SequenceId { get; set; }
}
