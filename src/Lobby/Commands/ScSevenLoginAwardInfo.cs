/// <summary>
/// 推送：七日登录的进度（结果，七天是否进行中，当天的奖励ID，当天奖励是否未领取）
/// </summary>
public class ScSevenLoginAwardInfo : NetMessageCommand
{
    private int _result;
    private byte _sevenLogin;
    private int _sevenAwardID;
    private byte _receiveState;

    public override void ReadData()
    {
        _result = ReadInt();
        _sevenLogin = ReadByte();
        _sevenAwardID = ReadInt();
        _receiveState = ReadByte();
    }

    public override bool Execut()
    {
        GameSystem.Instance.PlayerInfo.PlayerSevenLogionAwardInfo.OnReceiveSevenLoginAwardInfo(_result, _sevenLogin, _sevenAwardID, _receiveState);
        return true;
    }
}
