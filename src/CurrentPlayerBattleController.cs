/*
 * Runs the battle side of the locally controlled tank. When base data is built, it attaches a
 * CamController to the child "Camera", binds the HUD health bar, and sends the player name,
 * team-match entry and tank name to the battle HUD. Once the whole player is built, the camera
 * gets this player as its target. Fire, hit, death, revive, buff and HP events update HUD
 * controllers around the base-class calls. An N2O buff sets CamController.IsN2Oing and shows an
 * effect that is loaded on first use, parented to BuffContainer and rotated with the camera by
 * UpdateBuff.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class CurrentPlayerBattleController : UserBattleBaseInfo
{
    /// <summary>
    /// Created in OnPlayerBuildBaseDataComplate. OnPlayerBuildAllComplate, GetCurrentBattleCam,
    /// OnRelive, UpdateBuff and the N2O handling all dereference it, so they rely on that method
    /// having run first.
    /// </summary>
    [HideInInspector]
    public CamController CamController;

    /// <summary>
    /// HUD bar for this player's own HP, found under the battle HUD's aim frame. UpdateHPInfo sets
    /// it to CurrentHP / HPMax, a value from 0 to 1.
    /// </summary>
    UIProgressBar userBloodProgress;

    /// <summary>
    /// Shows or hides the slider in onGUITurretSpeed2.
    /// </summary>
    bool _isShowParamSetting = false;
    private void OnGUI()
    {

    }
    /// <summary>
    /// Immediate-mode GUI panel. The button flips _isShowParamSetting, and while it is shown a
    /// slider edits UserSettingManager.TurretRotateSpeed2Scale directly.
    /// </summary>
    private void onGUITurretSpeed2()
    {
        GUI.contentColor = Color.red;
        GUILayout.Label("操控模式炮塔旋转速度缩放:");
        if (GUILayout.Button(_isShowParamSetting ? "隐藏" : "显示"))
        {
            _isShowParamSetting = !_isShowParamSetting;
        }
        if (_isShowParamSetting)
        {
            // The label rounds to two decimals, so a scale of 1.234 reads as 1.23.
            GUILayout.Label("操控模式炮塔旋转速度缩放:" + Math.Round(GameSystem.Instance.UserSettingManager.TurretRotateSpeed2Scale, 2));
            // HorizontalSlider returns the dragged value every GUI pass and clamps it to 0 to 5.
            // Writing the result back is what stores the change.
            GameSystem.Instance.UserSettingManager.TurretRotateSpeed2Scale = GUILayout.HorizontalSlider(GameSystem.Instance.UserSettingManager.TurretRotateSpeed2Scale, 0, 5, GUILayout.Width(500), GUILayout.Height(30));
        }
    }

    /// <summary>
    /// The HUD, name and speed setup runs before the base call, so the base class sees a fully
    /// prepared HUD and movement limit.
    /// </summary>
    public override void OnPlayerBuildBaseDataComplate()
    {
        CamController = transform.Find("Camera").gameObject.AddComponent<CamController>();
        // Path lookup into the HUD hierarchy. UpdateHPInfo uses this reference, so it must exist
        // before the first HP update.
        userBloodProgress = GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.transform.Find("Aim/SpriteAimFrameLeft/ProgressBar").GetComponent<UIProgressBar>();

        // The bar starts full. UpdateHPInfo at the end of this method sets the real ratio.
        userBloodProgress.value = 1;
        string nickName;
        // In newbie guide or battle teaching, a translated fixed name replaces the account
        // nickname.
        if (GameSystem.Instance.NewbieGuideManager.IsNewbieGuide || GameSystem.Instance.NewbieGuideManager.IsOpenBattleTeaching)
        {
            nickName = "Newbie_Name".Translate();
        }
        else
        {
            nickName = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.Nickname;
        }
        GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.UpdateBattlePlayerName(nickName);

        // Only an entry with this UserID updates the HUD. If none matches, that HUD field is left
        // as it was.
        TeamMatchedUserItem teamMatchedUserItem = GameSystem.Instance.CurGameLevelInfo.TeamMatchedUserItemList.Find(p => p.UserID == UserID);
        if (teamMatchedUserItem != null)
        {
            GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.UpdateBattlePlayerTiantiInfo(teamMatchedUserItem.ExpoitTemplateID);
        }
        
        Net.Model.t_player_tank_templete tankTemplate = GameSystem.Instance.PlayerInfo.GetCurrentEquipmentTankTemplate();
        string tankname = GameSystem.Instance.ResourseManager.GetGameWordValue(tankTemplate.GetTankNameKey());
        // Uses the same guide condition as the nickname. The name comes from the guide tank's base
        // template, found through its res_id, and overrides the equipped tank's name read just
        // above.
        if (GameSystem.Instance.NewbieGuideManager.IsNewbieGuide || GameSystem.Instance.NewbieGuideManager.IsOpenBattleTeaching)
        {
            Net.Model.t_player_tank_templete guideTankTemplate = GameSystem.Instance.ResourseManager.BaseData.t_player_tank_templete_List.Find(p => p.id == GameSystem.Instance.NewbieGuideManager.NewbieGuideTankID);

            Net.Model.t_tank_base_templete guideTankBaseTemplate = GameSystem.Instance.ResourseManager.BaseData.t_tank_base_templete_List.Find(p => p.id == guideTankTemplate.res_id);

            tankname = Extensions.Translate(guideTankBaseTemplate.name);
        }

        GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.UpdateBattlePlayerTankName(tankname);
        // Caps movement at the current tank's attribute speed. OnRelive sets this cap again after
        // a revive.
        FighterStatus.UserPropsInfo.MovementSpeedMax = GameSystem.Instance.PlayerInfo.GetCurTankAttributeInfo().MoveSpeed;
        UpdateHPInfo();


        base.OnPlayerBuildBaseDataComplate();
    }
    /// <summary>
    /// The camera target is bound only after the whole player is built.
    /// </summary>
    public override void OnPlayerBuildAllComplate()
    {
        CamController.BuildCamTarget(this);
        base.OnPlayerBuildAllComplate();
    }
    /// <summary>
    /// Picks the camera for the current aim mode. None and any mode not listed return null, so
    /// callers must handle null.
    /// </summary>
    public Camera GetCurrentBattleCam()
    {
        Camera camera = null;
        switch (GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.TankAimController.CurrentAimMode)
        {
            case AimMode.None:
                break;
            case AimMode.NormalAim:
                camera = CamController.camera;
                break;
            case AimMode.MediumAim:
                camera = CamController.MediumAimCamera;
                break;
            default:
                break;
        }
        return camera;
    }

    /// <summary>
    /// After the base revive, restores the speed cap. In CaoKongMode it points the turret's target
    /// yaw at its current yaw and turns the camera to that yaw, keeping the camera's pitch and
    /// roll.
    /// </summary>
    public override void OnRelive(UserFighterInfo userFighterInfo)
    {
        base.OnRelive(userFighterInfo);
        TankAttributeInfo tankAttributeInfo = GameSystem.Instance.PlayerInfo.GetCurTankAttributeInfo();
        FighterStatus.UserPropsInfo.MovementSpeedMax = tankAttributeInfo.MoveSpeed;

        switch (GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.TankMoveController.CurTankControlMode)
        {
            case TankControlMode.None:
                break;
            case TankControlMode.JiaShiMode:
                break;
            case TankControlMode.CaoKongMode:
                {
                    // Example: a turret at yaw 90 gives a target of 90, and the camera yaw is set
                    // to 90.
                    FighterStatus.CurrentTankStatusInfo.TurretYRotateSpeedTo = TankTurretContainer.rotation.eulerAngles.y;
                    Vector3 cammEurl = CamController.transform.eulerAngles;
                    cammEurl.y = FighterStatus.CurrentTankStatusInfo.TurretYRotateSpeedTo;
                    CamController.transform.eulerAngles = cammEurl;
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Resets aim to NormalAim and stops movement and turret rotation. It then notifies the buff
    /// UI, record window and N2O controller before the base death handling.
    /// </summary>
    public override void OnDead()
    {
        GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.TankAimController.CurrentAimMode = AimMode.NormalAim;
        FighterStatus.StopMove();
        FighterStatus.StopTurretRotate();

        GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.UITankBuffController.OnDead();
        GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.RecordWindow.OnCurrentUserDeath();
        GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.N2OController.OnCurrentUserDeath();

        base.OnDead();
    }

    /// <summary>
    /// For the local player, fire only refreshes the HUD skill counters. A skill ID not in
    /// UserSkillList skips the HUD update, but the base call still runs.
    /// </summary>
    public override void OnUserFire(FireParamInfo fireParamInfo, int _remainSkillFreeNum, int _remainSkillPayNum)
    {
ISkill skill = UserSkillList.Find(p => p.SkillID == fireParamInfo.FireSkill);
        if (skill != null)
        {
            GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.UITankSkillController.UpdateSkillUsedCount(skill, _remainSkillFreeNum, _remainSkillPayNum);
        }
        
        base.OnUserFire(fireParamInfo, _remainSkillFreeNum, _remainSkillPayNum);
    }

    /// <summary>
    /// The base hit handling runs first. The HUD then shows an attack indicator built from the
    /// shooter ID and hitResult.Hurt.
    /// </summary>
    public override void OnHit(long shotUserID,UserHitResultItemInfo hitResult)
    {
        base.OnHit(shotUserID,hitResult);
        
        GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.TankAttackEffectController.AddAttackEffect(shotUserID, hitResult.Hurt);
    }

    /// <summary>
    /// Refreshes the buff UI every update. While N2O is on and the effect is loaded, the effect
    /// copies the camera rotation so it turns with the view.
    /// </summary>
    protected override void UpdateBuff()
    {
        GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.UITankBuffController.OnUpdate();

        // Unity's object bool check is false until the async load has produced the effect.
        if (CamController.IsN2Oing && _effN2OCamEffect)
        {
            _effN2OCamEffect.transform.rotation = CamController.transform.rotation;
        }
        
        base.UpdateBuff();
    }
    /// <summary>
    /// An N2O buff sets the camera flag and syncs the effect before the buff UI shows the buff.
    /// </summary>
    public override void OnUserGetBuff(long buffSourceUID, int buffTemplateID, DateTime buffEndTime)
    {
        if (isN2oBuff(buffTemplateID))
        {
            GameSystem.Instance.CurGameLevelInfo.BattleController.CurrentPlayerBattleController.CamController.IsN2Oing = true;
            updateN2oCamEffectEnable();

        }

        GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.UITankBuffController.BeginShowBuff(buffSourceUID, buffTemplateID, buffEndTime);
        
        base.OnUserGetBuff(buffSourceUID, buffTemplateID, buffEndTime);
    }

    /// <summary>
    /// One N2O buff in the list is enough to clear the flag, so the loop stops at the first. The UI
    /// still removes every ID in the list.
    /// </summary>
    public override void OnUserRemoveBuff(List<int> buffIDList)
    {
        foreach (int item in buffIDList)
        {
            if (isN2oBuff(item))
            {
                GameSystem.Instance.CurGameLevelInfo.BattleController.CurrentPlayerBattleController.CamController.IsN2Oing = false;
                updateN2oCamEffectEnable();
                break;
            }
        }

        GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.UITankBuffController.RemoveBuff(buffIDList);
        base.OnUserRemoveBuff(buffIDList);
    }

    /// <summary>
    /// Loaded lazily by updateN2oCamEffectEnable. It stays null until a load callback succeeds.
    /// </summary>
    EffectController _effN2OCamEffect;

    /// <summary>
    /// Matches the effect's active state to CamController.IsN2Oing. The first call starts the async
    /// load; later calls toggle the effect and restart it when N2O is on.
    /// </summary>
    void updateN2oCamEffectEnable()
    {
        if (!_effN2OCamEffect)
        {
            GameSystem.Instance.ResourseManager.WWWResourceManager.LoadResource("penqi_tx", null,
                (isSuc, obj) =>
                {
                    // Calls made before the load finishes each request the resource. This check
                    // lets only the first successful callback create an instance.
                    if (!_effN2OCamEffect)
                    {
                        if (isSuc)
                        {
                            GameObject resObj = UnityEngine.Object.Instantiate(obj) as GameObject;
                            _effN2OCamEffect = resObj.GetComponent<EffectController>();
                            // The effect is kept inactive while it is reparented and its local
                            // transform reset. It is then activated according to IsN2Oing at
                            // callback time, so a buff removed during loading leaves it hidden.
                            _effN2OCamEffect.gameObject.SetActive(false);
                            _effN2OCamEffect.transform.parent = BuffContainer;
                            _effN2OCamEffect.transform.localPosition = Vector3.zero;
                            _effN2OCamEffect.transform.localEulerAngles = Vector3.zero;
                            _effN2OCamEffect.transform.localScale = Vector3.one;
                            _effN2OCamEffect.IsPlayOnStart = true;
                            _effN2OCamEffect.gameObject.SetActive(CamController.IsN2Oing);
                            if (CamController.IsN2Oing)
                            {
                                _effN2OCamEffect.Play();
                            }
                        }
                    }
                }, true);
        }
        else
        {
            _effN2OCamEffect.gameObject.SetActive(CamController.IsN2Oing);
            if (CamController.IsN2Oing)
            {
                _effN2OCamEffect.Play();
            }
        }
    }

    /// <summary>
    /// Finds the item template whose property_type equals N2OController.N2OPropertyType, then that
    /// item's skill, then checks its comma-separated buff_id. For example, buff_id "12,15" with ID
    /// 15 gives true. A missing item or skill template gives false.
    /// </summary>
    private bool isN2oBuff(int buffTemplateID)
    {
        bool res = false;
        var n2oDaojvTemplate = GameSystem.Instance.ResourseManager.BaseData.t_item_templete_List.Find(p => p.property_type == N2OController.N2OPropertyType);

        if (n2oDaojvTemplate != null)
        {
            var skillTemplate = GameSystem.Instance.ResourseManager.BaseData.t_tank_skill_templete_List.Find(p => p.id == n2oDaojvTemplate.skill);

            if (skillTemplate != null)
            {
                if (skillTemplate.buff_id.Split(',').Contains(buffTemplateID.ToString()))
                {
                    res = true;
                }
            }
        }

        return res;
    }
    #region IBattleControllerBase实现

    /// <summary>
    /// While alive, pushes the fill ratio to the bar. HUD numbers are updated only when not
    /// spectating, or when spectating this player. When dead, the HUD's death handler runs instead.
    /// The base call runs in both cases.
    /// </summary>
    public override void UpdateHPInfo()
    {
        if (FighterStatus.IsLive)
        {
            // The float cast avoids integer division. Example: 300 / 1200 gives 0.25 instead of 0.
            userBloodProgress.value = FighterStatus.UserPropsInfo.CurrentHP / (float)FighterStatus.UserPropsInfo.HPMax;
            if (!GameSystem.Instance.CurGameLevelInfo.SpectatorManager.IsSpectatorMode || GameSystem.Instance.CurGameLevelInfo.SpectatorManager.SpectatorPlayer == this)
            {
                GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.UpdateBattlePlayerHPInfo(FighterStatus.UserPropsInfo.CurrentHP, FighterStatus.UserPropsInfo.HPMax);
            }
        }
        else
        {

            GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.OnCurUserDeadUpdateHp();
        }

        base.UpdateHPInfo();
    }

    #endregion


    /// <summary>
    /// Zero also means "not looked up yet". A missing template, or a p_movement of 0, repeats the
    /// search on every read.
    /// </summary>
    int _tankTempleteMoveSpeed = 0;
    public int TankTempleteMoveSpeed
    {
        get
        {
            if (_tankTempleteMoveSpeed == 0)
            {
                var tankTemplete = GameSystem.Instance.ResourseManager.BaseData.t_player_tank_templete_List.Find(p => p.id == FighterStatus.TankTemplateID);
                if (tankTemplete != null)
                {
                    _tankTempleteMoveSpeed = tankTemplete.p_movement;
                }
            }
            return _tankTempleteMoveSpeed;
        }
    }

    /// <summary>
    /// Hands back to the pool, at once, every EffectController under the turret's
    /// TankTurret/FirePositions.
    /// </summary>
    public void GiveBackCurrentPlayerEffectPool()
    {
        var firePositionsContainer = TankTurretContainer.Find("TankTurret/FirePositions");
        foreach (var item in firePositionsContainer.GetComponentsInChildren<EffectController>())
        {
            item.GiveBackPoolImmediately();
        }

    }
}


/// <summary>
/// Plain holder for one attack: the actor ID, the part hit and the distance.
/// </summary>
public class PlayerAttackResultItemInfo
{
    System.Int64 _actorID;
    /// <summary>
    /// 攻击的玩家 ID
    /// </summary>
    public System.Int64 ActorID
    {
        get
        {
            return _actorID;
        }
        set
        {
            _actorID = value;
        }
    }

    AttackPartMode _attackPartMode;
    /// <summary>
    /// 攻击的部位
    /// </summary>
    public AttackPartMode AttackPartMode
    {
        get
        {
            return _attackPartMode;
        }
        set
        {
            _attackPartMode = value;
        }
    }
    float _attackDistance;

    /// <summary>
    /// 攻击距离
    /// </summary>
    public float AttackDistance
    {
        get
        {
            return _attackDistance;
        }
        set
        {
            _attackDistance = value;
        }
    }
}
