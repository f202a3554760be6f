/// <summary>
/// 守卫荣耀次数用完时的重置界面（任务跳转的目标）
/// </summary>
public class GuardGloryResetController : LobbyMenuBase
{
    #region LobbyMenuBase

    public override void OnNavigatedTo(NavigationEventArgs navigateFromArgs)
    {
        base.OnNavigatedTo(navigateFromArgs);
        // The base call shows the window; the back button is turned on here because menu switching
        // leaves it as it was.
        GameSystem.Instance.UIController.LobbyController.MainMenuController.SetGoBackButtonVisualization(true);
    }

    #endregion
}
