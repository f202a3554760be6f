/*
 * Holds the game's global services behind a lazily created singleton. Many managers are created on
 * first access by their getters. GameBaseController, SoundManager, GameFontManager,
 * ObjectPoolManager, NetMessageController and ExternalInteractionController are assigned from
 * outside and stay null until set. Reset ends a login session: it closes the network, drops
 * session managers so their getters build fresh ones, and resets resources and localisation.
 * ClearInstance drops the whole singleton so that the next Instance read builds a new one.
 */
using System;
using UnityEngine;

public class GameSystem
{

    #region Field
    static GameSystem _instance;

    /// <summary>
    /// 是否在APP启动时初始化过
    /// </summary>
    bool _isInitedOnApplicationStarted = false;

    /// <summary>
    /// 军团权限管理
    /// </summary>
    LegionRightManager _legionRightManager = null;
    /// <summary>
    /// 与服务器的消息交互控制器
    /// </summary>
    NetMessageController _netMessageController;
    
    /// <summary>
    /// 逻辑层引擎基本功能的实现类
    /// </summary>
    GameBaseController _gameBaseController;
    /// <summary>
    /// 与外部系统的数据交互
    /// </summary>
    ExternalInteractionController _externalInteractionController;

    //大厅时间管理
    SyncTimeManager _syncTimeManager;
    /// <summary>
    /// 声音管理
    /// </summary>
    SoundManager _soundManager;
    ///字体管理
    GameFontManager _gameFontManager;
    /// <summary>
    /// 新手引导
    /// </summary>
    NewbieGuideManager _newbieGuideManager;
    /// <summary>
    /// 对象池管理器
    /// </summary>
    ObjectPoolManager _objectPoolManager;
    /// <summary>
    /// 基础资源管理
    /// </summary>
    ResourseManager _resourseManager;
    UserSettingManager _userSettingManager;

    NetworkProxy _networkProxy;

    PlayerInfo _playerInfo;
    UIController _UIController;

    /// <summary>
    /// Every new instance starts in the Login state.
    /// </summary>
    GameState _currentGameState = GameState.Login;
    CommonService _commonService;
    GameLoadingManager _gameLoadingManager;
    GameLevelBaseInfo _curGameLevelInfo;

    bool _isGameInited;

    /// <summary>
    /// 战斗回调大厅管理器
    /// </summary>
    BattleCallbackLobbyManager _battleCallbackLobbyManager;

    TalkingDataInteraction _talkingDataInteraction;

    #endregion

    #region Method

