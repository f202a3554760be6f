/*
 * Owns the battle units on the client and routes server battle messages to them by user id.
 * OnJoinBattle queues the joining fighters and loads the battle HUD if it does not exist yet. It
 * then creates statuses and units for the queued players. Unit creation loads each tank asset
 * asynchronously and attaches a current-player, other-player, robot or defense-base controller.
 * _allPlayerList is the lookup every handler uses, so a unit gets messages only after its asset
 * has loaded and it has been added there; messages for unknown ids are ignored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Net.Model;

/// <summary>
/// 战场控制器：按服务器消息建立和驱动战场里的玩家单位（当前玩家、其他玩家、守卫荣耀的基地）
/// </summary>
public class BattleController : MonoBehaviour
{
    #region field attribute

    /// <summary>
    /// 战斗界面的资源名
    /// </summary>
    private const string GameBattleHubResName = "GameBattleHub";
    /// <summary>
    /// 守卫荣耀基地的资源名
    /// </summary>
    private const string DefenseBaseResName = "DefenseBase";
    /// <summary>
    /// 战斗界面上配置战斗音乐的参数名
    /// </summary>
    private const string BattleBGMParamName = "BattleBGM";

    private CurrentPlayerBattleController _currentPlayerBattleController;
    private DefenseBaseBattleController _defenseBaseBattleController;
    /// <summary>
    /// Only other-player units, robots included, go in this list; createPlayer and RemovePlayer
    /// keep it in step with _allPlayerList.
    /// </summary>
    private readonly List<OtherPlayerBattleController> _otherPlayerBattleControllerList = new List<OtherPlayerBattleController>();
    /// <summary>
    /// Holds every created unit of all kinds and is the table GetPlayer searches.
    /// </summary>
    private readonly List<UserBattleBaseInfo> _allPlayerList = new List<UserBattleBaseInfo>();
    /// <summary>
    /// 等战斗界面加载完再建立的玩家
    /// </summary>
    private readonly List<UserFighterInfo> _waitJoinFighterList = new List<UserFighterInfo>();
    /// <summary>
    /// Set while the HUD asset loads, so repeated OnJoinBattle calls only queue fighters instead of
    /// starting a second load; it is cleared in the callback whether the load succeeded or not.
    /// </summary>
    private bool _isLoadingBattleHub;
    /// <summary>
    /// HideOrShowOtherPlayerTank 只显示的玩家，之后建立的其他玩家单位也照此显示或隐藏
    /// </summary>
    private long? _onlyShownOtherPlayerUID;
    private Transform _bulletContainer;
    private List<AnimationCurve> _bloodMessageHOffsetCurveList;
    private List<AnimationCurve> _bloodMessageVOffsetCurveList;

    public CurrentPlayerBattleController CurrentPlayerBattleController
    {
        get { return _currentPlayerBattleController; }
    }

    /// <summary>
    /// 守卫荣耀要守卫的基地，其他模式为 null
    /// </summary>
    public DefenseBaseBattleController DefenseBaseBattleController
    {
        get { return _defenseBaseBattleController; }
    }

    public List<OtherPlayerBattleController> OtherPlayerBattleControllerList
    {
        get { return _otherPlayerBattleControllerList; }
    }

    /// <summary>
    /// 子弹、飘字等临时对象的父节点
    /// </summary>
    public Transform BulletContainer
    {
        get
        {
            // Created on first access and parented under this controller so it is destroyed with
            // it; Unity's null check also recreates it after it has been destroyed.
            if (!_bulletContainer)
            {
                _bulletContainer = new GameObject("BulletContainer").transform;
                _bulletContainer.parent = transform;
            }
            return _bulletContainer;
        }
    }

    /// <summary>
    /// 3D 飘血的水平偏移曲线（预设里配置，没有配置时为 null）
    /// </summary>
    public List<AnimationCurve> BloodMessageHOffsetCurveList
    {
        get { return _bloodMessageHOffsetCurveList; }
    }

    /// <summary>
    /// 3D 飘血的竖直偏移曲线（预设里配置，没有配置时为 null）
    /// </summary>
    public List<AnimationCurve> BloodMessageVOffsetCurveList
    {
        get { return _bloodMessageVOffsetCurveList; }
    }

    #endregion

    #region unity

    private void Update()
    {
        GameBattleHubController hub = GameSystem.Instance.CurGameLevelInfo.GameBattleHubController;
        // Blood bars are repositioned only once the HUD exists and the current player's unit
        // reports it has finished building; before that the frame does nothing.
        if (hub && _currentPlayerBattleController && _currentPlayerBattleController.IsPlayerBuildAllComplated)
        {
            hub.BloodController.UpdateBloodPos();
        }
    }

    #endregion

    #region 玩家单位

    public UserBattleBaseInfo GetPlayer(long uid)
    {
        // Linear search by UserID that returns null when no unit has the id; every message handler
        // below checks for that before use.
        return _allPlayerList.Find(p => p.UserID == uid);
    }

    /// <summary>
    /// 当前玩家的敌方单位：和他不同队伍的活着的单位（守卫荣耀的基地也在内）
    /// </summary>
    public List<UserBattleBaseInfo> GetEnemyPlayerList()
    {
        // Keeps units whose status is live and whose IsSameTeam check is false, so the defense
        // base is included whenever it passes both; a new list is returned each call.
        return _allPlayerList.FindAll(p => p.FighterStatus.IsLive && !p.FighterStatus.IsSameTeam());
    }

    /// <summary>
    /// 玩家进入战场：先加载战斗界面，再为还没有单位的玩家建立单位
    /// </summary>
    public void OnJoinBattle(DateTime battleEndTime, List<UserFighterInfo> userFighterInfoList)
    {
        // The end time is stored first so the stats panel countdown can read it as soon as the HUD
        // exists.
        GameSystem.Instance.CurGameLevelInfo.BattleEndTime = battleEndTime;
        // Fighters are always queued first; the queue is drained either right away when the HUD
        // exists or from the HUD load callback.
        _waitJoinFighterList.AddRange(userFighterInfoList);

        if (GameSystem.Instance.CurGameLevelInfo.GameBattleHubController)
        {
            createWaitJoinPlayers();
        }
        else if (!_isLoadingBattleHub)
        {
            // If a second join arrives while the HUD is still loading, neither branch runs; its
            // fighters wait in the queue and are created together with the first batch in the
            // callback.
            _isLoadingBattleHub = true;
            GameSystem.Instance.ResourseManager.WWWResourceManager.LoadResource(GameBattleHubResName, null, (isSuccess, hubAsset) =>
            {
                _isLoadingBattleHub = false;
                if (isSuccess)
                {
                    GameObject hubObj = (GameObject)Instantiate(hubAsset);
                    hubObj.name = GameBattleHubResName;
                    hubObj.AddComponent<GameBattleHubController>().Init();
                    GameSystem.Instance.UIController.UILoadingController.UIBattleLoadingController.EndLoading();
                    // Order matters: the HUD is initialised before onBattleBegin reads its game
                    // params and before units are created, because createPlayer reaches the
                    // BloodController through the HUD.
                    onBattleBegin();
                    createWaitJoinPlayers();
                }
                else
                {
                    // On failure the queued fighters stay in _waitJoinFighterList, and since the
                    // flag is already cleared, the next OnJoinBattle starts the load again.
                    Logger.LogError("战斗界面加载失败：" + GameBattleHubResName);
                }
            }, true);
        }
    }

    /// <summary>
    /// 战斗开始（战斗界面已建立）：播放战斗界面上配置的战斗音乐（挂在战斗界面上，随它销毁），
    /// 帧率一直过低时提示降低画质，同意则降到不再提示的画质，每次提示都记进本机设置
    /// </summary>
    private void onBattleBegin()
    {
        GameBattleHubController hub = GameSystem.Instance.CurGameLevelInfo.GameBattleHubController;
        GameSystem.Instance.SoundManager.PlayBattleBGM(hub.GetGameParam(BattleBGMParamName) as AudioClip, hub.transform, Vector3.zero, true);
        GameSystem.Instance.GameBaseController.FrameRateController.CheckIsShowTipsToReduceGameQuality(isShowTips =>
        {
            if (!isShowTips)
            {
                return;
            }
            UserSettingManager userSettingManager = GameSystem.Instance.UserSettingManager;
            // The counter is incremented and saved before the dialog appears, so a tip counts even
            // when the player answers No.
            userSettingManager.UserSettingInfo.TipsCountToReduceQuality++;
            userSettingManager.SaveUserSettingInfo();
            GameSystem.Instance.UIController.GlobalUIWindowController.WindowController.ShowDialog<string>("ReduceGameQualityTips".Translate(), DialogButtons.YesNo, (dlgResult) =>
            {
                if (dlgResult == DialogResult.Yes)
                {
                    QualitySettings.SetQualityLevel((int)GameQualityLevel.Fast);
                }
            }, true);
        });
    }

    public void OnAllPlayerJoinBattleComplate()
    {
        Logger.Log("全部玩家进入战场：" + _allPlayerList.Count);
    }

    private void createWaitJoinPlayers()
    {
        // A copy is taken and the queue cleared first, so fighters queued by a later join are
        // processed in their own pass and not twice.
        List<UserFighterInfo> joinList = new List<UserFighterInfo>(_waitJoinFighterList);
        _waitJoinFighterList.Clear();

        // 先建好所有玩家的状态，单位建立时（血条、队伍颜色）要用到当前玩家的状态
        foreach (UserFighterInfo userFighterInfo in joinList)
        {
            FighterStatus fighterStatus = GameSystem.Instance.CurGameLevelInfo.GetFighter(userFighterInfo.UserID);
            // Existing statuses are reused and refreshed with the new info; only unknown ids get a
            // new status added to AllFighters.
            if (fighterStatus == null)
            {
                fighterStatus = FighterStatus.Create(userFighterInfo.UserID, userFighterInfo.TankTemplateID);
                GameSystem.Instance.CurGameLevelInfo.AllFighters.Add(fighterStatus);
            }
            fighterStatus.SetFighterInfo(userFighterInfo);
        }
        foreach (UserFighterInfo userFighterInfo in joinList)
        {
            // Units are created only for ids that have none yet, so a repeated join for a player
            // already on the field only updates his status.
            if (!GetPlayer(userFighterInfo.UserID))
            {
                createPlayer(userFighterInfo);
            }
        }
    }

    /// <summary>
    /// 按坦克模板加载坦克资源并建立单位。守卫荣耀里不在对战名单、也没有坦克模板的是要守卫的基地
    /// </summary>
    private void createPlayer(UserFighterInfo userFighterInfo)
    {
        FighterStatus fighterStatus = GameSystem.Instance.CurGameLevelInfo.GetFighter(userFighterInfo.UserID);
        t_player_tank_templete tankTemplate = GameSystem.Instance.ResourseManager.BaseData.t_player_tank_templete_List.Find(p => p.id == userFighterInfo.TankTemplateID);
        // A defense base only when all three hold: the mode is GuardGlory, no tank template has
        // this id, and the id is not in the team matched user list.
        bool isDefenseBase = GameSystem.Instance.CurGameLevelInfo.MatchMode == MatchMode.GuardGlory
            && tankTemplate == null
            && GameSystem.Instance.CurGameLevelInfo.TeamMatchedUserItemList.Find(p => p.UserID == userFighterInfo.UserID) == null;

        string resName = isDefenseBase ? DefenseBaseResName : tankTemplate.GetTankResID();
        GameSystem.Instance.ResourseManager.WWWResourceManager.LoadResource(resName, null, (isSuccess, tankAsset) =>
        {
            if (!isSuccess)
            {
                Logger.LogError("坦克资源加载失败：" + resName);
                return;
            }
            GameObject playerObj = (GameObject)Instantiate(tankAsset);
            playerObj.name = "Player_" + userFighterInfo.UserID;
            // The unit is parented under this controller, so destroying the controller removes all
            // units.
            playerObj.transform.parent = transform;

            UserBattleBaseInfo player;
            // Exactly one controller type is attached. The defense base is checked first, then the
            // current player by status. Otherwise an other-player controller is attached, which is
            // the client-AI robot subclass for monsters during the newbie guide or battle
            // teaching.
            if (isDefenseBase)
            {
                _defenseBaseBattleController = playerObj.AddComponent<DefenseBaseBattleController>();
                player = _defenseBaseBattleController;
            }
            else if (fighterStatus.IsCurrentPlayer)
            {
                _currentPlayerBattleController = playerObj.AddComponent<CurrentPlayerBattleController>();
                player = _currentPlayerBattleController;
            }
            else
            {
                OtherPlayerBattleController otherPlayer = isGuideRobot(fighterStatus) ? playerObj.AddComponent<RobotPlayerBattleController>() : playerObj.AddComponent<OtherPlayerBattleController>();
                _otherPlayerBattleControllerList.Add(otherPlayer);
                player = otherPlayer;
            }
            // Added to the lookup before BuildPlayer, so GetPlayer can already find the unit while
            // it builds.
            _allPlayerList.Add(player);
            player.BuildPlayer(fighterStatus, userFighterInfo);

            OtherPlayerBattleController other = player as OtherPlayerBattleController;
            // Only other players, robots included, get a blood bar here; the last
            // HideOrShowOtherPlayerTank choice is then reapplied to all other players so the new
            // unit matches it.
            if (other)
            {
                GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.BloodController.CreateBloodBar(other);
                other.UpdateBloodVisibleState();
                if (_onlyShownOtherPlayerUID.HasValue)
                {
                    HideOrShowOtherPlayerTank(_onlyShownOtherPlayerUID.Value);
                }
            }
        }, true);
    }

    /// <summary>
    /// 玩家离开战场，移除他的单位
    /// </summary>
    public void RemovePlayer(long uid)
    {
        UserBattleBaseInfo player = GetPlayer(uid);
        if (player)
        {
            _allPlayerList.Remove(player);
            // For a unit that is not an other player the cast gives null and List.Remove finds
            // nothing; both lists are updated before the GameObject is destroyed.
            _otherPlayerBattleControllerList.Remove(player as OtherPlayerBattleController);
            Destroy(player.gameObject);
        }
    }

    #endregion

    #region 服务器消息

    /// <summary>
    /// 其他玩家的移动同步
    /// </summary>
    public void OnOtherUserSyncAction(UserActionInfo userActionInfo)
    {
        UserBattleBaseInfo player = GetPlayer(userActionInfo.UserID);
        if (player)
        {
            player.OnSyncAction(userActionInfo);
        }
    }

    /// <summary>
    /// 击中结果：每个被击中的玩家播放受击
    /// </summary>
    public void OnUserHit(long shotUserID, List<UserHitResultItemInfo> hitResultList)
    {
        // Results for ids with no unit are skipped; the rest are applied in list order with the
        // shooter id passed along.
        foreach (UserHitResultItemInfo hitResult in hitResultList)
        {
            UserBattleBaseInfo player = GetPlayer(hitResult.UserID);
            if (player)
            {
                player.OnHit(shotUserID, hitResult);
            }
        }
    }

    /// <summary>
    /// 玩家属性变化（生命等）：服务器推送的，以及新手引导里客户端自己给出的
    /// </summary>
    public void OnUpdateFighterInfoNewbieGuide(Dictionary<long, Dictionary<FighterPropsType, FighterInfoModel>> fighterPropsDic)
    {
        // Each key is a user id; entries for ids without a unit are skipped.
        foreach (KeyValuePair<long, Dictionary<FighterPropsType, FighterInfoModel>> item in fighterPropsDic)
        {
            UserBattleBaseInfo player = GetPlayer(item.Key);
            if (player)
            {
                player.OnUpdateFighterInfo(item.Value);
            }
        }
    }

    /// <summary>
    /// 玩家复活
    /// </summary>
    public void OnUserRelive(UserFighterInfo userFighterInfo)
    {
        UserBattleBaseInfo player = GetPlayer(userFighterInfo.UserID);
        if (player)
        {
            player.OnRelive(userFighterInfo);
            // Reviving the current player resets BattleOverMode to None, leaving the PlayerOffLive
            // state; the HUD is told of every revived unit.
            if (player.FighterStatus.IsCurrentPlayer)
            {
                GameSystem.Instance.CurGameLevelInfo.BattleOverMode = BattleOverMode.None;
            }
            GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.OnUserRelive(player);
        }
    }

    public void OnUserGetBuff(long uid, long buffSourceUID, int buffTemplateID, DateTime buffEndTime)
    {
        UserBattleBaseInfo player = GetPlayer(uid);
        if (player)
        {
            player.OnUserGetBuff(buffSourceUID, buffTemplateID, buffEndTime);
        }
    }

    public void OnUserRemoveBuff(long uid, List<int> buffIDList)
    {
        UserBattleBaseInfo player = GetPlayer(uid);
        if (player)
        {
            player.OnUserRemoveBuff(buffIDList);
        }
    }

    #endregion

    #region 机器人与新手引导

    /// <summary>
    /// 新手战场（新手引导或战斗教学）里的机器人由客户端的 AI 驱动
    /// </summary>
    private bool isGuideRobot(FighterStatus fighterStatus)
    {
        // True only for Monster players while the newbie guide or battle teaching is on; other
        // monsters get the plain other-player controller.
        return fighterStatus.PlayerType == PlayerType.Monster
               && (GameSystem.Instance.NewbieGuideManager.IsNewbieGuide || GameSystem.Instance.NewbieGuideManager.IsOpenBattleTeaching);
    }

    /// <summary>
    /// 机器人沿路径移动，速度以 1/100 单位每秒计
    /// </summary>
    public void OnRobotMove(long robotUID, int moveSpeed, List<Vector3> movePointList)
    {
        // The as-cast yields null for any unit that is not a client-AI robot, so robot commands
        // for other units are ignored.
        RobotPlayerBattleController robot = GetPlayer(robotUID) as RobotPlayerBattleController;
        if (robot)
        {
            // Speed is stored before BeginMove so the AI moves at it; e.g. 350 means 3.5 units per
            // second.
            robot.FighterStatus.CurrentTankStatusInfo.MoveSpeedTo = moveSpeed;
            robot.RobotAIManager.BeginMove(movePointList);
        }
    }

    /// <summary>
    /// 机器人停在给定的位置，车身和炮塔朝向给定的点
    /// </summary>
    public void OnRobotStopMove(ScRobotStopMove robotStopMove)
    {
        RobotPlayerBattleController robot = GetPlayer(robotStopMove.UID) as RobotPlayerBattleController;
        if (robot)
        {
            robot.RobotAIManager.Stop(robotStopMove.TankPos, robotStopMove.TankBottomForwardPos, robotStopMove.TankTurretForwardPos);
        }
    }

    /// <summary>
    /// 机器人的炮塔转向一个玩家
    /// </summary>
    public void OnRobotAimUser(long robotUID, long aimedUID)
    {
        RobotPlayerBattleController robot = GetPlayer(robotUID) as RobotPlayerBattleController;
        if (robot)
        {
            robot.RobotAIManager.BeginAim(aimedUID);
        }
    }

    /// <summary>
    /// 玩家开火
    /// </summary>
    public void OnUserFire(FireParamInfo fireParamInfo, int remainSkillFreeNum, int remainSkillPayNum)
    {
        UserBattleBaseInfo player = GetPlayer(fireParamInfo.FireUserID);
        if (player)
        {
            player.OnUserFire(fireParamInfo, remainSkillFreeNum, remainSkillPayNum);
        }
    }

    /// <summary>
    /// 当前玩家使用道具的结果：成功时道具栏上这个道具的数量变为剩余数量
    /// </summary>
    public void OnCurrentUserUseDaojv(bool isSuccess, int resultCode, int daojvTemplateID, int daojvRemainCount)
    {
        // On failure only a warning is logged and no item count changes.
        if (!isSuccess)
        {
            Logger.LogWarning("使用道具失败：" + daojvTemplateID + "，结果：" + resultCode);
            return;
        }
        // Searches every item slot under the item bar, inactive ones too, and sets the remaining
        // count on each slot whose equipped prop matches.
        foreach (UIDaojvItemInfo daojvItem in GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.UIDaojvController.GetComponentsInChildren<UIDaojvItemInfo>(true))
        {
            if (daojvItem.EquippedPropInfo.PropID == daojvTemplateID)
            {
                daojvItem.EquippedPropInfo.PropCount = daojvRemainCount;
            }
        }
    }

    /// <summary>
    /// 在使用技能的玩家坦克上播放技能的效果
    /// </summary>
    public void OnPlayerUseEffect(PlayerUseEffectInfo playerUseEffectInfo)
    {
        UserBattleBaseInfo player = GetPlayer(playerUseEffectInfo.UserID);
        if (player)
        {
            // An empty GameObject named by skill id is placed at the origin of the player's
            // BuffContainer, so the effect moves with the tank.
            EffectController effect = new GameObject("SkillEffect_" + playerUseEffectInfo.SkillID).AddComponent<EffectController>();
            effect.transform.parent = player.BuffContainer;
            effect.transform.localPosition = Vector3.zero;
            effect.Play();
        }
    }

    /// <summary>
    /// 只显示这个玩家的坦克，其他玩家的坦克都隐藏（包括之后建立的）；没有这个玩家时全部隐藏
    /// </summary>
    public void HideOrShowOtherPlayerTank(long uid)
    {
        // The uid is remembered so createPlayer can reapply it to later units; an id that matches
        // no other player hides them all.
        _onlyShownOtherPlayerUID = uid;
        foreach (OtherPlayerBattleController otherPlayer in _otherPlayerBattleControllerList)
        {
            otherPlayer.SetVisibleState(otherPlayer.UserID == uid ? PlayerVisibleState.Visible : PlayerVisibleState.Hidden);
        }
    }

    #endregion
}
