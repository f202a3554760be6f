/// <summary>
/// 领取成就奖励（2703）的应答：领取的成就，以及接着的下一个成就（模板ID 为 -1 时没有）
/// </summary>
public class ScOnRecevieAchievementReward : ScAchievementCommand
{
    public bool IsSucess { get; private set; }

    public int ReceiveID { get; private set; }

    public AchievementInfo AchiecementInfo { get; private set; }

    public override void ReadData()
    {
        IsSucess = ReadBool();
        ReceiveID = ReadInt();
        // The next achievement follows the ID; a template ID of -1 marks that there is none.
        AchiecementInfo = ReadAchievementInfo();
    }

    public override bool Execut()
    {
        // The whole command is handed over; the handler reads IsSucess, ReceiveID and the next
        // achievement from its properties.
        GameSystem.Instance.PlayerInfo.PlayerTaskInfo.ReceiveAchievementReward(this);
        return true;
    }
}
