/*
 * Sets up the lobby home screen: module unlock display, activity menu button, tech bar, warehouse
 * button and the click handler of each entry. OnInitMenu runs the one-time setup and binds each
 * button to a navigation. OnNavigatedTo refreshes unlock state and task hints. It also registers a
 * tank part callback that OnNavigatedFrom removes, so part tips update only while this screen is
 * shown. The task hint callback set in OnInitMenu, by contrast, is not cleared on leaving.
 */
using System.Collections.Generic;
using Net.Model;
using UnityEngine;

/// <summary>
/// 开始菜单（大厅首页）：功能入口按模块解锁显示，活动按钮的任务提示，科技栏，GM 命令
/// </summary>
public class StartMenuController : LobbyMenuBase
{
    #region field attribute

    /// <summary>
    /// Created with the controller and exposed read-only, so callers share one instance.
    /// </summary>
    private readonly GMService _gmService = new GMService();

    private ModuleUnLockController _moduleUnLockController;
    private Transform _transTechToolBar;
    private UIButton _btnCangKu;

    /// <summary>
    /// 活动菜单的按钮
    /// </summary>
    public HuoDongMenuButtonController _huoDongMenuButtonController;

    public GMService GMService
    {
        get { return _gmService; }
    }

    #endregion

    #region LobbyMenuBase

    public override void OnInitMenu()
    {
        base.OnInitMenu();

        _moduleUnLockController = transform.Find("ModuleUnLock").GetComponent<ModuleUnLockController>();
        // Both controllers must be found and initialized here, because UpdatePlayerInfo calls into
        // both and would hit null references if OnInitMenu had not run.
        _moduleUnLockController.InitUI();
        _huoDongMenuButtonController = transform.Find("HuoDongMenu").GetComponent<HuoDongMenuButtonController>();
        _huoDongMenuButtonController.Init();
        // Task hint changes then call the activity button's ShowTaskOkCount directly.
        GameSystem.Instance.PlayerInfo.PlayerTaskInfo.ShowTaskNewMessage = _huoDongMenuButtonController.ShowTaskOkCount;
        _transTechToolBar = transform.Find("kejiToolBar");
        _btnCangKu = transform.Find("PropContainerBTN").GetComponent<UIButton>();

        UIEventListener.Get(transform.Find("bottemRightBar/MatchMenu/BtnSelectMode").gameObject).onClick = go =>
        {
            GameSystem.Instance.UIController.LobbyController.MainMenuController.SelectModeWindowController.NavigateTo();
        };
        // 好友界面只显示已有的列表，打开时向服务器要三个列表，应答到了刷新列表并结束等待
        UIEventListener.Get(transform.Find("LeftMenu/Grid/BtnFriend").gameObject).onClick = go =>
        {
            FriendWindowController friendWindowController = GameSystem.Instance.UIController.LobbyController.MainMenuController.FriendWindowController;
            friendWindowController.NavigateTo();
            friendWindowController.WaitLoadingTask.BeginLoading();
            GameSystem.Instance.NetworkProxy.GetFriendsList();
            GameSystem.Instance.NetworkProxy.GetApplyList();
            GameSystem.Instance.NetworkProxy.GetShieldList();
        };
        // The target menu is looked up on the main menu controller when the button is clicked, not
        // at setup.
        setEntry("HuoDongMenu/GridUp/BtnTask", mainMenu => mainMenu.DailyTaskController);
        setEntry("HuoDongMenu/GridUp/BtnChipBuy", mainMenu => mainMenu.ChipCoreBuyController);
        setEntry("HuoDongMenu/GridUp/BtnActivity", mainMenu => mainMenu.ActivityCenterWindowController);
        setEntry("LeftMenu/Grid/BtnChipSystem", mainMenu => mainMenu.chipSystemController);
        setEntry("LeftMenu/Grid/BtnPartUpgrade", mainMenu => mainMenu.TankPartMenuController);
        setEntry("LeftMenu/Grid/BtnSkillUpgrade", mainMenu => mainMenu.SkillUpgradeController);
        setEntry("HuoDongMenu/GridUp/BtnSetting", mainMenu => mainMenu.SettingWindowController);
        setEntry("PropContainerBTN", mainMenu => mainMenu.DaoJvWindowController);
        setEntry("HuoDongMenu/GridUp/BtnShop", mainMenu => mainMenu.ShopWindowController);
    }

