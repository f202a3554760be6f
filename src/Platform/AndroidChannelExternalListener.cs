/// <summary>
/// 没有自己登录参数的渠道：记下平台通用回调给的用户 ID 和令牌，平台登录完成后登录游戏服务器（2、用户 ID、令牌）
/// </summary>
public class AndroidChannelExternalListener : AndroidExternalListener
{
    #region field attribute

    /// <summary>
    /// Both stay null until OnGetUid and OnGetToken arrive, and OnGameServerConnected sends
    /// whatever they hold at that moment.
    /// </summary>
    private string _uid;
    private string _token;

    #endregion

    #region java callback

    public void OnGetUid(string uid)
    {
        _uid = uid;
    }

    public void OnGetToken(string token)
    {
        _token = token;
    }

    public override void OnPlatformLoginComplate(string param)
    {
        base.OnPlatformLoginComplate(param);
        // The base call only logs, so connecting to the game server starts here; its connect
        // callback later reaches OnGameServerConnected below.
        GameSystem.Instance.GameLoadingManager.BeginGameServerLogin();
    }

    #endregion

    #region game server

    public override void OnGameServerConnected()
    {
        GameSystem.Instance.NetworkProxy.Login(cmd =>
        {
            cmd.Write(2);
            cmd.Write(_uid);
            cmd.Write(_token);
        });
        base.OnGameServerConnected();
    }

    #endregion
}
