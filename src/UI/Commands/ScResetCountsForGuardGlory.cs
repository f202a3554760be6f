/// <summary>
/// 守卫荣耀进入条件（329）的应答：是否能进入
/// </summary>
public class ScResetCountsForGuardGlory : NetMessageCommand
{
    private bool _isGetCondition;

    public override void ReadData()
    {
        // The reply body is a single bool telling whether the entry condition is met.
        _isGetCondition = ReadBool();
    }

    public override bool Execut()
    {
        // Passed unchanged to PlayerGuardGloryInfo.
        GameSystem.Instance.PlayerInfo.PlayerGuardGloryInfo.OnReceiveGuardGloryCondition(_isGetCondition);
        return true;
    }
}
