/*
 * Drives start-up as a chain of callbacks. BeginLoadGame fetches server state, stores it and
 * checks for updates, then either hands off to an app update or updates resources and loads the
 * lobby bundles, after which the platform caller starts platform login. Platform login later calls
 * BeginGameServerLogin, which connects using the stored server state; the listener sends the login
 * request, and the ScLogin reply arrives in OnGameServerLoginComplate, which either enters the
 * lobby or lets the listener deal with the failure. The game state guards re-entry: a login
 * outside the Login state restarts the whole flow through ResetAndLogin.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 启动时的加载流程：服务器状态 → 检查本地资源 → 检查更新 → 升级 App 或更新资源 → 加载大厅资源 → 登录游戏服务器 → 进入大厅
/// </summary>
public class GameLoadingManager
{
    #region field attribute

    /// <summary>
    /// 进入大厅前加载的资源包
    /// </summary>
    private static readonly string[] LobbyResourceNames =
    {
        WWWResourceManager.ResourceNameUILobby,
        WWWResourceManager.ResourceNameSceneCangkuKey,
        WWWResourceManager.ResourceNameAudioSoursePref,
    };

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

    #region loading

    public void BeginLoadGame()
    {
        GameSystem.CheckIsResetScript();

        UpdateManager updateManager = GameSystem.Instance.ResourseManager.UpdateManager;
        updateManager.LoadServerState((isSuccess, serverStateInfo) =>
        {
            // A failed read only logs and nothing retries, so loading stops here until
            // BeginLoadGame runs again.
            if (!isSuccess)
            {
                Logger.LogError("读取服务器状态失败");
                return;
            }
            // 资源服务器或游戏服务器未开放：显示它的公告，不再往下走
            if (serverStateInfo.ResourceServerState != ServerStateInfo.StateOpen || serverStateInfo.GameServerState != ServerStateInfo.StateOpen)
            {
                // The resource server's notice wins when both are closed; for example, resource
                // open and game closed shows the game notice.
                string notice = serverStateInfo.ResourceServerState != ServerStateInfo.StateOpen ? serverStateInfo.ResourceNotice : serverStateInfo.GameNotice;
                GameSystem.Instance.UIController.GlobalUIWindowController.WindowController.ShowDialog<string>(notice, DialogButtons.OK, null, true);
                return;
            }

            // Kept because BeginGameServerLogin reads the game server IP and port from it later.
            GameSystem.Instance.ResourseManager.ServerStateInfo = serverStateInfo;
            GameSystem.Instance.UserSettingManager.ResourseServerBaseAddress = serverStateInfo.ResourceServerAddress;

            updateManager.CheckUpdate(serverStateInfo.ResourceVersion, (isCheckSuccess, updateMode) =>
            {
                Logger.Log("CheckUpdate:" + isCheckSuccess + " " + updateMode);
                // Only updateMode picks the branch and isCheckSuccess is just logged, so any mode
                // other than the two update modes goes straight on to lobby loading.
                switch (updateMode)
                {
                    case UpdateManager.UpdateMode.UpdateApp:
                        // The app update path ends here and does not load the lobby.
                        updateManager.BeginUpdateApp();
                        break;
                    case UpdateManager.UpdateMode.UpdateResourse:
                        updateManager.UpdateGame((totalLength, onContinue) =>
                        {
                            Logger.Log("需要下载的资源大小:" + totalLength.GetFileSizeString());
                            // The download is accepted at once, with no prompt about its size.
                            onContinue();
                        }, (downloadedLength, totalLength) =>
                        {
                            Logger.Log("资源下载进度:" + downloadedLength + "/" + totalLength);
                        }, (isUpdateSuccess, isUpdatePlatformExe, errorText) =>
                        {
                            if (isUpdateSuccess)
                            {
                                loadLobbyResource();
                            }
                            else
                            {
                                Logger.LogError("资源更新失败:" + errorText);
                            }
                        });
                        break;
                    default:
                        loadLobbyResource();
                        break;
                }
            });
        });
    }

    /// <summary>
    /// 加载大厅资源包，完成后开始平台登录（平台登录完成时登录游戏服务器）
    /// </summary>
    private void loadLobbyResource()
    {
        GameSystem.Instance.ResourseManager.LoadLocalResourceList((isSuccess, errorText, resourseItemInfoList) =>
        {
            // Keeps only the local entries whose name is one of the three lobby bundle names.
            List<ResourseItemInfo> lobbyResourceList = resourseItemInfoList.FindAll(p => Array.IndexOf(LobbyResourceNames, p.ResourceName) >= 0);
            if (lobbyResourceList.Count == 0)
            {
                // When none of them is listed locally, loading is skipped and platform login
                // starts directly.
                GameSystem.Instance.ExternalInteractionController.ExternalCaller.BeginLoginPlatform();
                return;
            }

            GameSystem.Instance.ResourseManager.WWWResourceManager.BeginLoadResource(lobbyResourceList, (progress, resItemInfo) =>
            {
                Logger.Log("大厅资源加载进度:" + progress);
            }, (isLoadSuccess) =>
            {
                // isLoadSuccess is not checked, so platform login starts whether or not the
                // bundles loaded; enterLobby later logs if UILobby cannot be loaded.
                GameSystem.Instance.ExternalInteractionController.ExternalCaller.BeginLoginPlatform();
            });
        });
    }

    #endregion

    #region login

    /// <summary>
    /// 开始登录游戏服务器：连上服务器状态给出的地址后，由平台监听者发出登录请求（100）
    /// </summary>
    public void BeginGameServerLogin()
    {
        // 已过登录时平台又登录了（切换了账号）：重置后重新走启动的登录流程
        if (GameSystem.Instance.CurrentGameState != GameState.Login)
        {
            // The reset plus a fresh BeginLoadGame repeats the server-state and update steps
            // before platform login is asked for again.
            ResetAndLogin();
            return;
        }
        ServerStateInfo serverStateInfo = GameSystem.Instance.ResourseManager.ServerStateInfo;
        Logger.Log("BeginGameServerLogin:" + serverStateInfo.GameServerIP + ":" + serverStateInfo.GameServerPort);
        // Connects to the address stored by BeginLoadGame.
        GameSystem.Instance.NetworkProxy.ConnectServer(serverStateInfo.GameServerIP, serverStateInfo.GameServerPort, onGameServerConnected);
    }

    /// <summary>
    /// 切换账号：回到可登录状态，像重新加载启动场景一样重新取得加载界面，再走启动的加载和登录流程
    /// </summary>
    public void ResetAndLogin()
    {
        GameSystem.Instance.Reset();
        GameSystem.Instance.GameBaseController.InitLoadingUI();
        GameSystem.Instance.GameLoadingManager.BeginLoadGame();
    }

    /// <summary>
    /// 连接结束（成功与否都会回调）
    /// </summary>
    private void onGameServerConnected()
    {
        // A failed connection only logs; no login request is sent and nothing retries.
        if (!GameSystem.Instance.NetworkProxy.IsConnected)
        {
            Logger.LogError("BeginGameServerLogin: 连接游戏服务器失败");
            return;
        }
        // The listener writes the login request; the channel listener, for instance, sends 2, the
        // user ID and the token.
        GameSystem.Instance.ExternalInteractionController.ExternalListener.OnGameServerConnected();
    }

    /// <summary>
    /// 登录应答（101）：失败交给平台监听者提示，成功记下 UID 后进入大厅
    /// </summary>
    public void OnGameServerLoginComplate(int result, long uid, bool hasRole)
    {
        if (result != 1)
        {
            // Any result other than 1 is treated as an error code; the listener receives
            // onLoginComplate so it can report a failure or ask for a platform re-login.
            GameSystem.Instance.ExternalInteractionController.ExternalListener.OnGameServerLoginFailed(result, onLoginComplate);
            return;
        }

        GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID = uid;
        GameSystem.Instance.PlayerInfo.PlayerBaseInfo.HasRole = hasRole;
        // Success arguments: logged in, the reply's hasRole, and no re-login.
        onLoginComplate(new LoginComplateEventArgs(true, hasRole, false));
    }

    private void onLoginComplate(LoginComplateEventArgs e)
    {
        Logger.Log("OnLoginComplate:" + e.IsSuccess + "," + e.HasRole + "," + e.IsReLogin);
        IExternalCaller externalCaller = GameSystem.Instance.ExternalInteractionController.ExternalCaller;
        // There are three outcomes: success enters the lobby, a failure asking for re-login closes
        // the connection and restarts platform login, and any other failure ends here.
        if (e.IsSuccess)
        {
            GameSystem.Instance.NetworkProxy.GetPlayerInfo();
            externalCaller.BeginGetAndReportUserDeviceInfo();
            // Setting Lobby here means a later platform login reaches BeginGameServerLogin outside
            // the Login state and takes the reset path.
            GameSystem.Instance.CurrentGameState = GameState.Lobby;
            enterLobby();
        }
        else if (e.IsReLogin)
        {
            // 断开后重新走平台登录，平台登录完成时再连接游戏服务器
            GameSystem.Instance.NetworkProxy.CloseServer();
            externalCaller.BeginLoginPlatform();
        }
    }

    /// <summary>
    /// 登录成功后进入大厅：大厅界面是已加载的 UILobby 资源包的主资源
    /// </summary>
    private void enterLobby()
    {
        GameSystem.Instance.ResourseManager.WWWResourceManager.LoadResource(WWWResourceManager.ResourceNameUILobby, null, (isSuccess, uiLobbyAsset) =>
        {
            if (isSuccess)
            {
                LobbyController.Create(uiLobbyAsset);
            }
            else
            {
                Logger.LogError("加载大厅界面失败");
            }
        });
    }

    #endregion
}
