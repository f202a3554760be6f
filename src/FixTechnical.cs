/*
 * Drives a repair drone attached to a tank. In battle, UpdateTech turns the drone's parent toward
 * the turret and places it at a fixed offset from the turret. For the controllable player it plays
 * "attack" while health is below full and "fly" otherwise. In the lobby, once enabled through
 * SetFixTechLobbyPlayEffect, it plays "attack" inside timed windows. An animation event on the
 * attack clip then plays healing effects, which loadJiGuangTeXiao creates under each fire position
 * and which are turned every frame to face the parent's parent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FixTechnical : TechnologyBaseInfo
{

    #region Field
    /// <summary>
    /// A -135 degree turn about Y, applied on top of the turret's rotation to pick the drone's
    /// side.
    /// </summary>
    Quaternion fixedEuler = Quaternion.Euler(new Vector3(0, -135, 0));//固定欧拉角

    /// <summary>
    /// 治疗特效列表
    /// </summary>
    List<EffectController> _zhiliaoEffectControllerList;
    /// <summary>
    /// 下次播放时间
    /// </summary>
    float _nextPlayZhiLiaoEffect;

    /// <summary>
    /// 攻击动画时长
    /// </summary>
    float _attackAnimationLength;
    /// <summary>
    /// 是否显示特效
    /// </summary>
    bool _isShowZhiLiaoEffect;

    #endregion

    #region Method
    protected override void Start()
    {
        // The first lobby attack window opens a configured number of seconds after Start.
        _nextPlayZhiLiaoEffect = Time.time + GameSystem.Instance.ResourseManager.GetGameParamFloatValue("LobbyPlayCureEffectTime");
        loadJiGuangTeXiao();
        initAnimationEvent();
        // This clip length sets the width of each lobby attack window and the delay before the
        // next window is scheduled.
        _attackAnimationLength = this.transform.animation.GetClip("attack").length;
        base.Start();
    }

    void initAnimationEvent()
    {
        AnimationEvent aniEvent = new AnimationEvent();
        // The event fires 3.1 seconds into the attack clip and calls ainmaEvent by name, so
        // renaming that method stops the healing effect.
        aniEvent.time = 3.1f;
        aniEvent.functionName = "ainmaEvent";
        this.animation.GetClip("attack").AddEvent(aniEvent);
    }

    public override void OnDead()
    {
        base.OnDead();
    }

    public override void OnRelive()
    {
        base.OnRelive();
    }

    public override void UpdateTech()
    {
        if (GameSystem.Instance.CurrentGameState == GameState.Battle)
        {
            //跟随炮台旋转
            if (UserBattleBaseInfo)
            {
                // Turns at most 80% of the turret's turn speed per second, so the drone trails the
                // turret.
                Quaternion rotatrEule = Quaternion.RotateTowards(
                this.transform.parent.rotation,
                UserBattleBaseInfo.TankTurretContainer.rotation,
                TankMoveController.TurretRotateSpeed * 0.8f * Time.deltaTime);
                this.transform.parent.rotation = rotatrEule;

                Vector3 fixedPos = UserBattleBaseInfo.TankTurretContainer.position;
                // The drone sits 5.5 units from the turret along the turret's facing turned by
                // -135 degrees, at a fixed height of 5.3.
                fixedPos += UserBattleBaseInfo.TankTurretContainer.rotation * fixedEuler * Vector3.forward * 5.5f;
                fixedPos.y = 5.3f;
                this.transform.parent.position = fixedPos;
            }

            if (GameSystem.Instance.CurGameLevelInfo.IsControllable) //是本机玩家自己
            {
                if (GameSystem.Instance.CurGameLevelInfo.CurrentPlayerStatus.HPCurrentPercent < 1.0f)
                {
                    this.transform.animation.Play("attack");
                }
                else
                {
                    this.transform.animation.Play("fly");
                }
            }
        }
        if (GameSystem.Instance.CurrentGameState == GameState.Lobby)
        {
            if (_isShowZhiLiaoEffect)
            {
                // Attack plays only while the time is inside the window from
                // _nextPlayZhiLiaoEffect to that time plus the clip length. Outside it, "fly"
                // plays.
                if (Time.time > _nextPlayZhiLiaoEffect && Time.time <= _nextPlayZhiLiaoEffect + _attackAnimationLength && _isShowZhiLiaoEffect)
                {
                    // The next time changes only after the coroutine's wait, so the window stays
                    // open for the whole clip. This line runs each frame inside the window.
                    resetNextPlayZhiLiaoEffectTime();
                    this.transform.animation.Play("attack");

                }
                else
                {
                    this.transform.animation.Play("fly");
                }
            }
        }

        //将特效旋转方向设置为指向坦克
        if (_zhiliaoEffectControllerList != null)
        {
            for (int i = 0; i < _zhiliaoEffectControllerList.Count; i++)
            {
                EffectController effect = _zhiliaoEffectControllerList[i];
                effect.transform.rotation = Quaternion.LookRotation(this.transform.parent.parent.position - this.transform.position);
            }
        }
    }

    public void resetNextPlayZhiLiaoEffectTime()
    {
        StartCoroutine(restNextPlayTime());
    }

    private IEnumerator restNextPlayTime()
    {
        yield return new WaitForSeconds(_attackAnimationLength);
        // For example, with a 4-second clip, the next window opens 14 seconds after the coroutine
        // started.
        _nextPlayZhiLiaoEffect = Time.time + 10;
    }

    private void ainmaEvent()
    {
        playZhiLiaoTeXiao();
    }

    /// <summary>
    /// 播放治疗特效
    /// </summary>
    void playZhiLiaoTeXiao()
    {
        if (_zhiliaoEffectControllerList != null)
        {
            for (int i = 0; i < _zhiliaoEffectControllerList.Count; i++)
            {
                EffectController effect = _zhiliaoEffectControllerList[i];
                // Effects are created inactive, so each is activated before Play.
                effect.gameObject.SetActive(true);
                effect.Play();
            }
        }
    }
    /// <summary>
    /// 隐藏特效，播放结束
    /// </summary>
    /// <param name="effect"></param>
    void hiddenEffect(EffectController effect)
    {
        // Set as each effect's OnDestroy handler, so a finished effect is hidden and kept for
        // reuse instead of removed.
        effect.gameObject.SetActive(false);
    }

    /// <summary>
    /// 加载治疗特效
    /// </summary>
    public void loadJiGuangTeXiao()
    {
        string resID = this.GetTechTemplate().res_dongzuotexiao;

        GameSystem.Instance.ResourseManager.WWWResourceManager.LoadResource(resID,
        null,
        (isSuccess, effectObjiect) =>
        {
            if (isSuccess)
            {
                // The list exists only after a successful load. Until then, update and play skip
                // the effects because it is null.
                _zhiliaoEffectControllerList = new List<EffectController>();
                // Creates one effect instance for each child of BoneRoot/FirePositions, reset to
                // the child's origin with no rotation and unit scale.
                foreach (Transform firePostion in this.transform.Find("BoneRoot/FirePositions"))
                {
                    GameObject effect = UnityEngine.Object.Instantiate(effectObjiect) as GameObject;
                    effect.SetActive(false);
                    effect.transform.parent = firePostion;
                    effect.transform.localRotation = Quaternion.identity;
                    effect.transform.localScale = Vector3.one;
                    effect.transform.localPosition = Vector3.zero;
                    EffectController effectController = effect.GetComponent<EffectController>();
                    // With start-play and auto-destroy off, the effects play only through the
                    // attack animation event.
                    effectController.IsSetPlayOnStart = false;
                    effectController.IsAutoDestroy = false;
                    effectController.EffectTarget = this.PlayerTank;
                    effectController.OnDestroy = hiddenEffect;
                    _zhiliaoEffectControllerList.Add(effectController);
                }
            }
            else
            {
                Logger.LogError("加载维修机器人治疗特效失败：");
            }
        },
        true);
    }

    public override void PlayPreviewAnimation()
    {
        // Preview movement is handed to the lobby waypoint controller.
        GameSystem.Instance.UIController.LobbyController.CangKuController.TankShowController.WayPointController.BegionFixMove(this.gameObject);
    }
    private void OnDestroy()
    {
        // When the lobby controller is absent, the waypoint coroutines are left as they are.
        if (GameSystem.Instance.UIController.LobbyController)
        {
           GameSystem.Instance.UIController.LobbyController.CangKuController.TankShowController.WayPointController.StopAllCoroutines();
        }
    }

    #endregion

    #region Interface
    /// <summary>
    /// 是否播放特效 
    ///  false 会播放飞
    /// </summary>
    /// <param name="isShow"></param>
    public void SetFixTechLobbyPlayEffect(bool isShow)
    {
        _isShowZhiLiaoEffect = isShow;
    }
    #endregion
}
