/*
 * Abstract base for the battle record (scoreboard) windows. It holds the shared widget references,
 * colours and relive-timing state, plus overridable hooks. Subclasses fill in InitUI,
 * FillRecordItem and the death, award and death-event handlers; the base versions are empty. When
 * record data arrives, ReciveRecordData sets RecordState from whether the local fighter is alive,
 * opens the window, then asks the subclass to fill rows. While spectating with the window closed,
 * CloseWindow and OnUpdate push the seconds left until _waitForReliveLocalEndTime to the battle
 * hub. PreLoadTankTexture caches each matched player's low-detail tank texture by name.
 */
using Net.Model;
using Net.NetWork;
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class BaseRecord : MonoBehaviour
{
    #region 组件变量
    protected Transform _windowDuoQi;
    protected Transform _windowZiYouHunZhan;
    protected Transform _windowShaLu;
    protected Transform _windowTianti;
    protected Transform _windowDefendGlory;

    protected UILabel _lblBattleModel;

    protected UIButton _btnBackMainSelect;

    protected UIButton _btnFuHuoBuyDiamond;
    protected UIButton _btnLiJiFuHuo;

    protected UILabel _lblContinueTimeCountdown;

    protected UIGrid _recordGrid;
    //队伍编号A
    protected UIGrid _gridBlue;
    //队伍编号B
    protected UIGrid _gridRed;

    protected UILabel _lblDiamodNotEnough;

    protected UILabel _lblDiamod;
    protected UISprite _spReviveFg;
    protected UILabel _lblReviveImmediately;

    protected UILabel _lblContinueCountdown;

    protected UIButton _btnContinue;
    //复活倒计时
    protected UILabel _lblDeathCountdown;
    protected UILabel _lblDeathForcedCountdown;
    protected UILabel _lblCountdown;
    #endregion

    #region 颜色
    /// <summary>
    /// Team and highlight colours, given as byte RGBA components (0–255, fully opaque).
    /// </summary>
    protected Color32 red = new Color32(194, 25, 17, 255);
    protected Color32 blue = new Color32(16, 235, 255, 255);
    protected Color32 green = new Color32(16, 255, 185, 255);
    #endregion

    /// <summary>
    /// Together with spectator mode, gates whether CloseWindow and OnUpdate show the relive
    /// countdown on the battle hub.
    /// </summary>
    public bool IsDeathCountdown;

    /// <summary>
    /// 复活倒计时的结束时间：本地时间
    /// </summary>
    protected DateTime _deathCountdown;
    protected DateTime _deathForcedCountdown;
    protected DateTime deathDateTime;

    /// <summary>
    /// 面板正在播放关闭动画
    /// </summary>
    protected bool closeWindowAnimationFlag;
    protected bool _isCloseAnimation;
    protected bool _isSetAnim;
    protected bool isBgClosing;

    /// <summary>
    /// 等待复活时间的结算时间：本地时间
    /// </summary>
    protected DateTime _waitForReliveLocalEndTime;

    protected bool _enemyLastSurviveTimeInvoked = false;
    protected bool _isBattleEndShowWindow = false;

    protected DateTime _recordWindowShowCountdown;

    /// <summary>
    /// Set true by OpenWindow and false by CloseWindow; OnUpdate refreshes the hub countdown only
    /// while this is false.
    /// </summary>
    public bool IsShowRecordWindow = false;

    protected float AnimationSuoFangSpeed = -2.2f;
    protected float AnimationYiDoongSpeed = 3f;
    protected float CloseDistance = 0.21f;

    /// <summary>
    /// Chosen by ReciveRecordData: Battle if the local fighter is alive, Death otherwise.
    /// </summary>
    public OpenRecordState RecordState { get; set; }

    /// <summary>
    /// 当前复活所需要的钻石
    /// </summary>
    protected int _fuHuoDiamond
    {
        get
        {
            // Read from the "alive_diamond" game parameter on every access, not cached.
            return GameSystem.Instance.ResourseManager.GetGameParamIntValue("alive_diamond");
        }
    }

    /// <summary>
    /// Keyed by texture name and filled asynchronously by PreLoadTankTexture's load callbacks.
    /// </summary>
    protected Dictionary<string, Texture2D> TankTextureDic = new Dictionary<string, Texture2D>();
    #region BaseUI
    public virtual void InitUI()
    {

    }
    #endregion

    #region 开启、关闭面板，填充面板数据

    /// <summary>
    /// 打开面板
    /// </summary>
    public virtual void OpenWindow()
    {
        IsShowRecordWindow = true;
        // The hub's relive countdown is hidden while this window covers it; CloseWindow may show
        // it again.
        GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.SetReliveRemainTimeVisible(false);
    }

    public void SetMaskVisible(bool isShowMask)
    {
        // Looks up a child named "Mask" on every call, so that child must exist and carry a
        // UISprite.
        UISprite mask = transform.Find("Mask").GetComponent<UISprite>();
        mask.gameObject.SetActive(isShowMask);
    }

    /// <summary>
    /// 关闭面板
    /// </summary>
    public virtual void CloseWindow()
    {
        IsShowRecordWindow = false;

        if (GameSystem.Instance.CurGameLevelInfo.IsCurMatchModeEnableSpectator())
        {
            if (IsDeathCountdown && GameSystem.Instance.CurGameLevelInfo.SpectatorManager.IsSpectatorMode)
            {
                // Adding one second makes the truncated count round up. Example: the end is 2.4 s
                // away, so the span is 3.4 s and Seconds gives 3. Seconds is the 0–59 seconds
                // component of the span, not its total.
                var leftSeconds = _waitForReliveLocalEndTime.AddSeconds(1) - DateTime.Now;
                // Once less than one second remains, which means the end time has passed, the hub
                // countdown is hidden instead of showing 0.
                if (leftSeconds.TotalSeconds >= 1)
                {
                    GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.UpdateReliveRemainTime(leftSeconds.Seconds);
                    GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.SetReliveRemainTimeVisible(true);
                }
                else
                {
                    GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.SetReliveRemainTimeVisible(false);
                }
            }
            else
            {
                GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.SetReliveRemainTimeVisible(false);
            }
        }
    }

    /// <summary>
    /// 填充表格数据
    /// </summary>
    /// <param name="rankList"></param>
    public virtual void ReciveRecordData(bool isSuc, List<RecordItemInfo> rankList)
    {
        if (isSuc)
        {
            // The record window opens in Battle or Death state depending on the current player's
            // live flag at the moment data arrives.
            if (GameSystem.Instance.CurGameLevelInfo.BattleController.CurrentPlayerBattleController.FighterStatus.IsLive)
            {
                RecordState = OpenRecordState.Battle;
            }
            else
            {
                RecordState = OpenRecordState.Death;
            }

            // OpenWindow runs before FillRecordItem, so IsShowRecordWindow is already true while
            // the rows are built.
            OpenWindow();
            FillRecordItem(rankList);
        }
        else
        {
            // On failure the window is not opened and RecordState keeps its previous value.
            Logger.LogError("get record data fiald!");
        }
    }

    protected virtual void FillRecordItem(List<RecordItemInfo> recordList)
    {

    }
    #endregion

    #region 复活倒计时接收与计算

    public virtual void ReciveRecordDeath(IScRecordAgreement death)
    {
    }
    #endregion

    #region 战场结算

    /// <summary>
    /// 服务器发送结算数据和命令触发
    /// </summary>
    public virtual void ReciveRecordAwards(IScRecordAgreement awards)
    {
       
    }

    public virtual void OnCurrentUserDeath()
    { 
   
    }
    #endregion

    public virtual void OnUpdate()
    {
        // Runs only while the record window is hidden, the player is in the death countdown,
        // spectator mode is on, and the match mode allows spectating.
        if (!IsShowRecordWindow &&//是否显示战绩窗口
            IsDeathCountdown && GameSystem.Instance.CurGameLevelInfo.SpectatorManager.IsSpectatorMode &&
            GameSystem.Instance.CurGameLevelInfo.IsCurMatchModeEnableSpectator())//允许观战
        {
            // Same round-up arithmetic as CloseWindow. When under one second remains, nothing is
            // updated here and the hub keeps its last value.
            var leftSeconds = _waitForReliveLocalEndTime.AddSeconds(1) - DateTime.Now;
            if (leftSeconds.TotalSeconds >= 1)
            {
                GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.UpdateReliveRemainTime(leftSeconds.Seconds);
            }
        }
    }

    public void BeginSpectatorMode()
    {
        // Spectator mode starts before CloseWindow so that CloseWindow's spectator check runs
        // after the switch.
        GameSystem.Instance.CurGameLevelInfo.SpectatorManager.BeginSpectatorMode();
        CloseWindow();
    }

    public virtual DateTime GetCanReliveLocalTime()
    {
        // "alive_time" is read as milliseconds. For example, 5000 gives a local time five seconds
        // from now.
        return DateTime.Now.AddMilliseconds(
                    GameSystem.Instance.ResourseManager.GetGameParamFloatValue("alive_time"));
    }

    #region 工具类

    public void ClearRecordGrid(UIGrid grid)
    {
        grid.ClearChilddren();
    }

    public t_map_templete GetMapTemplet()
    {
        // Returns null when no map template has the current MapID.
        return GameSystem.Instance.ResourseManager.BaseData.t_map_templete_List.Find(p => p.id == GameSystem.Instance.CurGameLevelInfo.MapID);
    }

    public void PreLoadTankTexture()
    {
        var allPlayer = GameSystem.Instance.UIController.UILoadingController.UIBattleLoadingController.TeamMatchedUserItemList;
        // Starts one asynchronous load per matched player. Players sharing a tank trigger repeated
        // loads of the same texture.
        for (int i = 0; i < allPlayer.Count; i++)
        {
            var playerTank = GameSystem.Instance.ResourseManager.BaseData.t_player_tank_templete_List.Find(
    p => p.id == allPlayer[i].TankTemplateID);

            // The resource key is the tank template's features value with "_low" appended.
            string tankLowTextureUrl = playerTank.features + "_low";
            GameSystem.Instance.ResourseManager.WWWResourceManager.LoadResource(tankLowTextureUrl, null, (isSuccess, _tankIconRes) =>
            {
                if (isSuccess)
                {
                    Texture2D tankTexture = _tankIconRes as Texture2D;
                    // The guard keeps the first texture of each name; later loads of the same tank
                    // are dropped.
                    if (!TankTextureDic.ContainsKey(tankTexture.name))
                    {
                        TankTextureDic.Add(tankTexture.name, tankTexture);
                    }
                }
                else
                {
                    // On failure, only the requested resource key is logged.
                    Debug.LogError(playerTank.features + "_low");
                }
            });
        }
    }
    #endregion
}
