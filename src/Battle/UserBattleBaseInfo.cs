/*
 * Base class for every unit on the battlefield. BuildPlayer must run first: it binds the
 * FighterStatus, caches the child nodes, places the tank from server data, creates one TankSkill
 * per matched skill and then calls the two build hooks. Most other members read the status or the
 * turret, so they depend on this step. FixedUpdate moves the root and turret using whatever
 * TankStatusInfo holds, which setTankAction fills from server data and TankMoveController fills
 * from local input. Once building is complete, Update expires buffs and refreshes visibility.
 * Server events pass through OnSyncAction, OnUserFire, OnHit into OnUpdateFighterInfo and OnDead,
 * plus OnRelive and the buff handlers. Empty virtual hooks are left for subclasses.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Net.Model;

/// <summary>
/// 战场里一个单位（当前玩家、其他玩家、基地）的基类：坦克的各个节点、状态，以及服务器事件的钩子
/// </summary>
public class UserBattleBaseInfo : MonoBehaviour
{
    #region field attribute

    private FighterStatus _fighterStatus;
    private Transform _tankTurretContainer;
    private Transform _buffContainer;
    private Transform _transformTankMeshRender;
    private readonly List<Transform> _transformFirePositionList = new List<Transform>();
    private readonly List<ISkill> _userSkillList = new List<ISkill>();
    private readonly List<TankBuffItem> _tankBuffItemList = new List<TankBuffItem>();
    private Rigidbody _userRigidbody;
    /// <summary>
    /// Stays false until OnPlayerBuildAllComplate, and it gates everything Update does.
    /// </summary>
    private bool _isPlayerBuildAllComplated;
    /// <summary>
    /// Starts true, so the unit counts as in view before the first check.
    /// </summary>
    private bool _isInGameView = true;
    private PlayerVisibleState _playerVisibleState = PlayerVisibleState.Visible;
    private bool _isMapDistubed;

    /// <summary>
    /// 炮弹的飞行速度（单位每秒）
    /// </summary>
    private const float ShotSpeed = 60f;
    /// <summary>
    /// 炮弹离敌方单位多近算击中
    /// </summary>
    private const float ShotHitRadius = 3f;

    public FighterStatus FighterStatus
    {
        get { return _fighterStatus; }
    }

    public long UserID
    {
        get { return _fighterStatus.UserID; }
    }

    public PlayerType PlayerType
    {
        get { return _fighterStatus.PlayerType; }
    }

    /// <summary>
    /// 坦克的根节点
    /// </summary>
    public virtual Transform PlayerContainer
    {
        // Subclasses may return a different node; the base class uses its own root.
        get { return transform; }
    }

    public Transform TankTurretContainer
    {
        get { return _tankTurretContainer; }
    }

    public Transform BuffContainer
    {
        get { return _buffContainer; }
    }

    /// <summary>
    /// 带 SkinnedMeshRenderer 的坦克模型节点
    /// </summary>
    public Transform TransformTankMeshRender
    {
        get { return _transformTankMeshRender; }
    }

    public IEnumerable<Transform> TransformFirePositionList
    {
        get { return _transformFirePositionList; }
    }

    public List<ISkill> UserSkillList
    {
        get { return _userSkillList; }
    }

    public Rigidbody UserRigidbody
    {
        get { return _userRigidbody; }
    }

    public bool IsPlayerBuildAllComplated
    {
        get { return _isPlayerBuildAllComplated; }
    }

    /// <summary>
    /// 是否在当前相机的视野里
    /// </summary>
    public bool IsInGameView
    {
        get { return _isInGameView; }
    }

    public PlayerVisibleState PlayerVisibleState
    {
        get { return _playerVisibleState; }
    }

    /// <summary>
    /// 小地图是否被干扰
    /// </summary>
    public bool IsMapDistubed
    {
        get { return _isMapDistubed; }
        set { _isMapDistubed = value; }
    }

    #endregion

    #region 建立

    /// <summary>
    /// 绑定状态，找到坦克的各个节点，放到服务器给的位置，建立得到的技能，然后依次完成基础数据和整体的建立
    /// </summary>
    public void BuildPlayer(FighterStatus fighterStatus, UserFighterInfo userFighterInfo)
    {
        _fighterStatus = fighterStatus;
        // Find returns null when a child is missing. The turret node is used right below, so a
        // unit prefab must contain TurretContainer with TankTurret/FirePositions.
        _tankTurretContainer = transform.Find("TurretContainer");
        _buffContainer = transform.Find("BuffContainer");
        _transformTankMeshRender = transform.Find("TankMesh");
        _userRigidbody = GetComponent<Rigidbody>();
        // Enumerating a Transform yields its direct children in hierarchy order, so list indexes
        // follow the order of the fire-position children.
        foreach (Transform firePosition in _tankTurretContainer.Find("TankTurret/FirePositions"))
        {
            _transformFirePositionList.Add(firePosition);
        }
        // Needs _fighterStatus already assigned, because setTankAction writes into its
        // CurrentTankStatusInfo.
        setTankAction(userFighterInfo);
        foreach (MatchedUserSkillInfo skillInfo in fighterStatus.MatchedUserSkillInfoList)
        {
            _userSkillList.Add(new TankSkill(skillInfo.SkillID));
        }
        // 当前玩家的技能按钮显示第一个技能的可用次数
        if (fighterStatus.IsCurrentPlayer && _userSkillList.Count > 0)
        {
            // The first skill's CanUsedCount is passed as the free count and 0 as the paid count.
            // The indexes line up because _userSkillList was just filled in the same order from
            // MatchedUserSkillInfoList.
            GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.UITankSkillController.UpdateSkillUsedCount(_userSkillList[0], fighterStatus.MatchedUserSkillInfoList[0].CanUsedCount, 0);
        }

        // The base-data hook runs before the all-complete hook. The all-complete hook sets the
        // build flag and computes the first in-view state.
        OnPlayerBuildBaseDataComplate();
        OnPlayerBuildAllComplate();
    }

    public virtual void OnPlayerBuildBaseDataComplate()
    {
    }

    public virtual void OnPlayerBuildAllComplate()
    {
        _isPlayerBuildAllComplated = true;
        UpdateGameView();
    }

    /// <summary>
    /// 按服务器的动作放置坦克：位置、车身朝向、炮塔朝向和速度。放的是单位的根节点
    /// （基地的 PlayerContainer 要到 OnPlayerBuildAllComplate 才在旗子的位置建立）
    /// </summary>
    private void setTankAction(UserActionInfo userActionInfo)
    {
        // Height is forced to 0, so units are always placed on the y = 0 plane.
        transform.position = new Vector3(userActionInfo.PosX, 0, userActionInfo.PosZ);
        Vector3 bottomForward = new Vector3(userActionInfo.BottomForwardPosX, 0, userActionInfo.BottomForwardPosZ);
        // A zero direction keeps the previous rotation. Otherwise a direction of (1,0,0) gives a
        // 90° yaw and (0,0,1) gives no rotation.
        if (bottomForward != Vector3.zero)
        {
            transform.rotation = Quaternion.FromToRotation(Vector3.forward, bottomForward.normalized);
        }
        Vector3 turretForward = new Vector3(userActionInfo.TurretForwardPosX, 0, userActionInfo.TurretForwardPosZ);
        if (turretForward != Vector3.zero)
        {
            // The turret is set in world space, independently of the body rotation just applied.
            _tankTurretContainer.rotation = Quaternion.FromToRotation(Vector3.forward, turretForward.normalized);
        }
        // The server's speeds are stored so that FixedUpdate keeps the unit moving between syncs
        // until the next action arrives.
        FighterStatus.CurrentTankStatusInfo.TankActionMode = userActionInfo.TankActionMode;
        FighterStatus.CurrentTankStatusInfo.MoveSpeedTo = userActionInfo.MoveSpeed;
        FighterStatus.CurrentTankStatusInfo.BottomRotateSpeed = userActionInfo.BottomRotateSpeed;
        FighterStatus.CurrentTankStatusInfo.TurretYRotateSpeedTo = userActionInfo.TurretYRotateSpeedTo;
    }

    #endregion

    #region unity

    /// <summary>
    /// 按当前的动作行动：车身按旋转速度（度每秒）转，沿车身朝向按移动速度（1/100 单位每秒）移动，
    /// 炮塔不随车身转，按炮塔旋转速度转向它要转到的 y 角度
    /// </summary>
    public virtual void FixedUpdate()
    {
        // Dead units neither move nor turn.
        if (FighterStatus.IsLive)
        {
            TankStatusInfo tankStatusInfo = FighterStatus.CurrentTankStatusInfo;
            // The turret's world rotation is saved before the body turns and the turn starts from
            // it. This keeps the body's rotation from carrying the turret along.
            Quaternion turretRotation = _tankTurretContainer.rotation;
            // This is applied as a world-space yaw. With 60° per second and a fixedDeltaTime of
            // 0.02, the body turns 1.2° per step.
            PlayerContainer.rotation = Quaternion.Euler(0, tankStatusInfo.BottomRotateSpeed * Time.fixedDeltaTime, 0) * PlayerContainer.rotation;
            // Speed is divided by 100: a MoveSpeedTo of 500 is 5 units per second, or 0.1 units
            // per 0.02 s step, along the body's new forward.
            PlayerContainer.position += PlayerContainer.forward * (tankStatusInfo.MoveSpeedTo / 100f * Time.fixedDeltaTime);
            // The turret turns at most 90° × 0.02 = 1.8° per step toward the target yaw and stops
            // there without overshooting.
            _tankTurretContainer.rotation = Quaternion.RotateTowards(turretRotation, Quaternion.Euler(0, tankStatusInfo.TurretYRotateSpeedTo, 0), TankMoveController.TurretRotateSpeed * Time.fixedDeltaTime);
        }
    }

    protected virtual void Update()
    {
        if (_isPlayerBuildAllComplated)
        {
            UpdateBuff();
            UpdateGameView();
            UpdateBloodVisibleState();
        }
    }

    #endregion

    #region 显示

    public void SetVisibleState(PlayerVisibleState playerVisibleState)
    {
        _playerVisibleState = playerVisibleState;
        if (_transformTankMeshRender)
        {
            // Only the Hidden state turns off the mesh node; every other state keeps it active.
            _transformTankMeshRender.gameObject.SetActive(playerVisibleState != PlayerVisibleState.Hidden);
        }
        UpdateBloodVisibleState();
    }

    /// <summary>
    /// 按当前相机判断坦克是否在视野里；没有相机时算在视野里
    /// </summary>
    public void UpdateGameView()
    {
        Camera camera = GameSystem.Instance.CurGameLevelInfo.GetCurrentBattleControledCam();
        if (camera)
        {
            // WorldToScreenPoint gives a negative z for points behind the camera. The z > 0 test
            // therefore excludes those, even when x and y land inside the screen.
            Vector3 screenPos = camera.WorldToScreenPoint(PlayerContainer.position);
            // On a 1920x1080 screen, a point at (2000, 500, 10) falls outside the screen and (960,
            // 540, 10) falls inside.
            _isInGameView = screenPos.z > 0 && screenPos.x >= 0 && screenPos.x <= Screen.width && screenPos.y >= 0 && screenPos.y <= Screen.height;
        }
        else
        {
            _isInGameView = true;
        }
    }

    public virtual void UpdateBloodVisibleState()
    {
    }

    #endregion

    #region IBattleControllerBase实现

    /// <summary>
    /// 其他玩家的移动同步
    /// </summary>
    public void OnSyncAction(UserActionInfo userActionInfo)
    {
        setTankAction(userActionInfo);
    }

    /// <summary>
    /// 开火：炮弹从开火位置飞向目标点
    /// </summary>
    public virtual void OnUserFire(FireParamInfo fireParamInfo, int remainSkillFreeNum, int remainSkillPayNum)
    {
        // The shell's coroutine runs on this unit, so disabling or destroying the unit stops its
        // shells in flight.
        StartCoroutine(shotFlight(fireParamInfo));
    }

    /// <summary>
    /// 当前玩家的炮弹飞到离敌方单位 ShotHitRadius 以内时，把击中报给服务器（服务器判断是否合法），
    /// 炮弹消失；没有碰到的炮弹飞到目标点消失
    /// </summary>
    private IEnumerator shotFlight(FireParamInfo fireParamInfo)
    {
        Transform shot = new GameObject("Shot_" + fireParamInfo.ShotID).transform;
        shot.parent = GameSystem.Instance.CurGameLevelInfo.BattleController.BulletContainer;
        shot.position = fireParamInfo.FirePos;
        UserBattleBaseInfo target = null;
        // The loop ends on a hit or on reaching the target point. Only the current player's own
        // shells look for hits; other players' shells just fly to the point.
        while (!target && shot.position != fireParamInfo.FireTargetPos)
        {
            yield return null;
            shot.position = Vector3.MoveTowards(shot.position, fireParamInfo.FireTargetPos, ShotSpeed * Time.deltaTime);
            if (FighterStatus.IsCurrentPlayer)
            {
                // List.Find returns the first enemy within range in list order, or null. At 50 fps
                // a shell moves 1.2 units per frame, less than the 6-unit hit diameter.
                target = GameSystem.Instance.CurGameLevelInfo.BattleController.GetEnemyPlayerList().Find(p => Vector3.Distance(p.PlayerContainer.position, shot.position) <= ShotHitRadius);
            }
        }
        if (target)
        {
            PlayerAttackResultItemInfo attackResult = new PlayerAttackResultItemInfo();
            attackResult.ActorID = target.UserID;
            // Measured from the shooter's current position, not from where the shell was fired.
            attackResult.AttackDistance = Vector3.Distance(PlayerContainer.position, target.PlayerContainer.position);
            GameSystem.Instance.NetworkProxy.CurrentUserHit(fireParamInfo.ShotID, fireParamInfo.FireBarrelIndex, shot.position, UserID, new List<PlayerAttackResultItemInfo> { attackResult });
        }
        // The shell is destroyed whether or not it hit.
        Destroy(shot.gameObject);
    }

    /// <summary>
    /// 被击中：生命减去伤害（降到 0 时死亡，击杀者是开火的玩家），播放受击效果并飘出伤害
    /// </summary>
    public virtual void OnHit(long shotUserID, UserHitResultItemInfo hitResult)
    {
        FighterInfoModel hp = new FighterInfoModel();
        // Clamped at zero: 30 HP taking 50 damage becomes 0. The change goes through
        // OnUpdateFighterInfo so that death and the killer come from the same path as server
        // updates.
        hp.Value = Mathf.Max(0, FighterStatus.UserPropsInfo.CurrentHP - hitResult.Hurt);
        hp.SourceUID = shotUserID;
        OnUpdateFighterInfo(new Dictionary<FighterPropsType, FighterInfoModel> { { FighterPropsType.HPCurrent, hp } });
        PlayHitEffect();
        // The floating number shows the full Hurt value, not the clamped loss.
        ShowHPMessage(hitResult.Hurt, hitResult.BloodMessageType);
    }

    public virtual void PlayHitEffect()
    {
    }

    public virtual void PlayDeadEffect()
    {
    }

    /// <summary>
    /// 当前玩家和被观战的玩家的伤害数字飘在战斗界面的血条上
    /// </summary>
    public virtual void ShowHPMessage(int result, BloodMessageType bloodMessageType)
    {
        SpectatorManager spectatorManager = GameSystem.Instance.CurGameLevelInfo.SpectatorManager;
        // Shown for the local player when not spectating, and for whichever user is being
        // spectated.
        if ((FighterStatus.IsCurrentPlayer && !spectatorManager.IsSpectatorMode) || spectatorManager.IsSpectateUser(this))
        {
            GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.ShowHPMessage(result, bloodMessageType);
        }
    }

    /// <summary>
    /// 被观战的其他玩家的生命显示在战斗界面的血条上
    /// </summary>
    public virtual void UpdateHPInfo()
    {
        if (!FighterStatus.IsCurrentPlayer && GameSystem.Instance.CurGameLevelInfo.SpectatorManager.IsSpectateUser(this))
        {
            GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.UpdateBattlePlayerHPInfo(FighterStatus.UserPropsInfo.CurrentHP, FighterStatus.UserPropsInfo.HPMax);
        }
    }

    /// <summary>
    /// 属性变化：更新生命上限和当前生命，加血时飘出加血数字，生命降到 0 时死亡
    /// </summary>
    public virtual void OnUpdateFighterInfo(Dictionary<FighterPropsType, FighterInfoModel> propsDic)
    {
        foreach (KeyValuePair<FighterPropsType, FighterInfoModel> item in propsDic)
        {
            switch (item.Key)
            {
                case FighterPropsType.HPMax:
                    FighterStatus.UserPropsInfo.HPMax = item.Value.Value;
                    UpdateHPInfo();
                    break;
                case FighterPropsType.HPCurrent:
                    // The difference is taken before the overwrite. Going from 40 to 70 HP gives
                    // +30 and shows a heal message, while a drop gives a negative value and shows
                    // nothing.
                    int addHP = item.Value.Value - FighterStatus.UserPropsInfo.CurrentHP;
                    FighterStatus.UserPropsInfo.CurrentHP = item.Value.Value;
                    // The IsLive check keeps a unit that is already dead from dying again when
                    // another update reaches zero.
                    if (FighterStatus.IsLive && item.Value.Value <= 0)
                    {
                        FighterStatus.LastKiller = GameSystem.Instance.CurGameLevelInfo.BattleController.GetPlayer(item.Value.SourceUID);
                        // 击杀者头上的骷髅随当前玩家的击杀者更新
                        GameSystem.Instance.CurGameLevelInfo.BattleController.OtherPlayerBattleControllerList.ForEach(p => p.BloodState3D.UpdateSpriteSkull());
                        OnDead();
                    }
                    else
                    {
                        UpdateHPInfo();
                        if (addHP > 0)
                        {
                            ShowHPMessage(addHP, BloodMessageType.Jiaxue);
                        }
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// 死亡：停止行动，播放死亡效果，当前玩家离开战斗
    /// </summary>
    public virtual void OnDead()
    {
        FighterStatus.LiveMode = LiveMode.Dead;
        PlayDeadEffect();
        UpdateHPInfo();
        if (FighterStatus.IsCurrentPlayer)
        {
            // Only the local player's death sets the battle-over mode.
            GameSystem.Instance.CurGameLevelInfo.BattleOverMode = BattleOverMode.PlayerOffLive;
        }
        GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.OnUserDeath(this);
    }

    /// <summary>
    /// 复活：用服务器的数据恢复生命和位置
    /// </summary>
    public virtual void OnRelive(UserFighterInfo userFighterInfo)
    {
        // The status is refreshed from the server before placement, so setTankAction writes into
        // the restored status. Visibility is then forced to Visible whatever it was before.
        FighterStatus.SetFighterInfo(userFighterInfo);
        setTankAction(userFighterInfo);
        SetVisibleState(PlayerVisibleState.Visible);
        UpdateHPInfo();
    }

    #endregion

    #region Buff

    /// <summary>
    /// 得到 buff：按 buff 的种类建立并开始
    /// </summary>
    public virtual void OnUserGetBuff(long buffSourceUID, int buffTemplateID, DateTime buffEndTime)
    {
        t_buff_templete buffTemplate = GameSystem.Instance.ResourseManager.BaseData.t_buff_templete_List.Find(p => p.id == buffTemplateID);
        TankBuffItem buffItem = TankBuffItem.Create(buffTemplate);
        buffItem.UserID = UserID;
        buffItem.BuffEndTime = buffEndTime;
        // The buff is added before it starts. Receiving the same template twice adds two separate
        // items.
        _tankBuffItemList.Add(buffItem);
        buffItem.BeginShowBuff();
    }

    public virtual void OnUserRemoveBuff(List<int> buffIDList)
    {
        // FindAll returns a new list, so removing from _tankBuffItemList inside this loop leaves
        // the enumeration intact. Every buff with a matching template ID is removed, duplicates
        // included.
        foreach (TankBuffItem buffItem in _tankBuffItemList.FindAll(p => buffIDList.Contains(p.BuffTemplate.id)))
        {
            _tankBuffItemList.Remove(buffItem);
            buffItem.EndShowBuff();
        }
    }

    /// <summary>
    /// 每帧结束到时的 buff
    /// </summary>
    protected virtual void UpdateBuff()
    {
        // Expiry is compared against synchronised server time, not the local clock. Each expired
        // buff leaves the list before its end effect runs.
        foreach (TankBuffItem buffItem in _tankBuffItemList.FindAll(p => p.BuffEndTime <= GameSystem.Instance.SyncTimeManager.ServerTimeNow))
        {
            _tankBuffItemList.Remove(buffItem);
            buffItem.EndShowBuff();
        }
    }

    #endregion
}
