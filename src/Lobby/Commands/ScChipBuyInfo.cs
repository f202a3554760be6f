/// <summary>
/// 推送：抽芯片的状态（下次免费抽取的时间，毫秒；还要抽几次必得紫色芯片）
/// </summary>
public class ScChipBuyInfo : NetMessageCommand
{
    private long _nextFreeBuyTime;
    private int _remainTimesToGetPurpleChip;

    public override void ReadData()
    {
        // The free-draw time is read as a long, before the remaining count.
        _nextFreeBuyTime = ReadLong();
        _remainTimesToGetPurpleChip = ReadInt();
    }

    public override bool Execut()
    {
        // The two values go straight to PlayerBuyChipCoreInfo with no check on them.
        GameSystem.Instance.PlayerInfo.PlayerBuyChipCoreInfo.OnReceiveChipBuyInfo(_nextFreeBuyTime, _remainTimesToGetPurpleChip);
        return true;
    }
}