    public static GameSystem Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameSystem();
            }
            return _instance;
        }
    }
    public static void CheckIsResetScript()
    {
        try
        {
            // Any exception from the update check is logged by its message and swallowed, so the
            // caller continues.
            Instance.ResourseManager.UpdateManager.CheckIsResetScript();
        }
        catch (System.Exception ex)
        {
            Debug.LogError("CheckIsResetScript faield......:" + ex.Message);
        }
    }
    public void ClearInstance()
    {
        _instance = null;
    }

    public bool IsInitedOnApplicationStarted
    {
        get { return _isInitedOnApplicationStarted; }
        set { _isInitedOnApplicationStarted = value; }
    }

    #endregion

    #region property


    public void Reset()
    {
        this.Try(() =>
        {
            GameSystem.Instance.UIController.LobbyController.MainMenuController.GuideTipsWindowController.CursorLockController.LockInput();
        });

        // The network is closed and its queued server messages cleared before the session objects
        // below are dropped.
        NetworkProxy.CloseServer();
        NetworkProxy.NetMessagePool.S2CMessageQueue.Clear();
        // Nulling a lazily created field makes its getter build a fresh object on the next read.
        _legionRightManager = null;
        // These two managers are not lazy, so Reset needs GameBaseController and SoundManager to
        // have been assigned.
        _gameBaseController.Reset();
        _syncTimeManager = null;
        SoundManager.ClearSound();

        _newbieGuideManager = null;
        _playerInfo = null;

        _gameLoadingManager = null;
        _curGameLevelInfo = null;
        _gameLoadingManager = null;

        // The UIController getter creates a controller if none exists. These checks therefore test
        // the loading and lobby controllers, and Unity's object check also treats destroyed ones
        // as absent.
        if (GameSystem.Instance.UIController.UILoadingController)
            GameSystem.Instance.UIController.UILoadingController.DestroyLoadingUI();
        // 旧的大厅界面销毁，重新登录后只有新建的大厅
        if (GameSystem.Instance.UIController.LobbyController)
            UnityEngine.Object.Destroy(GameSystem.Instance.UIController.LobbyController.gameObject);


        // The resource manager and localisation are reset in place rather than nulled, so the same
        // ResourseManager instance survives a Reset.
        Instance.ResourseManager.Reset();
        GC.Collect(); //强制垃圾回收

        Instance.ResourseManager.LanguageService.InitLocalization();

        // Open dialogs are cleared last, after the lobby object has been queued for destruction.
        Instance.UIController.GlobalUIWindowController.WindowController.ClearAllDialog();
    }

    public LegionRightManager LegionRightManager
    {
        get
        {
            if (_legionRightManager == null)
            {
                _legionRightManager = new LegionRightManager();
            }
            return _legionRightManager;
        }
    }

    public NetMessageController NetMessageController
    {
        get { return _netMessageController; }
        set { _netMessageController = value; }
    }

    /// <summary>
    /// 整个游戏只有一个GameBaseController,很合理
    /// </summary>
    public GameBaseController GameBaseController
    {
        get { return _gameBaseController; }
        set { _gameBaseController = value; }
    }

    /// <summary>
    /// 外部交互
    /// </summary>
    public ExternalInteractionController ExternalInteractionController
    {
        get { return _externalInteractionController; }
        set { _externalInteractionController = value; }
    }

    public SyncTimeManager SyncTimeManager
    {
        get
        {
            if (_syncTimeManager == null)
            {
                _syncTimeManager = new SyncTimeManager();
            }

            return _syncTimeManager;
        }
    }

    public SoundManager SoundManager
    {
        get { return _soundManager; }
        set { _soundManager = value; }
    }

    public GameFontManager GameFontManager
    {
        get { return _gameFontManager; }
        set { _gameFontManager = value; }
    }

    public NewbieGuideManager NewbieGuideManager
    {
        get
        {
            if (_newbieGuideManager == null)
            {
                _newbieGuideManager = new NewbieGuideManager();
            }
            return _newbieGuideManager;
        }
    }

    public ObjectPoolManager ObjectPoolManager
    {
        get
        {
            return _objectPoolManager;
        }
        set { _objectPoolManager = value; }
    }

    public ResourseManager ResourseManager
    {
        get
        {
            if (_resourseManager == null)
            {
                _resourseManager = new ResourseManager();
            }

            return _resourseManager;
        }
    }

    public UserSettingManager UserSettingManager
    {
        get
        {
            if (_userSettingManager == null)
            {
                _userSettingManager = new UserSettingManager();
            }

            return _userSettingManager;
        }
    }

    /// <summary>
    /// 网络代理
    /// </summary>
    public NetworkProxy NetworkProxy
    {
        get
        {
            if (_networkProxy == null)
            {
                _networkProxy = new NetworkProxy();
            }

            return _networkProxy;
        }
    }
    /// <summary>
    /// 角色信息
    /// </summary>
    public PlayerInfo PlayerInfo
    {
        get
        {
            if (_playerInfo == null)
            {
                _playerInfo = new PlayerInfo();
            }
            return _playerInfo;
        }
        // Setting null is allowed; the next read then builds a new PlayerInfo.
        set { _playerInfo = value; }
    }

    public UIController UIController
    {
        get
        {
            if (_UIController == null)
            {
                _UIController = new UIController();
            }
            return _UIController;
        }
        // Setting null makes the next read build a new UIController.
        set { _UIController = value; }
    }

    public GameState CurrentGameState
    {
        get { return _currentGameState; }
        set { _currentGameState = value; }
    }

    /// <summary>
    /// 游戏里需要用到的通用的一些公共接口
    /// </summary>
    public CommonService CommonService
    {
        get
        {
            if (_commonService == null)
            {
                _commonService = new CommonService();
            }
            return _commonService;
        }
    }

    public GameLoadingManager GameLoadingManager
    {
        get
        {
            if (_gameLoadingManager == null)
            {
                _gameLoadingManager = new GameLoadingManager();
            }
            return _gameLoadingManager;
        }
    }

    /// <summary>
    /// 当前游戏关卡信息
    /// </summary>
    public GameLevelBaseInfo CurGameLevelInfo
    {
        get 
        {
            if (_curGameLevelInfo == null)
            {
                // With no level set, the getter creates a GameLevelInfo, so a read never returns
                // null even right after Reset.
                _curGameLevelInfo = new GameLevelInfo();
            }
            return _curGameLevelInfo; 
        }
        set { _curGameLevelInfo = value; }
    }

    public bool IsGameInited
    {
        get { return _isGameInited; }
        set { _isGameInited = value; }
    }

    /// <summary>
    /// 战斗回调大厅管理器
    /// </summary>
    public BattleCallbackLobbyManager BattleCallbackLobbyManager
    {
        get
        {
            if (_battleCallbackLobbyManager == null)
            {
                _battleCallbackLobbyManager = new BattleCallbackLobbyManager();
            }
            return _battleCallbackLobbyManager;
        }
    }

    //接TalkingData接口通讯类
    public TalkingDataInteraction TalkingDataInteraction
    {
        get
        {
            if (_talkingDataInteraction == null)
            {
                _talkingDataInteraction = new TalkingDataInteraction();
            }
            return _talkingDataInteraction;
        }
    }

    #endregion
}
