/// <summary>
/// 游戏服务器登录：连接服务器状态给出的地址，由平台监听者发登录请求，处理登录结果
/// </summary>
public class GameLoadingManager
{
    #region field attribute

    private string _comCode;

    /// <summary>
    /// 带量包的推广码，为空时用设备唯一标识登录
    /// </summary>
    public string ComCode
    {
        get { return _comCode; }
        set { _comCode = value; }
    }

    #endregion

    #region login

    /// <summary>
    /// 开始登录游戏服务器：连上服务器状态给出的地址后，由平台监听者发出登录请求（100）
    /// </summary>
    public void BeginGameServerLogin()
    {
        ServerStateInfo serverStateInfo = GameSystem.Instance.ResourseManager.ServerStateInfo;
        Logger.Log("BeginGameServerLogin:" + serverStateInfo.GameServerIP + ":" + serverStateInfo.GameServerPort);
        GameSystem.Instance.NetworkProxy.ConnectServer(serverStateInfo.GameServerIP, serverStateInfo.GameServerPort, onGameServerConnected);
    }

    /// <summary>
    /// 连接结束（成功与否都会回调）
    /// </summary>
    private void onGameServerConnected()
    {
        if (!GameSystem.Instance.NetworkProxy.IsConnected)
        {
            Logger.LogError("BeginGameServerLogin: 连接游戏服务器失败");
            return;
        }
        GameSystem.Instance.ExternalInteractionController.ExternalListener.OnGameServerConnected();
    }

    /// <summary>
    /// 登录应答（101）：失败交给平台监听者提示，成功记下 UID 后进入大厅
    /// </summary>
    public void OnGameServerLoginComplate(int result, long uid, bool hasRole)
    {
        if (result != 1)
        {
            GameSystem.Instance.ExternalInteractionController.ExternalListener.OnGameServerLoginFailed(result, onLoginComplate);
            return;
        }

        GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID = uid;
        GameSystem.Instance.PlayerInfo.PlayerBaseInfo.HasRole = hasRole;
        onLoginComplate(new LoginComplateEventArgs(true, hasRole, false));
    }

    private void onLoginComplate(LoginComplateEventArgs e)
    {
        Logger.Log("OnLoginComplate:" + e.IsSuccess + "," + e.HasRole + "," + e.IsReLogin);
        IExternalCaller externalCaller = GameSystem.Instance.ExternalInteractionController.ExternalCaller;
        if (e.IsSuccess)
        {
            GameSystem.Instance.NetworkProxy.GetPlayerInfo();
            externalCaller.BeginGetAndReportUserDeviceInfo();
            externalCaller.OnGameLoginComplate();
            GameSystem.Instance.CurrentGameState = GameState.Lobby;
        }
        else if (e.IsReLogin)
        {
            // 断开后重新走平台登录，平台登录完成时再连接游戏服务器
            GameSystem.Instance.NetworkProxy.CloseServer();
            externalCaller.BeginLoginPlatform();
        }
    }

    #endregion
}
