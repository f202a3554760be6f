/*
 * Runs the defended base as a battle participant. The base is anchored at the map template's flag
 * position and plays a normal effect while standing. When its HP drops to zero, it plays an
 * explosion whose own camera temporarily replaces the battle and HUD cameras. HP is shown in the
 * defend-mode stats UI, not on a bar. Award display waits for the explosion: OnReciveBattleAwards
 * runs its callback at once if the base is alive or the explosion has finished; otherwise it
 * stores the callback for the explosion's OnDestroy. Update, FixedUpdate and
 * OnPlayerBuildBaseDataComplate are empty overrides, so the base-class versions do not run.
 */
using UnityEngine;
using System;
using Net.Command;
using Cmd;

public class DefenseBaseBattleController : UserBattleBaseInfo
{
    /// <summary>
    /// Found under Effect_DefenseBase/EffectNormal. It stays null if that child is absent.
    /// </summary>
    EffectController _effectNomal;
    /// <summary>
    /// Found under Effect_DefenseBase/EffectExplosion. Without it, PlayDeadEffect does nothing, so
    /// a stored award callback is never run.
    /// </summary>
    EffectController _effectExplosion;
    /// <summary>
    /// Camera inside the explosion effect. It is swapped in only when both it and a battle camera
    /// exist.
    /// </summary>
    Camera _effCam;
    public Camera EffCam
    {
        get
        {
            return _effCam;
        }
    }
    /// <summary>
    /// Award callback stored while the explosion plays. The explosion's OnDestroy runs it and then
    /// clears it.
    /// </summary>
    Action _showBattleAwards = null;
    public override void OnPlayerBuildBaseDataComplate()
    {
    }

    /// <summary>
    /// Set only in the explosion's OnDestroy. It lets a later award request run at once.
    /// </summary>
    bool _isEffectExplosionPlayComplate = false;

    /// <summary>
    /// Anchor created at the flag position and returned by PlayerContainer. Distance checks and the
    /// burst sound therefore use the flag, not this transform.
    /// </summary>
    Transform _playerContainer;
    /// <summary>
    /// Builds the anchor, finds the effects, starts the normal effect, and then refreshes the view
    /// and HP. The base implementation is not called.
    /// </summary>
    public override void OnPlayerBuildAllComplate()
    {
        Net.Model.t_map_templete t_map_templete = GameSystem.Instance.ResourseManager.BaseData.t_map_templete_List.Find(p => p.id == GameSystem.Instance.CurGameLevelInfo.MapID);

        GameObject transDefenseBasePos = new GameObject("TransDefenseBasePos");
        transDefenseBasePos.transform.parent = transform;
        transDefenseBasePos.transform.localScale = Vector3.one;
        transDefenseBasePos.transform.rotation = Quaternion.identity;
        // Height is fixed at 0. Only the template's x and z are used.
        transDefenseBasePos.transform.position = new Vector3(t_map_templete.flag_position_x, 0, t_map_templete.flag_position_z);

        _playerContainer = transDefenseBasePos.transform;


        Transform effectNormalContainer = transform.Find("Effect_DefenseBase/EffectNormal");
        Transform effectExplosionContainer = transform.Find("Effect_DefenseBase/EffectExplosion");

        if (effectNormalContainer)
            _effectNomal = effectNormalContainer.GetComponent<EffectController>();

        if (effectExplosionContainer)
        {
            _effectExplosion = effectExplosionContainer.GetComponent<EffectController>();
            _effCam =_effectExplosion.CustomGetComponentInChildren<Camera>();
        }

        if (_effectNomal)
            _effectNomal.Play();

        UpdateGameView();
        UpdateHPInfo();
    }
    #region IBattleControllerBase实现
    public override void UpdateHPInfo()
    {

        // The cast assumes the stats UI is the defend-mode controller. The base UpdateHPInfo is
        // not called.
        DefendGloryStatsUIController defendGloryStatsUIController = GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.BattleStatsUIController.StatsUIController as DefendGloryStatsUIController;
        defendGloryStatsUIController.SetBasementHealthProgress(FighterStatus.UserPropsInfo.CurrentHP, FighterStatus.UserPropsInfo.HPMax);
    }

