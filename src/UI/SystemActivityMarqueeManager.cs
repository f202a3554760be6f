/// <summary>
/// 系统活动跑马灯：在顶部的系统公告栏上滚动显示
/// </summary>
public class SystemActivityMarqueeManager
{
    #region field attribute

    private SystemNoticeController _systemNoticeController;

    #endregion

    #region method

    /// <summary>
    /// 全局界面启动时调用：记下显示跑马灯的系统公告栏
    /// </summary>
    public void Init()
    {
        // Reads the bar through UIController, so the global window controller has to be assigned
        // there before Init is called.
        _systemNoticeController = GameSystem.Instance.UIController.GlobalUIWindowController.SystemNoticeController;
    }

    #endregion
}
