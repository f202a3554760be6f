/// <summary>
/// 领取活动奖励（3201）的应答
/// </summary>
public class ScReceiveActiveReward : NetMessageCommand
{
    private bool _isSuccess;
    private int _activityTempleteID;

    public override void ReadData()
    {
        _isSuccess = ReadBool();
        _activityTempleteID = ReadInt();
    }

    public override bool Execut()
    {
        // Success and template ID are passed on as received; failure handling is left to the
        // handler.
        GameSystem.Instance.PlayerInfo.PlayerActivityInfo.OnReceiveActivityReward(_isSuccess, _activityTempleteID);
        return true;
    }
}
