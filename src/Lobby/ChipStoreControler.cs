/// <summary>
/// 芯片仓库界面：打开前设置打开方式，替换时还设置被替换的芯片
/// </summary>
public class ChipStoreControler : LobbyMenuBase
{
    /// <summary>
    /// 查看芯片库还是选择芯片替换
    /// </summary>
    public OperationType _operationType;

    /// <summary>
    /// 要被替换的已装备芯片
    /// </summary>
    public chipStoreModel _replacedChipModel;

    #region LobbyMenuBase

    /// <summary>
    /// Entering only shows the main menu's back button. The public mode and replaced-chip fields
    /// are not touched here, so they keep whatever was last set.
    /// </summary>
    public override void OnNavigatedTo(NavigationEventArgs navigateFromArgs)
    {
        base.OnNavigatedTo(navigateFromArgs);
        GameSystem.Instance.UIController.LobbyController.MainMenuController.SetGoBackButtonVisualization(true);
    }

    #endregion
}
