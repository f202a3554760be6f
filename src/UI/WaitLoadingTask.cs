/// <summary>
/// 等待服务器应答：开始时显示全局的等待界面，收到应答后结束
/// </summary>
public class WaitLoadingTask
{
    #region method

    /// <summary>
    /// 显示等待界面；isShowImmediately 为 false 时稍后才显示，应答很快时不会闪一下
    /// </summary>
    public void BeginLoading(bool isShowImmediately = false)
    {
        GameSystem.Instance.UIController.GlobalUIWindowController.UIWaitLoadingController.BeginLoading(isShowImmediately);
    }

    /// <summary>
    /// 隐藏等待界面
    /// </summary>
    public void EndLoading()
    {
        GameSystem.Instance.UIController.GlobalUIWindowController.UIWaitLoadingController.EndLoading();
    }

    #endregion
}
