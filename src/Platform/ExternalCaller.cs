/*
 * Shared base for the game's calls into a platform SDK: most virtual members only log, so a
 * platform subclass overrides just what its SDK needs and must supply every abstract member
 * (account switch, flow icon, lock screen, device queries, notifications). It keeps two kinds of
 * state: the current platform type, None until it is set, and the three voice-recognition
 * callbacks, held from StartListening until StopListening or CancelListening clears them. Exiting
 * runs OnExitGameNotice's confirm dialog, then ExitGame, then SetOutLineNotification. Buying runs
 * OnUserBuyInShopPage, then a server reply calls one of the OnCreateBillComplate overloads.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// 游戏调用外部平台的基类：平台子类重写各自 SDK 的做法，这里是所有平台共有的部分
/// </summary>
public abstract class ExternalCaller : IExternalCaller
{
    #region field attribute

    /// <summary>
    /// Stays None until assigned through the setter, so anything logged before that shows None.
    /// </summary>
    private OPPlatformType _currentOPPlatformType = OPPlatformType.None;

    private Action<string> _onGetYuyinWord;
    private Action<bool> _onGetIsFinalState;
    private Action<float> _onRms;

    /// <summary>
    /// 当前运营平台，由 BuildPlatformExternalController 按 SDK 的平台号设置
    /// </summary>
    public OPPlatformType CurrentOPPlatformType
    {
        get { return _currentOPPlatformType; }
        set { _currentOPPlatformType = value; }
    }

    /// <summary>
    /// 审核号
    /// </summary>
    public abstract int AuditNum { get; }

    #endregion

    #region platform

    /// <summary>
    /// 初始化平台 SDK，完成后由监听者收到 OnInitPlatformComplate
    /// </summary>
    public virtual void InitPlatform()
    {
        Logger.Log("InitPlatform:" + _currentOPPlatformType);
    }

    public virtual void LoginType(string type)
    {
        Logger.Log("LoginType:" + type);
    }

    /// <summary>
    /// 开始平台登录，平台登录完成后由监听者开始游戏服务器登录
    /// </summary>
    public virtual void BeginLoginPlatform()
    {
        Logger.Log("BeginLoginPlatform:" + _currentOPPlatformType);
    }

    /// <summary>
    /// 游戏服务器登录成功
    /// </summary>
    public virtual void OnGameLoginComplate()
    {
        Logger.Log("OnGameLoginComplate");
    }

    public virtual void OnRoleCreateComplete()
    {
        Logger.Log("OnRoleCreateComplete");
    }

    public virtual void OnRoleChangeName()
    {
        Logger.Log("OnRoleChangeName");
    }

    public virtual void OnRoleLevelUP()
    {
        Logger.Log("OnRoleLevelUP");
    }

    /// <summary>
    /// Each concrete platform must decide this; for example the caller without an SDK just resets
    /// and runs the whole loading and login flow again.
    /// </summary>
    public abstract void ChangePlatformAccount();

    /// <summary>
    /// 平台是否自己处理切换账号按钮，返回 false 时按钮保持原样
    /// </summary>
    public virtual bool UpdateChangeAccountButton(UIButton btnChangeAccount)
    {
        return false;
    }

    public virtual bool IsShowSplashMovie()
    {
        return false;
    }

    public virtual void OnEnterLobby()
    {
        Logger.Log("OnEnterLobby");
    }

    public virtual void OnExitLobby()
    {
        Logger.Log("OnExitLobby");
    }

    public abstract void ShowSDKFlowIcon();

    public abstract void HideSDKFlowIcon();

    public abstract void DisallowLockScreen();

    /// <summary>
    /// 退出游戏前设置离线通知
    /// </summary>
    public virtual void ExitGame()
    {
        // An override that does not call this base version skips the offline notification.
        SetOutLineNotification();
    }

    /// <summary>
    /// 提示玩家是否退出游戏，确定后退出
    /// </summary>
    public virtual void OnExitGameNotice()
    {
        // Only OK reaches ExitGame; Cancel closes the dialog and leaves the game running.
        GameSystem.Instance.UIController.GlobalUIWindowController.WindowController.ShowDialog<string>("ExitGameNotice".Translate(), DialogButtons.OKCancel, (DialogResult dlgResult) =>
        {
            if (dlgResult == DialogResult.OK)
            {
                ExitGame();
            }
        }, true);
    }

    #endregion

    #region device

    /// <summary>
    /// Called by GameLoadingManager right after a successful game server login; the base only logs.
    /// </summary>
    public virtual void BeginGetAndReportUserDeviceInfo()
    {
        Logger.Log("BeginGetAndReportUserDeviceInfo");
    }

    public abstract string GetOSVersion();

    public abstract string GetMobileType();

    public abstract long GetTotalMemK();

    public abstract string GetSystemAvaialbeMemorySize();

    public abstract string GetSystemMemoryNotEnoughThreshold();

    public abstract int GetCPUCoresNum();

    /// <summary>
    /// 系统区域的国家码，如 zh-CN 记为 zh_cn
    /// </summary>
    public string GetCountryCode()
    {
        // The culture name's hyphens become underscores and its letters are lowered, so en-US
        // gives en_us.
        return CultureInfo.CurrentCulture.Name.Replace('-', '_').ToLower();
    }

    #endregion

    #region bill

    /// <summary>
    /// 玩家在商城页购买，平台子类向服务器创建订单
    /// </summary>
    public virtual void OnUserBuyInShopPage(int shopTemplateID, int price)
    {
        Logger.Log("OnUserBuyInShopPage:" + shopTemplateID + "," + price);
    }

    /// <summary>
    /// 服务器创建订单（2905）完成，平台子类开始 SDK 支付
    /// </summary>
    public virtual void OnCreateBillComplate(long billID, int shopItemID)
    {
        // The long billID overload serves the ScCreateBill reply, and the string one with
        // extraParams serves ScCreateBillSpecial.
        Logger.Log("OnCreateBillComplate:billID=" + billID + ",shopItemID=" + shopItemID);
    }

    /// <summary>
    /// 服务器创建特殊订单（2916）完成，extraParams 是服务器附带的平台参数
    /// </summary>
    public virtual void OnCreateBillComplate(string billID, int shopItemID, params string[] extraParams)
    {
        Logger.Log("OnCreateBillComplate:billID=" + billID + ",shopItemID=" + shopItemID);
    }

    /// <summary>
    /// 商品名称
    /// </summary>
    public string GetGoodsName(int shopItemID)
    {
        // Looks up the first template whose id equals shopItemID; GetGoodsDes does the same lookup
        // for the description.
        return GameSystem.Instance.ResourseManager.ShopItemTemplateList.Find(x => x.id == shopItemID).goods_name;
    }

    /// <summary>
    /// 商品描述
    /// </summary>
    public string GetGoodsDes(int shopItemID)
    {
        return GameSystem.Instance.ResourseManager.ShopItemTemplateList.Find(x => x.id == shopItemID).Goods_Des;
    }

    #endregion

    #region notification

    public virtual void SetOutLineNotification()
    {
        Logger.Log("SetOutLineNotification");
    }

    public abstract void SendNotification(string title, string description, long delayTime, NotificationType notificationType);

    #endregion

    #region voice

    /// <summary>
    /// 开始语音识别，记下识别结果的回调
    /// </summary>
    public virtual void StartListening(Action<string> onGetYuyinWord, Action<bool> onGetIsFinalState, Action<float> onRms)
    {
        // A new call replaces any callbacks from an earlier call, so only the latest caller's
        // callbacks are held.
        _onGetYuyinWord = onGetYuyinWord;
        _onGetIsFinalState = onGetIsFinalState;
        _onRms = onRms;
    }

    public virtual void StopListening()
    {
        // In the base, stopping and cancelling drop the callbacks the same way; a subclass that
        // needs them to differ must override.
        clearListening();
    }

    public virtual void CancelListening()
    {
        clearListening();
    }

    private void clearListening()
    {
        _onGetYuyinWord = null;
        _onGetIsFinalState = null;
        _onRms = null;
    }

    #endregion
}
