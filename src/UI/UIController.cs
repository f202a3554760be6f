/// <summary>
/// 界面的入口：启动场景上的全局界面、加载界面，以及进入大厅后的大厅界面
/// </summary>
public class UIController
{
    #region field attribute

    /// <summary>
    /// Plain backing fields whose setters do no checks, so each property stays null until its owner
    /// assigns it.
    /// </summary>
    private LobbyController _lobbyController;
    private GlobalUIWindowController _globalUIWindowController;
    private UILoadingController _UILoadingController;

    /// <summary>
    /// 大厅界面，进入大厅时由 LobbyController.Create 设置
    /// </summary>
    public LobbyController LobbyController
    {
        get { return _lobbyController; }
        set { _lobbyController = value; }
    }

    /// <summary>
    /// 对话框、公告、等待界面的宿主，启动时由 GameBaseController 设置
    /// </summary>
    public GlobalUIWindowController GlobalUIWindowController
    {
        get { return _globalUIWindowController; }
        set { _globalUIWindowController = value; }
    }

    /// <summary>
    /// 加载界面，启动时由 GameBaseController 设置，进入大厅后销毁
    /// </summary>
    public UILoadingController UILoadingController
    {
        // DestroyLoadingUI does not reset this property; once the object is destroyed, Unity's ==
        // override makes the kept reference compare equal to null.
        get { return _UILoadingController; }
        set { _UILoadingController = value; }
    }

    #endregion
}
