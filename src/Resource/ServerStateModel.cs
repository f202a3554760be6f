/// <summary>
/// 服务器状态接口返回的 JSON
/// </summary>
public class ServerStateModel
{
    /// <summary>
    /// Kept as text; ServerStateInfo.Create parses it into a Version.
    /// </summary>
    public string resourceVersion;
    public int resourceServerState;
    public int gameServerState;
    public string downloadAddress;
    public string gameAddress;
    public int gamePort;
    public string resouseAddress;
    public string gameNotice;
    public string resourceNotice;
    public int platType;
    /// <summary>
    /// ServerStateInfo.Create treats only 1 as true.
    /// </summary>
    public int isPass;
}
