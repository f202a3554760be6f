/*
 * Callbacks from the platform to the game; GameLoadingManager calls OnGameServerConnected after a
 * successful connect and OnGameServerLoginFailed for any result other than 1.
 */
using System;

/// <summary>
/// 外部平台（渠道 SDK）回调游戏的接口，经 ExternalInteractionController.ExternalListener 使用
/// </summary>
public interface IExternalListener
{
    bool IsEnableSwitchAccount { get; }

    bool IsShowChangeLanguage { get; }

    void OnInitPlatformComplate(string param);

    void OnGameServerConnected();

    void OnGameServerLoginFailed(int errorCode, Action<LoginComplateEventArgs> onCallback);
}
