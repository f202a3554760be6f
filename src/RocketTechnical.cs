/*
 * Controls a rocket launcher attached to a tank. In the Normal state, UpdateTech turns the
 * launcher's parent toward the turret and keeps it at a fixed offset. BeginTechFire switches to
 * WaitFire and, after a delay in milliseconds, fires the tech skill at the aimed player if the
 * state is still WaitFire. The death of the owner or of the target returns the state to Normal,
 * which cancels the pending shot. After a shot, OnAfterFire hides the launcher for half the common
 * skill's cooldown. The shot counter lets CheckRocketTechEnableFire allow firing only while it is
 * zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Net.Model;
using UnityEngine;

public class RocketTechnical : TechnologyBaseInfo
{

    #region *** Field ***
    
    enum RocketTechState
    {
        None,
        Normal,    //正常
        WaitFire   //预备开火
    }
    RocketTechState _curRocketTechState = RocketTechState.Normal;

    List<Transform> _transformFirePositionList;

    long _aimedToUserID = 0;

    /// <summary>
    /// 射击的火箭跟踪导弹数量
    /// </summary>
    int _shootRocketNum = 0;

    /// <summary>
    /// A +135 degree turn about Y, applied on top of the turret's rotation to place the launcher.
    /// </summary>
    Quaternion rocketEuler = Quaternion.Euler(new Vector3(0, 135, 0));//固定欧拉角
    #endregion

    #region *** Interface ***
    public List<Transform> TransformFirePositionList
    {
        get
        {
            // Built once on first access from the children whose names start with "FirePosition",
            // compared by name as strings.
            if (_transformFirePositionList == null)
            {
                _transformFirePositionList = new List<Transform>();
                Transform tmp = this.transform.Find("BoneRoot/FirePositions");
                foreach (Transform item in tmp)
                {
                    if (item.name.StartsWith("FirePosition"))
                    {
                        _transformFirePositionList.Add(item);
                    }
                }
                _transformFirePositionList = _transformFirePositionList.SortByCustom(
                                                                                    (x, y) => { return x.name.CompareTo(y.name); }
                                                                                    ).ToList();
            }
            return _transformFirePositionList;
        }
    }

    public int ShootRocketNum
    {
        set { _shootRocketNum = value; }
    }
    public void UpdateShootRocketNum()
    { 
        ++_shootRocketNum;
    }
    public void ClearShootRocketNum()
    {
        _shootRocketNum = 0;
    }
 
    /// <summary>
    /// 检查火箭科技是否能开火, 因为它是由客户端驱动的, 目前的设计 每次开局后只能释放一次
    /// </summary>
    /// <param name="checkComplete"></param>
    public void CheckRocketTechEnableFire(Action<bool> checkComplete)
    {
        // True only while the counter is 0. UpdateShootRocketNum raises it, and
        // ClearShootRocketNum or the setter lowers it.
        checkComplete(_shootRocketNum < 1 ? true : false);
    }

    public override void OnOtherUserDead(long userID)
    {
        // Only a pending shot aimed at the user who died is cancelled. Shots at other targets
        // still go ahead.
        if (_aimedToUserID == userID && _curRocketTechState == RocketTechState.WaitFire)
        {
            _curRocketTechState = RocketTechState.Normal;
        }
        base.OnOtherUserDead(userID);

    }
    public override void OnDead()
    {
        _curRocketTechState = RocketTechState.Normal;
        base.OnDead();
    }
    public override void OnRelive()
    {
        base.OnRelive();
        // On relive the launcher snaps straight to the turret's rotation instead of turning toward
        // it gradually.
        this.transform.parent.rotation = this.UserBattleBaseInfo.TankTurretContainer.rotation;
    }
    /// <summary>
    /// 开始执行开火动作
    /// </summary>
    public void BeginTechFire(int fireDelay, long aimedToUserID)
    {
        // A dead owner returns before the state or the target change.
        if (this.UserBattleBaseInfo.FighterStatus.IsLive == false) //死亡后就不用开火了
            return;

        _aimedToUserID = aimedToUserID;
        this._curRocketTechState = RocketTechState.WaitFire;
        // The coroutine runs on GameBaseController, so its progress does not depend on this object
        // staying active.
        GameSystem.Instance.GameBaseController.StartCoroutine(beginTechFire(fireDelay, () =>
        {
            this._curRocketTechState = RocketTechState.Normal;
            t_skin_templete techSkinTemp = this.GetTechTemplate();
            // Picks the tech skill whose SkillID matches the template's skin_skill.
            ISkill skill = this.UserBattleBaseInfo.UserSkillList.Find(p => p.IsTechSkill && techSkinTemp.skin_skill == p.SkillID);
            // Only the current player's client fires; on other clients the wait only returns the
            // state to Normal.
            if (this.UserBattleBaseInfo.FighterStatus.IsCurrentPlayer)
            {
                (skill as ITechSkill).Fire(aimedToUserID);
            }

        }));
    }

    private System.Collections.IEnumerator beginTechFire(float waitMilles, Action onComplate)
    {
        // fireDelay is in milliseconds; for example, 1500 waits 1.5 seconds.
        yield return new WaitForSeconds(waitMilles / 1000.0f);
        // OnDead and OnOtherUserDead set the state back to Normal, which drops the shot here.
        if (this._curRocketTechState == RocketTechState.WaitFire) //同时处理了死亡问题
        {
            onComplate.Execute();
        }
    }

    public override void UpdateTech()
    {
        if (this.UserBattleBaseInfo)
        {
            if (_curRocketTechState == RocketTechState.Normal)
            {
                // Same 80% turn rate and 5.5-unit, 5.3-high placement as the repair drone, on the
                // other side of the turret.
                Quaternion rotatrEule = Quaternion.RotateTowards(this.transform.parent.rotation, this.UserBattleBaseInfo.TankTurretContainer.rotation, TankMoveController.TurretRotateSpeed * 0.8f * Time.deltaTime);
                this.transform.parent.rotation = rotatrEule;

                Vector3 fixedPos = this.UserBattleBaseInfo.TankTurretContainer.position;
                fixedPos += this.UserBattleBaseInfo.TankTurretContainer.rotation * rocketEuler * Vector3.forward * 5.5f;
                fixedPos.y = 5.3f;
                this.transform.parent.position = fixedPos;
            }
            else if (_curRocketTechState == RocketTechState.WaitFire)
            {
                // While waiting to fire, the launcher keeps turning only if the aimed player can
                // still be found. Its position is no longer updated.
                UserBattleBaseInfo aimedToUserBaseInfo = GameSystem.Instance.CurGameLevelInfo.BattleController.GetPlayer(this._aimedToUserID);
                if (aimedToUserBaseInfo)
                {
                    Quaternion rotatrEule = Quaternion.RotateTowards(this.transform.parent.rotation, this.UserBattleBaseInfo.TankTurretContainer.rotation, TankMoveController.TurretRotateSpeed * 0.8f * Time.deltaTime);
                    this.transform.parent.rotation = rotatrEule;
                }
            }
        }

        base.UpdateTech();
    }


    public void OnAfterFire()
    {
        this.gameObject.SetActive(false);

        var comSkill = this.UserBattleBaseInfo.UserSkillList.Find(p => p.IsCommonSkill);

        // For example, a cooldown of 8000 ms keeps the launcher hidden for 4 seconds.
        var time = comSkill.GetFinalSkillCDMillise();
        float waitSecconds = (time / 1000.0f) / 2.0f;
        // Started on GameBaseController because this object has just been deactivated and could
        // not run the coroutine that shows it again.
        GameSystem.Instance.GameBaseController.StartCoroutine(beginWaitShowRocket(waitSecconds));
    }

    private System.Collections.IEnumerator beginWaitShowRocket(float waitSecconds)
    {
        yield return new WaitForSeconds(waitSecconds);
        this.gameObject.SetActive(true);
    }

    public override void PlayPreviewAnimation()
    {
        // The waypoint movement starts one second after the preview begins.
        StartCoroutine(playPreviewAnimation());
        base.PlayPreviewAnimation();
    }

    private System.Collections.IEnumerator playPreviewAnimation()
    {
        yield return new WaitForSeconds(1.0f);
        GameSystem.Instance.UIController.LobbyController.CangKuController.TankShowController.WayPointController.BegionRocketMove(this.gameObject);
    }
    #endregion
}
