using System;
using UnityEngine;

/// <summary>
/// Android 平台 SDK 的回调接收者，挂在 ExternalInteractionController 的 GameObject 上，
/// Java 端用 UnitySendMessage 调用它的公开方法；各平台子类重写登录参数和失败处理
/// </summary>
public class AndroidExternalListener : MonoBehaviour, IExternalListener
{
    #region platform switch

    /// <summary>
    /// 是否允许切换账号
    /// </summary>
    public virtual bool IsEnableSwitchAccount
    {
        get { return true; }
    }

    /// <summary>
    /// 是否显示一键反馈
    /// </summary>
    public virtual bool IsShowYijianFankui
    {
        get { return true; }
    }

    /// <summary>
    /// 是否显示切换语言
    /// </summary>
    public virtual bool IsShowChangeLanguage
    {
        get { return true; }
    }

    #endregion

    #region java callback

    /// <summary>
    /// 平台 SDK 初始化完成
    /// </summary>
    public virtual void OnInitPlatformComplate(string param)
    {
        Logger.Log("OnInitPlatformComplate:" + param);
    }

    /// <summary>
    /// 平台登录完成；子类记下平台凭据并开始游戏服务器登录
    /// </summary>
    public virtual void OnPlatformLoginComplate(string param)
    {
        Logger.Log("OnPlatformLoginComplate");
    }

    #endregion

    #region game server

    /// <summary>
    /// 已连上游戏服务器，子类在此之前发出登录请求
    /// </summary>
    public virtual void OnGameServerConnected()
    {
        Logger.Log("OnGameServerConnected");
    }

    /// <summary>
    /// 游戏服务器登录失败
    /// </summary>
    public virtual void OnGameServerLoginFailed(int errorCode, Action<LoginComplateEventArgs> onCallback)
    {
        Logger.LogError("OnGameServerLoginFailed:" + errorCode);
    }

    #endregion
}
