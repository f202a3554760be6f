/// <summary>
/// 带量包基础：没有自己 SDK 的平台用 Android 通用做法
/// </summary>
public class AndroidEmptyExternalCaller : AndroidExternalCaller
{
    /// <summary>
    /// 没有平台 SDK 的登录，平台登录即刻完成，直接登录游戏服务器
    /// </summary>
    public override void BeginLoginPlatform()
    {
        GameSystem.Instance.GameLoadingManager.BeginGameServerLogin();
    }

    /// <summary>
    /// 没有平台账号可切换，直接重置后重新登录
    /// </summary>
    public override void ChangePlatformAccount()
    {
        GameSystem.Instance.GameLoadingManager.ResetAndLogin();
    }
}
