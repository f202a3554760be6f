/*
 * Holds the state of the battle now being played: the match list, every fighter's status, the
 * battle UI and controller, and lazily built spectator and wave managers. Fighters are found by
 * UID in AllFighters. The current player's status and cameras are derived from that list and from
 * the battle controller. Subclasses supply loading, exit handling and teardown.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 当前战斗关卡的信息：匹配结果、战场里的玩家、战斗界面和战斗控制器
/// </summary>
public abstract class GameLevelBaseInfo
{
    #region field attribute

    private List<TeamMatchedUserItem> _teamMatchedUserItemList;
    /// <summary>
    /// The list object is never replaced, so references to AllFighters held elsewhere stay valid
    /// for the whole battle.
    /// </summary>
    private readonly List<FighterStatus> _allFighters = new List<FighterStatus>();
    private SpectatorManager _spectatorManager;
    private DefenseWaveManager _defenseWaveManager;

    /// <summary>
    /// 战场地图 ID
    /// </summary>
    public int MapID { get; set; }

    /// <summary>
    /// 战场 ID
    /// </summary>
    public int BattleID { get; set; }

    public MatchMode MatchMode { get; set; }

    public PVEDifficultyLevel PVEDifficultyLevel { get; set; }

    /// <summary>
    /// 当前玩家是否已经离开战斗（死亡等待复活）
    /// </summary>
    public BattleOverMode BattleOverMode { get; set; }

    /// <summary>
    /// 战斗是否已经结束（收到结算）
    /// </summary>
    public bool IsBattleEnd { get; set; }

    /// <summary>
    /// 战场结束的时间（服务器时间）
    /// </summary>
    public System.DateTime BattleEndTime { get; set; }

    /// <summary>
    /// 战斗界面，由 GameBattleHubController.Init 设置
    /// </summary>
    public GameBattleHubController GameBattleHubController { get; set; }

    public BattleController BattleController { get; set; }

    /// <summary>
    /// 匹配到的玩家名单
    /// </summary>
    public List<TeamMatchedUserItem> TeamMatchedUserItemList
    {
        // Built on first read; setting null makes the next read return a new empty list.
        get { return _teamMatchedUserItemList ?? (_teamMatchedUserItemList = new List<TeamMatchedUserItem>()); }
        set { _teamMatchedUserItemList = value; }
    }

    /// <summary>
    /// 战场里所有玩家（含怪物、基地）的状态
    /// </summary>
    public List<FighterStatus> AllFighters
    {
        // The live list is returned, so callers add and remove fighters directly.
        get { return _allFighters; }
    }

    /// <summary>
    /// 当前玩家的状态，和 BattleController.CurrentPlayerBattleController.FighterStatus 是同一个
    /// </summary>
    public FighterStatus CurrentPlayerStatus
    {
        // Looked up by UID on every read, so it is null until the current player's status is
        // added.
        get { return GetFighter(GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID); }
    }

    public SpectatorManager SpectatorManager
    {
        get { return _spectatorManager ?? (_spectatorManager = new SpectatorManager()); }
    }

    /// <summary>
    /// 守卫荣耀的波次
    /// </summary>
    public DefenseWaveManager DefenseWaveManager
    {
        get { return _defenseWaveManager ?? (_defenseWaveManager = new DefenseWaveManager()); }
    }

    #endregion

    #region method

    public FighterStatus GetFighter(long uid)
    {
        // Linear search that returns the first fighter with the UID, or null when there is none.
        return _allFighters.Find(p => p.UserID == uid);
    }

    /// <summary>
    /// 夺旗、遭遇、天梯、守卫荣耀模式死亡后可以观战，自由混战和新手战场不可以
    /// </summary>
    public bool IsCurMatchModeEnableSpectator()
    {
        // Every mode except the free-for-all and the newbie battle allows spectating.
        return MatchMode != MatchMode.HunZhanMatch && MatchMode != MatchMode.VirtualNewMatch;
    }

    /// <summary>
    /// 玩家当前看战场用的相机：当前玩家按瞄准模式用的相机（观战时它跟着被观战的玩家）
    /// </summary>
    public Camera GetCurrentBattleControledCam()
    {
        Camera camera = null;
        // Null when the controller or the current player's controller is missing or destroyed.
        if (BattleController && BattleController.CurrentPlayerBattleController)
        {
            camera = BattleController.CurrentPlayerBattleController.GetCurrentBattleCam();
        }
        return camera;
    }

    /// <summary>
    /// 战场的场景相机：当前玩家的跟随相机
    /// </summary>
    public Camera GetCurrentBattleSceneCam()
    {
        Camera camera = null;
        if (BattleController && BattleController.CurrentPlayerBattleController)
        {
            // Always the follow camera, even when the aim mode makes GetCurrentBattleCam return
            // another one.
            camera = BattleController.CurrentPlayerBattleController.CamController.camera;
        }
        return camera;
    }

    /// <summary>
    /// 匹配完成后开始加载战场
    /// </summary>
    public abstract void BeginLoadBattle();

    /// <summary>
    /// 有玩家退出战斗；当前玩家退出时回到大厅
    /// </summary>
    public abstract void OnUserExitGame(long uid, ScApplyExitGame.GameExitMode exitMode);

    /// <summary>
    /// 销毁战场并回到大厅
    /// </summary>
    public abstract void DestroyBattleAndGotoLobby();

    #endregion
}
