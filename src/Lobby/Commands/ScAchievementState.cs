/// <summary>
/// 推送：一个成就的进度和状态改变
/// </summary>
public class ScAchievementState : ScAchievementCommand
{
    public bool IsSucess { get; private set; }

    public AchievementInfo AchiecementInfo { get; private set; }

    public override void ReadData()
    {
        IsSucess = ReadBool();
        // The achievement is read through the base class helper right after the success flag.
        AchiecementInfo = ReadAchievementInfo();
    }

    public override bool Execut()
    {
        // The whole command is passed on, so the receiver reads IsSucess and AchiecementInfo from
        // it.
        GameSystem.Instance.PlayerInfo.PlayerTaskInfo.ReceiveAchievementStateChange(this);
        return true;
    }
}
