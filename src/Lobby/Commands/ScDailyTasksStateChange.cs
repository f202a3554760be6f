/// <summary>
/// 推送：一个每日任务的进度和状态改变
/// </summary>
public class ScDailyTasksStateChange : NetMessageCommand
{
    public bool IsSuccess { get; private set; }

    public int TaskId { get; private set; }

    public int CurrentValue { get; private set; }

    /// <summary>
    /// DailyTaskState 的值
    /// </summary>
    public byte TaskState { get; private set; }

    public int CurrentCompletedTaskNum { get; private set; }

    public override void ReadData()
    {
        IsSuccess = ReadBool();
        TaskId = ReadInt();
        CurrentValue = ReadInt();
        // The state is kept as a raw byte here and is not cast. Reading it as DailyTaskState is
        // left to the receiver.
        TaskState = ReadByte();
        CurrentCompletedTaskNum = ReadInt();
    }

    public override bool Execut()
    {
        // The whole command is passed on, including the completed-task total read last.
        GameSystem.Instance.PlayerInfo.PlayerTaskInfo.ReceiveDailyTasksStateChange(this);
        return true;
    }
}