    /// <summary>
    /// 回到首页时按当前的解锁条件刷新入口，刷新任务提示
    /// </summary>
    public override void OnNavigatedTo(NavigationEventArgs navigateFromArgs)
    {
        base.OnNavigatedTo(navigateFromArgs);
        // The home screen hides the back button that sub-screens such as skill upgrade show.
        GameSystem.Instance.UIController.LobbyController.MainMenuController.SetGoBackButtonVisualization(false);
        UpdatePlayerInfo();
        // Registered only while this screen is shown. The tips are computed at once so they are
        // current on arrival.
        GameSystem.Instance.PlayerInfo.PlayerTankPartInfo.updateStartMenumUIOnTankPartChanged = updateTankPartTips;
        updateTankPartTips();
    }

    public override void OnNavigatedFrom(NavigationEventArgs navigateToArgs)
    {
        base.OnNavigatedFrom(navigateToArgs);
        GameSystem.Instance.PlayerInfo.PlayerTankPartInfo.updateStartMenumUIOnTankPartChanged = null;
    }

    #endregion

    #region method

    /// <summary>
    /// 按玩家信息刷新入口的解锁和任务提示（回到首页和收到玩家信息时）
    /// </summary>
    public void UpdatePlayerInfo()
    {
        _moduleUnLockController.CheckModuleIsUnLockAndUpdateUI();
        _huoDongMenuButtonController.ShowTaskOkCount();
    }

    /// <summary>
    /// 当前坦克有升级完成可领取的部件时，部件入口上显示提示
    /// </summary>
    private void updateTankPartTips()
    {
        List<TankPartModel> partList;
        // TryGetValue leaves partList null when the equipped tank has no entry, and that hides the
        // tip.
        GameSystem.Instance.PlayerInfo.TankPartList.TryGetValue(GameSystem.Instance.PlayerInfo.CurrentEqquipmentTankId, out partList);
        // The tip shows when at least one part of the equipped tank is in EnableReceived.
        transform.Find("LeftMenu/Grid/BtnPartUpgrade/SpriteNew").gameObject.SetActive(partList != null && partList.Exists(p => p.PartState == TankPartStateType.EnableReceived));
    }

    /// <summary>
    /// 入口按钮：点击切换到它的界面（未解锁的入口隐藏或不可点）
    /// </summary>
    private void setEntry(string buttonPath, System.Func<MainMenuController, LobbyMenuBase> getMenu)
    {
        // Assigning onClick replaces any handler already on the button.
        UIEventListener.Get(transform.Find(buttonPath).gameObject).onClick = go =>
        {
            getMenu(GameSystem.Instance.UIController.LobbyController.MainMenuController).NavigateTo();
        };
    }

    /// <summary>
    /// 刷新科技栏：每类科技一格，显示装备中的科技，点击弹出它的说明
    /// </summary>
    public void updateTechCellsInfo()
    {
        BaseData baseData = GameSystem.Instance.ResourseManager.BaseData;
        // Each tech type's cell, found by the type's name, shows only when one of its techs is
        // equipped. A null equip list hides the cell.
        foreach (TechDataItem techDataItem in GameSystem.Instance.PlayerInfo.TechDataInfo.TechDataItemList)
        {
            Transform techCell = _transTechToolBar.Find(techDataItem.TechItemType.ToString());
            TechItemEquipInfo equipedTech = techDataItem.TechItemEquipInfoList == null ? null : techDataItem.TechItemEquipInfoList.Find(p => p.TechEquipState == TechEquipState.Equiped);
            techCell.gameObject.SetActive(equipedTech != null);
            if (equipedTech != null)
            {
                // The cell's skin template is looked up by the equipped tech's TechID.
                techCell.GetComponent<TechInfoControllor>().skinInfoTemp = baseData.t_skin_templete_List.Find(p => p.id == equipedTech.TechID);
            }
        }
    }

    /// <summary>
    /// 仓库入口是否可用（仓库按模块解锁）
    /// </summary>
    public void UpdateStartMenuCangkuState(bool isUnLock)
    {
        // A locked warehouse leaves the button in place but disabled rather than hidden.
        _btnCangKu.isEnabled = isUnLock;
    }

    #endregion
}
