/*
 * Startup-scene component that, in Awake, registers itself and the managers found under its
 * children with GameSystem and applies saved switches. Start then begins game loading, so all of
 * this setup comes first. Each frame it pumps the thread task controller and averages the frame
 * rate over at least half a second; OnGUI draws that value along with the optional log and memory
 * overlays. It also provides coroutine-based delayed callbacks, which ClearCurrentSceneTask
 * cancels. Reset returns the game to the login state.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 启动场景上的第一个脚本：把场景中的管理器注入 GameSystem，恢复保存的开关，开始加载流程
/// </summary>
public class GameBaseController : MonoBehaviour
{
    #region field attribute

    /// <summary>
    /// Loaded from PlayerPrefs in Awake; it is true only when the stored value is 1.
    /// </summary>
    public static bool IsLogLoadAssetInfo;

    private readonly GUILogController _guiLogController = new GUILogController();
    private readonly GUIMemroyController _guiMemoryController = new GUIMemroyController();
    private readonly FrameRateController _frameRateController = new FrameRateController();
    private readonly ThreadTaskController _threadTaskController = new ThreadTaskController();
    private readonly SystemActivityMarqueeManager _systemActivityMarqueeManager = new SystemActivityMarqueeManager();
    private bool _isShowFPS;
    private float _fpsTimer;
    private int _fpsFrames;
    private float _curGameFPS;

    public GUILogController GUILogController
    {
        get { return _guiLogController; }
    }

    public GUIMemroyController GuiMemoryController
    {
        get { return _guiMemoryController; }
    }

    public FrameRateController FrameRateController
    {
        get { return _frameRateController; }
    }

    public ThreadTaskController ThreadTaskController
    {
        get { return _threadTaskController; }
    }

    /// <summary>
    /// 系统活动跑马灯，全局界面启动时初始化
    /// </summary>
    public SystemActivityMarqueeManager SystemActivityMarqueeManager
    {
        get { return _systemActivityMarqueeManager; }
    }

    public bool IsShowFPS
    {
        get { return _isShowFPS; }
        set { _isShowFPS = value; }
    }

    /// <summary>
    /// GM 命令 gm.changeserver 保存的服务器状态地址，未开启时为空
    /// </summary>
    public string TestServerAddress
    {
        get
        {
            // Returns null unless the flag key holds exactly 1, and also when the address key is
            // missing.
            if (PlayerPrefs.GetInt("isTestServerAddress") != 1) return null;
            return PlayerPrefs.GetString("TestServerAddress", null);
        }
    }

    #endregion

    #region unity

    private void Awake()
    {
        GameSystem.Instance.GameBaseController = this;

        // Every manager is found by an exact child name, so a missing child throws when
        // GetComponent is called on null. The sound manager is only compared in the log line.
        SoundManager soundManager = transform.Find("SoundManager").GetComponent<SoundManager>();
        GameSystem.Instance.ObjectPoolManager = transform.Find("ObjectPoolManager").GetComponent<ObjectPoolManager>();
        GameSystem.Instance.ExternalInteractionController = transform.Find("ExternalInteractionController").GetComponent<ExternalInteractionController>();
        GameSystem.Instance.NetMessageController = transform.Find("NetMessageController").GetComponent<NetMessageController>();
        GameSystem.Instance.UIController.GlobalUIWindowController = transform.Find("GlobalUI").GetComponent<GlobalUIWindowController>();
        // The loading UI is registered here, before Start begins loading.
        InitLoadingUI();
        Logger.Log("GameBaseController: managers set, sound " + (soundManager == GameSystem.Instance.SoundManager));

        GameSystem.Instance.GameFontManager = new GameFontManager();
        GameSystem.Instance.GameFontManager.Init();

        new InitGameCommandController().InitGameCommand();
        IsLogLoadAssetInfo = PlayerPrefs.GetInt("IsLogLoadAssetInfo") == 1;
        _frameRateController.Init();
        Logger.Log("GameBaseController: saved switches applied, GUI log " + _guiLogController.IsEnable);

        // Set last, after all other setup in Awake has run.
        GameSystem.Instance.IsInitedOnApplicationStarted = true;
    }

    private void Start()
    {
        // Unity runs Start after every Awake in the scene, so the managers registered above are in
        // place before loading begins.
        GameSystem.Instance.GameLoadingManager.BeginLoadGame();
    }

    private void Update()
    {
        _threadTaskController.OnUpdate();

        _fpsFrames++;
        _fpsTimer += Time.deltaTime;
        // The average covers at least 0.5 s. For example, 30 frames in 0.5 s gives 60 FPS, and
        // then both counters restart.
        if (_fpsTimer >= 0.5f)
        {
            _curGameFPS = _fpsFrames / _fpsTimer;
            _fpsFrames = 0;
            _fpsTimer = 0f;
        }
    }

    private void OnGUI()
    {
        if (_guiLogController.IsEnable) _guiLogController.OnGUI();
        if (_guiMemoryController.IsEnable) _guiMemoryController.OnGUI();
        // Shows the last computed average to one decimal place, for example "FPS:59.8".
        if (_isShowFPS) GUI.Label(new Rect(10, 10, 200, 30), "FPS:" + _curGameFPS.ToString("F1"));
    }

    #endregion

    #region method

    /// <summary>
    /// 取得启动场景上的加载界面（启动时，以及切换账号重置后重新加载前）
    /// </summary>
    public void InitLoadingUI()
    {
        GameSystem.Instance.UIController.UILoadingController = transform.Find("UILoading").GetComponent<UILoadingController>();
    }

    public float GetCurGameFPS()
    {
        return _curGameFPS;
    }

    public void WaitCallBack(float seconds, Action callback)
    {
        StartCoroutine(waitCallBack(seconds, callback));
    }

    private IEnumerator waitCallBack(float seconds, Action callback)
    {
        // WaitForSeconds uses scaled time, so a time scale of 0 holds the callback back
        // indefinitely.
        yield return new WaitForSeconds(seconds);
        callback.Execute();
    }

    public void WaitForEndOfFame(Action callback)
    {
        StartCoroutine(waitForEndOfFame(callback));
    }

    private IEnumerator waitForEndOfFame(Action callback)
    {
        // Resumes after the current frame has finished rendering.
        yield return new WaitForEndOfFrame();
        callback.Execute();
    }

    /// <summary>
    /// 停止当前场景中的延时任务
    /// </summary>
    public void ClearCurrentSceneTask()
    {
        // StopAllCoroutines affects only coroutines started on this component, including pending
        // WaitCallBack and WaitForEndOfFame callbacks; coroutines on other objects keep running.
        StopAllCoroutines();
    }

    /// <summary>
    /// 服务器通知战斗加载超时：放弃正在加载的战斗，回到大厅
    /// </summary>
    public void OnReceiveBattleLoadingTimeOut(int battleID)
    {
        Logger.Log("battle " + battleID + " loading timed out");
        GameSystem.Instance.CurGameLevelInfo.DestroyBattleAndGotoLobby();
    }

    /// <summary>
    /// 注销时回到可登录状态
    /// </summary>
    public void Reset()
    {
        // Pending delayed callbacks are dropped before the state returns to Login.
        ClearCurrentSceneTask();
        _frameRateController.Reset();
        GameSystem.Instance.CurrentGameState = GameState.Login;
    }

    #endregion
}
