/*
 * Handles display for a tank other than the local player. HP goes to a 3D blood bar whose
 * visibility follows the player's visible state and the game-view check. Fire events replay the
 * matching skill, and death hides the player. Damage or heal numbers pass through
 * BloodManagerItemQueue one at a time: ShowHPMessage enqueues an item, and beginShowMessage starts
 * a coroutine on GameBaseController for the head item when no item is marked as showing. Each
 * coroutine spawns a pooled popup, waits 0.13 seconds, dequeues and calls beginShowMessage again.
 * Reviving clears the queue.
 */
using UnityEngine;
using Cmd;
using System.Collections.Generic;
using Core.Config;
using System.Linq;
using Core.Config.Node;

public class OtherPlayerBattleController : UserBattleBaseInfo
{
    /// <summary>
    /// UpdateHPInfo and UpdateBloodVisibleState dereference this, so it must be set through the
    /// property before they run.
    /// </summary>
    BloodState3D _bloodState3D;
    public BloodState3D BloodState3D
    {
        get
        {
            return _bloodState3D;
        }
        set
        {
            _bloodState3D = value;
        }
    }
    /// <summary>
    /// Pending damage or heal popups in arrival order. The head item is the one being shown or
    /// about to be shown.
    /// </summary>
    public Queue<BloodManagerItem> BloodManagerItemQueue = new Queue<BloodManagerItem>();
    #region IBattleControllerBase实现
    public override void UpdateHPInfo()
    {
        if (FighterStatus.IsLive)
        {
            BloodState3D.UpdateHP(FighterStatus.UserPropsInfo.CurrentHP);
        }
        else
        {
            BloodState3D.UpdateHP(0);
        }

        base.UpdateHPInfo();
    }
    /// <summary>
    /// Does nothing before the full build. Outside the game view the bar is forced hidden,
    /// Translucent still shows it, and None leaves it unchanged.
    /// </summary>
    public override void UpdateBloodVisibleState()
    {
        if (IsPlayerBuildAllComplated)
        {
            PlayerVisibleState visible = PlayerVisibleState;
            if (!IsInGameView)
            {
                visible = PlayerVisibleState.Hidden;
            }

            switch (visible)
            {
                case PlayerVisibleState.None:
                    break;
                case PlayerVisibleState.Visible:
                    BloodState3D.SetBloodBarVissible(true);
                    break;
                case PlayerVisibleState.Hidden:
                    BloodState3D.SetBloodBarVissible(false);
                    break;
                case PlayerVisibleState.Translucent:
                    BloodState3D.SetBloodBarVissible(true);
                    break;
                default:
                    break;
            }
        }
        base.UpdateBloodVisibleState();
    }
    /// <summary>
    /// Unlike the local player, this class replays the skill's fire locally from the received
    /// parameters.
    /// </summary>
    public override void OnUserFire(FireParamInfo fireParamInfo, int _remainSkillFreeNum, int _remainSkillPayNum)
    {
        ISkill skill = UserSkillList.Find(p => p.SkillID == fireParamInfo.FireSkill);
        if (skill != null)
        {
            skill.Fire(fireParamInfo);
        }
        base.OnUserFire(fireParamInfo, _remainSkillFreeNum, _remainSkillPayNum);
    }
    public override void OnDead()
    {
        base.OnDead();

        SetVisibleState(PlayerVisibleState.Hidden) ;

    }

    public override void OnRelive(UserFighterInfo userFighterInfo)
    {
        base.OnRelive(userFighterInfo);
        BloodManagerItemQueue.Clear();

    }

    #endregion

    /// <summary>
    /// Spectated players get no popup. Otherwise the item records the player's position at this
    /// moment, so the popup starts where the hit happened.
    /// </summary>
    public override void ShowHPMessage(int result, BloodMessageType bloodMessageType)
    {
        base.ShowHPMessage(result, bloodMessageType);
        if (!GameSystem.Instance.CurGameLevelInfo.SpectatorManager.IsSpectateUser(this))
        {
            BloodManagerItem item = new BloodManagerItem();
            item.BloodValue = result;
            item.bloodMessageType = bloodMessageType;
            item.IsShow = false;
            item.BloodPos = PlayerContainer.position;

            BloodManagerItemQueue.Enqueue(item);
            beginShowMessage();
        }
    }

    void beginShowMessage()
    {

        if (BloodManagerItemQueue.Count > 0)
        {
            // An item marked as showing means its coroutine is still running, so no second chain
            // starts for the queue.
            BloodManagerItem item = BloodManagerItemQueue.FirstOrDefault(p => p.IsShow == true);
            if (item == null)
            {
                GameSystem.Instance.GameBaseController.StartCoroutine(beginShowBloodMessage(BloodManagerItemQueue.Peek()));
            }
            
        }
    }

    /// <summary>
    /// Maps the message type to a popup prefab; Normal uses the BackAmor prefab. Types not mapped
    /// spawn nothing but still wait and move the queue on.
    /// </summary>
    System.Collections.IEnumerator beginShowBloodMessage(BloodManagerItem item)
    {
        item.IsShow = true;

        string bloodPrefName = string.Empty;
        switch (item.bloodMessageType)
        {
            case BloodMessageType.FrontAmor:
                bloodPrefName = "BloodMessageFrontAmor";
                break;
            case BloodMessageType.SideAmor:
                bloodPrefName = "BloodMessageSideAmor";
                break;
            case BloodMessageType.BackAmor:
                bloodPrefName = "BloodMessageBackAmor";
                break;
            case BloodMessageType.Normal:
                bloodPrefName = "BloodMessageBackAmor";
                break;
            case BloodMessageType.Baoji:
                bloodPrefName = "BloodMessageBaoji";
                break;
            case BloodMessageType.Jiaxue:
                bloodPrefName = "BloodMessageAdd";
                break;
            default:
                break;
        }
        if (!string.IsNullOrEmpty(bloodPrefName))
        {
            GameSystem.Instance.ObjectPoolManager.TakeObjByResName(bloodPrefName, (obj) =>
                    {
                        if (obj != null)
                        {
                            var objbs2d = obj.AddComponent<BloodMessageScene2D>();
                            objbs2d.BloodMessageType = item.bloodMessageType;
                            objbs2d.BloodValue = item.BloodValue;
                            objbs2d.BloodStartPos = item.BloodPos;
                            // The start height is fixed at 7, whatever the tank's height.
                            objbs2d.BloodStartPos.y = 7;
                            objbs2d.Play();
                        }
                    });
        }
        // The 0.13 second gap paces the popups. Five queued hits take about 0.65 seconds to show.
        yield return new WaitForSeconds(.13f);

        // A revive may have cleared the queue during the wait, so only this item is dequeued.
        if (BloodManagerItemQueue.Count > 0 && BloodManagerItemQueue.Peek() == item)
        {
            BloodManagerItemQueue.Dequeue();
        }
        beginShowMessage();
    }



}

/// <summary>
/// One queued popup. IsShow becomes true when its coroutine starts.
/// </summary>
public class BloodManagerItem
{
    public int BloodValue;
    public BloodMessageType bloodMessageType;
    public bool IsShow;
    public Vector3 BloodPos;
}
