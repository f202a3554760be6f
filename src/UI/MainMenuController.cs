/*
 * Owns the lobby windows and switches between them. Init caches each window from a direct child
 * with a fixed name, calls OnInitMenu on every LobbyMenuBase found on a direct child, which hides
 * it, and then navigates to the start menu. Navigation keeps a back stack: NavigateTo pushes the
 * menu being left unless the target is already stacked, GoBack pops one entry, and both end in
 * switchMenu, which calls OnNavigatedFrom on the old menu before OnNavigatedTo on the new one. The
 * back button changes only through SetGoBackButtonVisualization, as ChatWindow and the task
 * targets call in their OnNavigatedTo.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 大厅主菜单：持有并初始化各个界面（大厅界面下按路径找到），
/// 负责界面切换（NavigateTo 记入返回栈，GoBack 回到上一个界面）和返回按钮
/// </summary>
public class MainMenuController : MonoBehaviour
{
    #region field attribute

    /// <summary>
    /// The last entry is the top. As long as only NavigateTo and GoBack change it, it never holds
    /// the current menu and never holds a menu twice.
    /// </summary>
    private readonly List<LobbyMenuBase> _backStack = new List<LobbyMenuBase>();
    /// <summary>
    /// Null only before the first NavigateTo in Init.
    /// </summary>
    private LobbyMenuBase _currentMenu;
    private GameObject _btnGoBack;
    private StartMenuController _startMenuController;
    private FriendWindowController _friendWindowController;
    private ChatWindow _chatWindow;
    private PopupListMenuContoller _popupListMenuContoller;
    private SelectModeWindowController _selectModeWindowController;
    private WindowRelationShipController _windowRelationShipController;
    private TeamBaseController _teamBaseController;
    private TeamMatchingController _teamMatchingController;
    private TankInfoWindw _tankInfoWindw;
    private TankPartMenuController _tankPartMenuController;
    private TankUpgradeMenuController _tankUpgradeMenuController;
    private SkillUpgradeController _skillUpgradeController;
    private TechWindowController _techWindowController;
    private DailyOilWindowController _dailyOilWindowController;
    private ExchangeCoinController _exchangeCoinController;
    private GuardGloryResetController _guardGloryResetController;
    private ActivityCenterWindow _activityCenterWindowController;
    private DailyTaskController _dailyTaskController;
    private AchievementTipController _achievementTipController;
    private AwardsWindowLobbyController _awardsWindowLobbyController;
    private SevenLoginAwardController _sevenLoginAwardController;
    private ChipCoreBuyController _chipCoreBuyController;
    private ChipStoreControler _chipStoreControler;
    private ChipUpgradeController _chipUpgradeController;
    private ChipSystemController _chipSystemController;
    private DaoJvWindowController _daoJvWindowController;
    private ItemTipsController _itemTipsController;
    private SettingWindowController _settingWindowController;
    private GuideTipsWindowController _guideTipsWindowController;
    private AppstoreAccountManagerController _appstoreAccountManagerController;
    private ShopWindowController _shopWindowController;

    #endregion

    #region 界面

    /// <summary>
    /// 开始菜单（大厅首页）
    /// </summary>
    public StartMenuController StartMenuController
    {
        // Comes from the StartMenu child and is the first menu shown; null until Init.
        get { return _startMenuController; }
    }

    /// <summary>
    /// 好友
    /// </summary>
    public FriendWindowController FriendWindowController
    {
        // Comes from FriendWindow; unlike the others, it also gets its own Init call after
        // OnInitMenu.
        get { return _friendWindowController; }
    }

    /// <summary>
    /// 聊天
    /// </summary>
    public ChatWindow ChatWindow
    {
        // Comes from the ChatWindow child; null until Init.
        get { return _chatWindow; }
    }

    /// <summary>
    /// 好友、聊天的操作菜单
    /// </summary>
    public PopupListMenuContoller PopupListMenuContoller
    {
        get { return _popupListMenuContoller; }
    }

    /// <summary>
    /// 模式选择
    /// </summary>
    public SelectModeWindowController SelectModeWindowController
    {
        get { return _selectModeWindowController; }
    }

    /// <summary>
    /// 任务跳转到界面和模式
    /// </summary>
    public WindowRelationShipController WindowRelationShipController
    {
        get { return _windowRelationShipController; }
    }

    /// <summary>
    /// 队伍
    /// </summary>
    public TeamBaseController TeamBaseController
    {
        // Comes from the TeamWindow child; null until Init.
        get { return _teamBaseController; }
    }

    /// <summary>
    /// 匹配中
    /// </summary>
    public TeamMatchingController TeamMatchingController
    {
        // Comes from the TeamMatchingWindow child; null until Init.
        get { return _teamMatchingController; }
    }

    /// <summary>
    /// 查看别人的坦克
    /// </summary>
    public TankInfoWindw TankInfoWindw
    {
        get { return _tankInfoWindw; }
    }

    /// <summary>
    /// 坦克部件
    /// </summary>
    public TankPartMenuController TankPartMenuController
    {
        // Comes from the TankPartMenu child; null until Init.
        get { return _tankPartMenuController; }
    }

    /// <summary>
    /// 坦克进化
    /// </summary>
    public TankUpgradeMenuController TankUpgradeMenuController
    {
        get { return _tankUpgradeMenuController; }
    }

    /// <summary>
    /// 技能升级
    /// </summary>
    public SkillUpgradeController SkillUpgradeController
    {
        // Comes from the SkillUpgradeWindow child; null until Init.
        get { return _skillUpgradeController; }
    }

    /// <summary>
    /// 科技
    /// </summary>
    public TechWindowController TechWindowController
    {
        get { return _techWindowController; }
    }

    /// <summary>
    /// 每日领油
    /// </summary>
    public DailyOilWindowController DailyOilWindowController
    {
        // Comes from DailyOilWindow; its OnNavigatedTo shows the back button.
        get { return _dailyOilWindowController; }
    }

    /// <summary>
    /// 兑换金币
    /// </summary>
    public ExchangeCoinController ExchangeCoinController
    {
        get { return _exchangeCoinController; }
    }

    /// <summary>
    /// 守卫荣耀次数重置
    /// </summary>
    public GuardGloryResetController GuardGloryResetController
    {
        get { return _guardGloryResetController; }
    }

    /// <summary>
    /// 活动中心
    /// </summary>
    public ActivityCenterWindow ActivityCenterWindowController
    {
        // Returns an ActivityCenterWindow taken from the ActivityCenterWindow child.
        get { return _activityCenterWindowController; }
    }

    /// <summary>
    /// 每日任务和成就
    /// </summary>
    public DailyTaskController DailyTaskController
    {
        // Comes from the DailyTaskWindow child; null until Init.
        get { return _dailyTaskController; }
    }

    /// <summary>
    /// 达成成就的提示
    /// </summary>
    public AchievementTipController AchievementTipController
    {
        get { return _achievementTipController; }
    }

    /// <summary>
    /// 获得奖励
    /// </summary>
    public AwardsWindowLobbyController AwardsWindowLobbyController
    {
        get { return _awardsWindowLobbyController; }
    }

    /// <summary>
    /// 七日登录奖励
    /// </summary>
    public SevenLoginAwardController SevenLoginAwardController
    {
        get { return _sevenLoginAwardController; }
    }

    /// <summary>
    /// 芯片抽取
    /// </summary>
    public ChipCoreBuyController ChipCoreBuyController
    {
        get { return _chipCoreBuyController; }
    }

    /// <summary>
    /// 芯片仓库
    /// </summary>
    public ChipStoreControler ChipStoreControler
    {
        get { return _chipStoreControler; }
    }

    /// <summary>
    /// 芯片升级
    /// </summary>
    public ChipUpgradeController ChipUpgradeController
    {
        get { return _chipUpgradeController; }
    }

    /// <summary>
    /// 芯片系统
    /// </summary>
    public ChipSystemController chipSystemController
    {
        // Comes from ChipSystemWindow; this property name starts in lower case, unlike its
        // neighbours.
        get { return _chipSystemController; }
    }

    /// <summary>
    /// 道具（仓库和军需官）
    /// </summary>
    public DaoJvWindowController DaoJvWindowController
    {
        get { return _daoJvWindowController; }
    }

    /// <summary>
    /// 物品说明
    /// </summary>
    public ItemTipsController ItemTipsController
    {
        get { return _itemTipsController; }
    }

    /// <summary>
    /// 设置
    /// </summary>
    public SettingWindowController SettingWindowController
    {
        get { return _settingWindowController; }
    }

    /// <summary>
    /// 新手引导提示
    /// </summary>
    public GuideTipsWindowController GuideTipsWindowController
    {
        // Comes from GuideTipsWindow; its cursor lock is reached through this.
        get { return _guideTipsWindowController; }
    }

    /// <summary>
    /// App Store 账号
    /// </summary>
    public AppstoreAccountManagerController AppstoreAccountManagerController
    {
        // Comes from the AppstoreAccountWindow child; null until Init.
        get { return _appstoreAccountManagerController; }
    }

    /// <summary>
    /// 商城
    /// </summary>
    public ShopWindowController ShopWindowController
    {
        // Comes from the ShopWindow child; null until Init.
        get { return _shopWindowController; }
    }

    #endregion

    #region method

    /// <summary>
    /// 进入大厅时调用：找到各个界面并初始化，然后显示开始菜单
    /// </summary>
    public void Init()
    {
        // Each Find needs a direct child with exactly this name; a missing one returns null, and
        // the GetComponent call then throws and stops Init.
        _startMenuController = transform.Find("StartMenu").GetComponent<StartMenuController>();
        _friendWindowController = transform.Find("FriendWindow").GetComponent<FriendWindowController>();
        _chatWindow = transform.Find("ChatWindow").GetComponent<ChatWindow>();
        _popupListMenuContoller = transform.Find("PopupListMenu").GetComponent<PopupListMenuContoller>();
        _selectModeWindowController = transform.Find("SelectModeWindow").GetComponent<SelectModeWindowController>();
        _windowRelationShipController = transform.Find("WindowRelationShip").GetComponent<WindowRelationShipController>();
        _teamBaseController = transform.Find("TeamWindow").GetComponent<TeamBaseController>();
        _teamMatchingController = transform.Find("TeamMatchingWindow").GetComponent<TeamMatchingController>();
        _tankInfoWindw = transform.Find("TankInfoWindow").GetComponent<TankInfoWindw>();
        _tankPartMenuController = transform.Find("TankPartMenu").GetComponent<TankPartMenuController>();
        _tankUpgradeMenuController = transform.Find("TankUpgradeMenu").GetComponent<TankUpgradeMenuController>();
        _skillUpgradeController = transform.Find("SkillUpgradeWindow").GetComponent<SkillUpgradeController>();
        _techWindowController = transform.Find("TechWindow").GetComponent<TechWindowController>();
        _dailyOilWindowController = transform.Find("DailyOilWindow").GetComponent<DailyOilWindowController>();
        _exchangeCoinController = transform.Find("ExchangeCoinWindow").GetComponent<ExchangeCoinController>();
        _guardGloryResetController = transform.Find("GuardGloryResetWindow").GetComponent<GuardGloryResetController>();
        _activityCenterWindowController = transform.Find("ActivityCenterWindow").GetComponent<ActivityCenterWindow>();
        _dailyTaskController = transform.Find("DailyTaskWindow").GetComponent<DailyTaskController>();
        _achievementTipController = transform.Find("AchievementTip").GetComponent<AchievementTipController>();
        _awardsWindowLobbyController = transform.Find("AwardsWindow").GetComponent<AwardsWindowLobbyController>();
        _sevenLoginAwardController = transform.Find("SevenLoginAwardWindow").GetComponent<SevenLoginAwardController>();
        _chipCoreBuyController = transform.Find("ChipCoreBuyWindow").GetComponent<ChipCoreBuyController>();
        _chipStoreControler = transform.Find("ChipStoreWindow").GetComponent<ChipStoreControler>();
        _chipUpgradeController = transform.Find("ChipUpgradeWindow").GetComponent<ChipUpgradeController>();
        _chipSystemController = transform.Find("ChipSystemWindow").GetComponent<ChipSystemController>();
        _daoJvWindowController = transform.Find("DaoJvWindow").GetComponent<DaoJvWindowController>();
        _itemTipsController = transform.Find("ItemTips").GetComponent<ItemTipsController>();
        _settingWindowController = transform.Find("SettingWindow").GetComponent<SettingWindowController>();
        _guideTipsWindowController = transform.Find("GuideTipsWindow").GetComponent<GuideTipsWindowController>();
        _appstoreAccountManagerController = transform.Find("AppstoreAccountWindow").GetComponent<AppstoreAccountManagerController>();
        _shopWindowController = transform.Find("ShopWindow").GetComponent<ShopWindowController>();

        _btnGoBack = transform.Find("BtnGoBack").gameObject;
        // A click calls GoBack, which does nothing while the stack is empty.
        UIEventListener.Get(_btnGoBack).onClick = go => GoBack();
        // Hidden at start; the start menu is the first screen and the stack is empty then.
        _btnGoBack.SetActive(false);

        // Only direct children are scanned, and every LobbyMenuBase component there is
        // initialized, cached or not; the base OnInitMenu hides each one.
        foreach (Transform child in transform)
        {
            foreach (LobbyMenuBase menu in child.GetComponents<LobbyMenuBase>())
            {
                menu.OnInitMenu();
            }
        }
        // 好友界面用自己的 Init 找控件
        _friendWindowController.Init();

        // Runs after OnInitMenu has hidden everything, so the start menu is shown by its
        // OnNavigatedTo; with no current menu yet, nothing is pushed.
        NavigateTo(_startMenuController);
    }

    /// <summary>
    /// 切换到界面：当前界面记入返回栈；要去的界面已在返回栈里时回到它，它上面的不再返回
    /// </summary>
    public void NavigateTo(LobbyMenuBase menu)
    {
        // Navigating to the current menu does nothing, so its OnNavigatedTo does not run again and
        // it is not refreshed.
        if (menu == _currentMenu)
        {
            return;
        }

        // Example: stack [Start, Friend], current Chat. NavigateTo(Friend) finds index 1, keeps
        // [Start] and shows Friend, dropping Chat. NavigateTo(Team) instead pushes Chat, giving
        // [Start, Friend, Chat] with Team current.
        int index = _backStack.IndexOf(menu);
        if (index >= 0)
        {
            // Removes the target and everything above it, since the target becomes current.
            _backStack.RemoveRange(index, _backStack.Count - index);
        }
        else if (_currentMenu != null)
        {
            _backStack.Add(_currentMenu);
        }
        switchMenu(menu);
    }

    /// <summary>
    /// 回到上一个界面，已在第一个界面时不动
    /// </summary>
    public void GoBack()
    {
        // With an empty stack, as on the start menu, a back button click does nothing.
        if (_backStack.Count == 0)
        {
            return;
        }

        LobbyMenuBase previousMenu = _backStack[_backStack.Count - 1];
        // The menu being left is not pushed, so there is no way forward again.
        _backStack.RemoveAt(_backStack.Count - 1);
        switchMenu(previousMenu);
    }

    /// <summary>
    /// 显示或隐藏返回按钮
    /// </summary>
    public void SetGoBackButtonVisualization(bool isVisible)
    {
        // Nothing else here changes the button after Init, so the state set last by any menu
        // stays.
        _btnGoBack.SetActive(isVisible);
    }

    /// <summary>
    /// 查看玩家信息：向服务器请求（2001）
    /// </summary>
    public void ShowPlayerInformation(long uid)
    {
        // Only sends the request with the UID; nothing is displayed by this method.
        GameSystem.Instance.NetworkProxy.SendShowPlayerInfo(uid);
    }

    private void switchMenu(LobbyMenuBase menu)
    {
        // One empty args object is shared by both calls.
        var args = new NavigationEventArgs();
        if (_currentMenu != null)
        {
            // The old menu is hidden before the new one is shown; the new one becomes current
            // before its OnNavigatedTo, so code there already sees it as current.
            _currentMenu.OnNavigatedFrom(args);
        }
        _currentMenu = menu;
        menu.OnNavigatedTo(args);
    }

    #endregion
}
