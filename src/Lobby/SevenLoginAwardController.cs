/// <summary>
/// 七日登录奖励界面：当天的奖励未领取时可以领取（3603）
/// </summary>
public class SevenLoginAwardController : LobbyMenuBase
{
    #region field attribute

    private UIButton _btnReceive;
    private UILabel _lblDay;

    #endregion

    #region override

    public override void OnInitMenu()
    {
        base.OnInitMenu();

        _lblDay = transform.Find("Window/LblDay").GetComponent<UILabel>();
        _btnReceive = transform.Find("Window/BtnReceive").GetComponent<UIButton>();
        EventDelegate.Set(_btnReceive.onClick, onBtnReceive);
        _btnReceive.AddTankUIPlaySound(TankUIPlaySound.PlayTrigger.OnClick);
    }

    public override void OnNavigatedTo(NavigationEventArgs navigateFromArgs)
    {
        base.OnNavigatedTo(navigateFromArgs);
        GameSystem.Instance.UIController.LobbyController.MainMenuController.SetGoBackButtonVisualization(true);

        // Registered on each visit so the award info can redraw this window when a claim result
        // arrives. It is cleared in OnNavigatedFrom so a window that is no longer shown is not
        // updated.
        GameSystem.Instance.PlayerInfo.PlayerSevenLogionAwardInfo.OnReceiveComplete = updateWindow;
        updateWindow();
    }

    public override void OnNavigatedFrom(NavigationEventArgs navigateToArgs)
    {
        base.OnNavigatedFrom(navigateToArgs);

        GameSystem.Instance.PlayerInfo.PlayerSevenLogionAwardInfo.OnReceiveComplete = null;
    }

    #endregion

    #region method

    /// <summary>
    /// 显示第几天；七天未完成且当天未领取时领取按钮可用
    /// </summary>
    private void updateWindow()
    {
        PlayerSevenLogionAwardInfo sevenLoginInfo = GameSystem.Instance.PlayerInfo.PlayerSevenLogionAwardInfo;

        // SevenLoginAwardID fills the translated "SevenLoginDay" format string.
        _lblDay.text = string.Format("SevenLoginDay".Translate(), sevenLoginInfo.SevenLoginAwardID);
        // For example, if seven days are not yet complete but today's award is already received,
        // the button is disabled.
        _btnReceive.isEnabled = !sevenLoginInfo.IsPlayerCompleteSevenLogin && !sevenLoginInfo.IsPlayerReceiveCurAward;
    }

    private void onBtnReceive()
    {
        // The loading mask is raised before the request is sent; this class never ends it.
        WaitLoadingTask.BeginLoading(true);
        // Claims the award ID the player info currently holds.
        GameSystem.Instance.NetworkProxy.GetSevenLoginAward(GameSystem.Instance.PlayerInfo.PlayerSevenLogionAwardInfo.SevenLoginAwardID);
    }

    #endregion
}
