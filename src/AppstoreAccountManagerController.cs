/*
 * Sets up a lobby menu panel with two account name labels and two buttons. OnInitMenu finds the
 * child widgets by path and adds click sounds before the base initialisation runs. The close
 * button returns through the main menu controller's GoBack, and each arrival at the menu runs
 * UpdateUI after the base handler.
 */
using Net.Model;
using UnityEngine;

/// <summary>
/// 苹果账号管理菜单界面
/// </summary>
public class AppstoreAccountManagerController : LobbyMenuBase
{
    private UILabel _lblCurAccGameCenterName;
    private UILabel _lblCurLoginGameCenterName;

    private UIButton _btnChangeAccount;
    private UIButton _btnClose;

    public override void OnInitMenu()
    {
        _lblCurAccGameCenterName = transform.Find("AccountMgr/CurAccountBindGC/lblCurAccountGC").GetComponent<UILabel>();
        _lblCurLoginGameCenterName = transform.Find("AccountMgr/CurDeviceLoginGC/lblCurDeviceGC").GetComponent<UILabel>();

        _btnClose = transform.Find("BtnClose").GetComponent<UIButton>();
        _btnClose.AddTankUIPlaySound(TankUIPlaySound.PlayTrigger.OnClick);
        // EventDelegate.Set replaces any handlers already on onClick, so closeWindow is the only
        // one.
        EventDelegate.Set(_btnClose.onClick, closeWindow);
        _btnChangeAccount = transform.Find("AccountMgr/BtnHandOver").GetComponent<UIButton>();
        _btnChangeAccount.AddTankUIPlaySound(TankUIPlaySound.PlayTrigger.OnClick);
        base.OnInitMenu();
    }

    private void closeWindow()
    {
        GameSystem.Instance.UIController.LobbyController.MainMenuController.GoBack();
    }

    public override void OnNavigatedTo(NavigationEventArgs navigateFromArgs)
    {
        base.OnNavigatedTo(navigateFromArgs);
        UpdateUI();
    }

    public void UpdateUI()
    {
    }

    private bool isCanChangeAccount()
    {
        return false;
    }

    private void changeAccount()
    {
    }
}
