/*
 * Decodes the full daily task list together with the completed count, and gives the command object
 * to PlayerTaskInfo. Each task is three fields read inline in the order ID, current value, state.
 * The receiver then reads the public properties from the command.
 */
using System.Collections.Generic;

/// <summary>
/// 推送：全部每日任务（成功标志，完成总数，每个任务的模板ID、进度、状态）
/// </summary>
public class ScDailyTasksInfo : NetMessageCommand
{
    public bool IsSuccess { get; private set; }

    public int CompleteNumber { get; private set; }

    public List<DailyTaskInfo> ListDailyTaskInfo { get; private set; }

    public override void ReadData()
    {
        IsSuccess = ReadBool();
        CompleteNumber = ReadInt();
        int size = ReadInt();
        ListDailyTaskInfo = new List<DailyTaskInfo>();
        for (int i = 0; i < size; i++)
        {
            DailyTaskInfo taskInfo = new DailyTaskInfo();
            taskInfo.DailyTaskID = ReadInt();
            taskInfo.CurrentValue = ReadInt();
            // The state byte is cast directly to DailyTaskState.
            taskInfo.DailyTaskState = (DailyTaskState)ReadByte();
            ListDailyTaskInfo.Add(taskInfo);
        }
    }

    public override bool Execut()
    {
        GameSystem.Instance.PlayerInfo.PlayerTaskInfo.ReceiveDailyTaskInfo(this);
        return true;
    }
}
