/// <summary>
/// 芯片库扩容（4122）的应答（成功标志，扩容后的容量）
/// </summary>
public class ScChipLibraryExpand : NetMessageCommand
{
    private bool _isSuccess;
    private int _chipStoreMax;

    public override void ReadData()
    {
        // The capacity is read even when the flag is false, because the sender always writes both
        // fields.
        _isSuccess = ReadBool();
        _chipStoreMax = ReadInt();
    }

    public override bool Execut()
    {
        // Both values are forwarded unchanged to PlayerchipInfo.
        GameSystem.Instance.PlayerInfo.PlayerchipInfo.OnChipLibraryExpand(_isSuccess, _chipStoreMax);
        return true;
    }
}