    /// <summary>
    /// Marks the base dead first. The burst sound plays only if the local player is within
    /// SoundEffMonitorDisance of the flag: with a limit of 50, a distance of 40 plays it and 60
    /// does not.
    /// </summary>
    public override void OnDead()
    {
        FighterStatus.LiveMode = LiveMode.Dead;
        var playerContainerDistance = Vector3.Distance(GameSystem.Instance.CurGameLevelInfo.BattleController.CurrentPlayerBattleController.PlayerContainer.position, PlayerContainer.position);
        var monitorDisance = GameSystem.Instance.ResourseManager.GetGameParamIntValue("SoundEffMonitorDisance");
        if (playerContainerDistance <= monitorDisance)
        {
            GameSystem.Instance.SoundManager.Play(SoundManager.SoundMode.TankBurst, null, PlayerContainer.position);
        }



        UpdateHPInfo();
        PlayDeadEffect();
    }

    /// <summary>
    /// Copies clearFlags, cullingMask and depth from the battle camera to the effect camera, then
    /// disables the battle camera and the HUD cameras. The OnDestroy callback turns them back on,
    /// marks the explosion complete and releases any stored award callback.
    /// </summary>
    public override void PlayDeadEffect()
    {
        if (_effectExplosion)
        {
            _effectExplosion.IsAutoDestroy = false;
            Camera battleSceneCam = GameSystem.Instance.CurGameLevelInfo.GetCurrentBattleControledCam();
            UICamera uiCam = GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.CameraGameBattleHub.GetComponent<UICamera>();
            if (_effCam && battleSceneCam)
            {
                battleSceneCam.enabled = false;
                _effCam.clearFlags = battleSceneCam.clearFlags;
                _effCam.cullingMask = battleSceneCam.cullingMask;
                _effCam.depth = battleSceneCam.depth;

                uiCam.enabled = false;
                GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.CameraGameBattleHub.enabled = false;
            }
            _effectExplosion.OnDestroy = (eff) =>
                {
                    if (_effCam && battleSceneCam)
                    {
                        _effCam.enabled = false;
                        battleSceneCam.enabled = true;
                        uiCam.enabled = true;
                        GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.CameraGameBattleHub.enabled = true;

                    }
                    _isEffectExplosionPlayComplate = true;
                    _showBattleAwards.Execute();
                    _showBattleAwards = null;
                };
            _effectExplosion.Play();
        }
    }

    /// <summary>
    /// Runs onComplate now if the base is alive or its explosion has finished. Otherwise it is kept
    /// until the explosion ends; a second call before then replaces the first callback.
    /// </summary>
    public void OnReciveBattleAwards(Action onComplate)
    {
        if (FighterStatus.IsLive)
        {
            onComplate.Execute();
        }
        else if (!FighterStatus.IsLive && _isEffectExplosionPlayComplate)
        {
            onComplate.Execute();
        }
        else
        {
            _showBattleAwards = onComplate;
        }




    }

    public override void FixedUpdate()
    {
    }


    protected override void Update()
    {
    }

    /// <summary>
    /// Handles only HPMax and HPCurrent, and each is followed by UpdateHPInfo. Other property types
    /// are ignored.
    /// </summary>
    public override void OnUpdateFighterInfo(System.Collections.Generic.Dictionary<FighterPropsType, FighterInfoModel> propsDic)
    {
        foreach (var item in propsDic)
        {
            switch (item.Key)
            {
                case FighterPropsType.HPMax:
                    {
                        FighterStatus.UserPropsInfo.HPMax = item.Value.Value;

                    }
                    UpdateHPInfo();
                    break;
                case FighterPropsType.HPCurrent:
                    {
                        if (FighterStatus.UserPropsInfo.CurrentHP > item.Value.Value)
                        {
                            if (item.Value.SourceUID == GameSystem.Instance.CurGameLevelInfo.CurrentPlayerStatus.UserID && FighterStatus.UserID != item.Value.SourceUID)
                            {

                            }
                        }
                        FighterStatus.UserPropsInfo.CurrentHP = item.Value.Value;
                        // Example: HP going from 150 to -20 while alive calls OnDead, which sets
                        // LiveMode to Dead before the HP refresh.
                        if (FighterStatus.IsLive && item.Value.Value <= 0)
                        {
                            OnDead();
                        }
                    }
                    UpdateHPInfo();
                    break;
                default:
                    break;
            }
        }
    }

    public override Transform PlayerContainer
    {
        get
        {
            return _playerContainer;
        }
    }

    #endregion
    /// <summary>
    /// A hit on the base pushes a "base attacked" message to the stats UI instead of playing a hit
    /// effect.
    /// </summary>
    public override void PlayHitEffect()
    {
        DefendGloryStatsUIController defendGloryStatsUIController = GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.BattleStatsUIController.StatsUIController as DefendGloryStatsUIController;
        defendGloryStatsUIController.PushMessageBasementAttacked();
    }
}
