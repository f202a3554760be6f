/*
 * An immutable snapshot of the server state response. Create copies each field from the JSON
 * model, parses resourceVersion into a System.Version and turns isPass into a bool. The setters
 * are private, so only Create, inside the class, fills an instance.
 */
using System;

/// <summary>
/// 服务器状态：资源版本、游戏服务器与资源服务器地址和开放状态、维护公告、App 下载地址
/// </summary>
public class ServerStateInfo
{
    #region field attribute

    /// <summary>
    /// 服务器开放时的状态值
    /// </summary>
    public const int StateOpen = 1;

    public Version ResourceVersion { get; private set; }
    public string ResourceServerAddress { get; private set; }
    public string GameServerIP { get; private set; }
    public int GameServerPort { get; private set; }
    public string DownloadAddress { get; private set; }
    public int GameServerState { get; private set; }
    public int ResourceServerState { get; private set; }
    public string GameNotice { get; private set; }
    public string ResourceNotice { get; private set; }
    /// <summary>
    /// 是否已通过审核
    /// </summary>
    public bool IsPassAudit { get; private set; }

    #endregion

    public static ServerStateInfo Create(ServerStateModel model)
    {
        ServerStateInfo info = new ServerStateInfo();
        // Throws on null or malformed text; a valid string such as "1.2.3" compares part by part
        // numerically.
        info.ResourceVersion = new Version(model.resourceVersion);
        info.ResourceServerAddress = model.resouseAddress;
        info.GameServerIP = model.gameAddress;
        info.GameServerPort = model.gamePort;
        info.DownloadAddress = model.downloadAddress;
        info.GameServerState = model.gameServerState;
        info.ResourceServerState = model.resourceServerState;
        info.GameNotice = model.gameNotice;
        info.ResourceNotice = model.resourceNotice;
        // Only the exact value 1 means passed; 0, 2 or any other value gives false.
        info.IsPassAudit = model.isPass == 1;
        return info;
    }
}
