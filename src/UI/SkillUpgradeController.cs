/// <summary>
/// 技能升级界面（任务跳转的目标）
/// </summary>
public class SkillUpgradeController : LobbyMenuBase
{
    #region LobbyMenuBase

    /// <summary>
    /// Shows the main menu's back button. The start menu hides it again when it is entered.
    /// </summary>
    public override void OnNavigatedTo(NavigationEventArgs navigateFromArgs)
    {
        base.OnNavigatedTo(navigateFromArgs);
        GameSystem.Instance.UIController.LobbyController.MainMenuController.SetGoBackButtonVisualization(true);
    }

    #endregion
}
