/// <summary>
/// 领取七日登录奖励（3603）的应答（结果，是否还有未领的，领取的奖励ID）
/// </summary>
public class ScGetSevenLoginAward : NetMessageCommand
{
    private int _result;
    private byte _receiveAllAward;
    private int _awardID;

    public override void ReadData()
    {
        // The three fields are read in a fixed order: int result, byte flag, int award ID.
        _result = ReadInt();
        _receiveAllAward = ReadByte();
        _awardID = ReadInt();
    }

    public override bool Execut()
    {
        // The raw values go unchanged to PlayerSevenLogionAwardInfo, which decides what they mean.
        GameSystem.Instance.PlayerInfo.PlayerSevenLogionAwardInfo.OnGetSevenLogionReward(_result, _receiveAllAward, _awardID);
        return true;
    }
}
