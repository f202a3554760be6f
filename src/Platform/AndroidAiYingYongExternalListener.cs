using System;

/// <summary>
/// 爱应用
/// </summary>
public class AndroidAiYingYongExternalListener : AndroidChannelExternalListener
{
    private Action _setRoleDataOnGameServerLoginComplete;

    /// <summary>
    /// 游戏服务器登录完成后向 SDK 设置角色数据，由 TankAiYingYongExternalCaller 在平台登录时设置
    /// </summary>
    public Action SetRoleDataOnGameServerLoginComplete
    {
        get { return _setRoleDataOnGameServerLoginComplete; }
        set { _setRoleDataOnGameServerLoginComplete = value; }
    }

    /// <summary>
    /// 原生登录库的登录回调（TankAiYingYongExternalCaller 用 setLoginListener 注册），走平台登录完成后的登录
    /// </summary>
    public void OnLoginPlatformComplete(string param)
    {
        OnPlatformLoginComplate(param);
    }
}
