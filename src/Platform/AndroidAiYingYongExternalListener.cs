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
}
