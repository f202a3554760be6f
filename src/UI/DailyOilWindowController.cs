/// <summary>
/// 每日领油界面（任务跳转的目标）
/// </summary>
public class DailyOilWindowController : LobbyMenuBase
{
    #region LobbyMenuBase

    public override void OnNavigatedTo(NavigationEventArgs navigateFromArgs)
    {
        base.OnNavigatedTo(navigateFromArgs);
        // The base call activates the window first; this only adds the back button, which
        // switchMenu never hides by itself.
        GameSystem.Instance.UIController.LobbyController.MainMenuController.SetGoBackButtonVisualization(true);
    }

    #endregion
}
