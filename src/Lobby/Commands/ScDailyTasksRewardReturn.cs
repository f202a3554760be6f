/// <summary>
/// 领取每日任务奖励（1905）的应答
/// </summary>
public class ScDailyTasksRewardReturn : NetMessageCommand
{
    public bool IsSuccess { get; private set; }

    /// <summary>
    /// 领取的任务模板ID
    /// </summary>
    public int RewardId { get; private set; }

    public override void ReadData()
    {
        IsSuccess = ReadBool();
        // The template ID is read after the success flag, whatever that flag's value is.
        RewardId = ReadInt();
    }

    public override bool Execut()
    {
        // The receiver gets the command itself and reads IsSuccess and RewardId from it.
        GameSystem.Instance.PlayerInfo.PlayerTaskInfo.OnReceiveDailyTasksRewardReturn(this);
        return true;
    }
}
