/// <summary>
/// 游戏调用外部平台（渠道 SDK）的接口，经 ExternalInteractionController.ExternalCaller 使用
/// </summary>
public interface IExternalCaller
{
    /// <summary>
    /// 当前运营平台
    /// </summary>
    OPPlatformType CurrentOPPlatformType { get; }

    /// <summary>
    /// 审核号，随服务器状态请求上报
    /// </summary>
    int AuditNum { get; }

    string GetCountryCode();

    /// <summary>
    /// Called once from ExternalInteractionController.Start after the caller is built.
    /// </summary>
    void InitPlatform();

    /// <summary>
    /// GameLoadingManager calls this after lobby loading, and again when a failed login asks for a
    /// platform re-login.
    /// </summary>
    void BeginLoginPlatform();

    void OnGameLoginComplate();

    void BeginGetAndReportUserDeviceInfo();

    void OnEnterLobby();

    void OnExitLobby();

    void ChangePlatformAccount();

    /// <summary>
    /// 平台自己处理切换账号按钮时返回 true
    /// </summary>
    bool UpdateChangeAccountButton(UIButton btnChangeAccount);

    void OnUserBuyInShopPage(int shopTemplateID, int price);

    /// <summary>
    /// Serves the 2905 reply; the string overload below serves 2916 with extra platform parameters.
    /// </summary>
    void OnCreateBillComplate(long billID, int shopItemID);

    void OnCreateBillComplate(string billID, int shopItemID, params string[] extraParams);
}
