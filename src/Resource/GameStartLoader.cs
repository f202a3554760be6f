using System;
using System.Collections.Generic;

/// <summary>
/// 启动时的加载流程：服务器状态 → 检查本地资源 → 检查更新 → 升级 App 或更新资源 → 加载大厅资源 → 登录游戏服务器
/// </summary>
public class GameStartLoader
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

    #endregion

    #region method

    public void BeginLoadGame()
    {
        GameSystem.CheckIsResetScript();

        UpdateManager updateManager = GameSystem.Instance.ResourseManager.UpdateManager;
        updateManager.LoadServerState((isSuccess, serverStateInfo) =>
        {
            if (!isSuccess)
            {
                Logger.LogError("读取服务器状态失败");
                return;
            }

            GameSystem.Instance.ResourseManager.ServerStateInfo = serverStateInfo;
            GameSystem.Instance.UserSettingManager.ResourseServerBaseAddress = serverStateInfo.ResourceServerAddress;

            updateManager.CheckUpdate(serverStateInfo.ResourceVersion, (isCheckSuccess, updateMode) =>
            {
                Logger.Log("CheckUpdate:" + isCheckSuccess + " " + updateMode);
                switch (updateMode)
                {
                    case UpdateManager.UpdateMode.UpdateApp:
                        updateManager.BeginUpdateApp();
                        break;
                    case UpdateManager.UpdateMode.UpdateResourse:
                        updateManager.UpdateGame((totalLength, onContinue) =>
                        {
                            Logger.Log("需要下载的资源大小:" + totalLength.GetFileSizeString());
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
    /// 加载大厅资源包，完成后登录游戏服务器
    /// </summary>
    private void loadLobbyResource()
    {
        GameSystem.Instance.ResourseManager.LoadLocalResourceList((isSuccess, errorText, resourseItemInfoList) =>
        {
            List<ResourseItemInfo> lobbyResourceList = resourseItemInfoList.FindAll(p => Array.IndexOf(LobbyResourceNames, p.ResourceName) >= 0);
            if (lobbyResourceList.Count == 0)
            {
                GameSystem.Instance.GameLoadingManager.BeginGameServerLogin();
                return;
            }

            GameSystem.Instance.ResourseManager.WWWResourceManager.BeginLoadResource(lobbyResourceList, (progress, resItemInfo) =>
            {
                Logger.Log("大厅资源加载进度:" + progress);
            }, (isLoadSuccess) =>
            {
                GameSystem.Instance.GameLoadingManager.BeginGameServerLogin();
            });
        });
    }

    #endregion
}
