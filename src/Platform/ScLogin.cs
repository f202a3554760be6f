/// <summary>
/// 登录（100）的应答：结果为 1 时带 UID 和是否已有角色，否则结果即错误码
/// </summary>
public class ScLogin : NetMessageCommand
{
    private int _result;
    private long _uid;
    private bool _hasRole;

    public override void ReadData()
    {
        _result = ReadInt();
        // The UID and role flag follow only on success; otherwise they keep 0 and false, and
        // Execut still passes them along with the error code.
        if (_result == 1)
        {
            _uid = ReadLong();
            _hasRole = ReadBool();
        }
    }

    public override bool Execut()
    {
        GameSystem.Instance.GameLoadingManager.OnGameServerLoginComplate(_result, _uid, _hasRole);
        return true;
    }
}
