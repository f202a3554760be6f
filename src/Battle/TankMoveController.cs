/*
 * Turns NGUI press and drag events on the joystick into a tank action for the current player. The
 * action is written into that player's TankStatusInfo and sent to the server. OnPress resets the
 * stick offset and OnDrag adds to it; both then call updateTankAction, which picks an action from
 * the offset's angle according to the control mode and does nothing when the action has not
 * changed. InitUI has to run first, because it selects driving mode, enables movement and hooks up
 * the mode button. UserBattleBaseInfo.FixedUpdate reads the speeds stored here and does the actual
 * movement each physics step.
 */
using UnityEngine;

/// <summary>
/// 移动摇杆：按下拖动摇杆驾驶当前玩家的坦克，松开停下；坦克的操作模式和是否允许移动
/// </summary>
public class TankMoveController : MonoBehaviour
{
    #region field attribute

    /// <summary>
    /// 炮塔旋转速度（度每秒）
    /// </summary>
    public static float TurretRotateSpeed = 90f;

    /// <summary>
    /// 车身旋转速度（度每秒）
    /// </summary>
    public static float TankBottomRotateSpeed = 60f;

    private TankControlMode _curTankControlMode;
    /// <summary>
    /// Stays false until InitUI runs, so any stick input before that produces only Mode1_Stop.
    /// </summary>
    private bool _isAllawMove;
    /// <summary>
    /// 摇杆从按下的位置拖开的偏移（像素）
    /// </summary>
    private Vector2 _stickOffset;

    /// <summary>
    /// 当前操作模式：驾驶模式或操控模式
    /// </summary>
    public TankControlMode CurTankControlMode
    {
        get { return _curTankControlMode; }
    }

    /// <summary>
    /// 是否允许移动（新手引导中会关闭）
    /// </summary>
    public bool IsAllawMove
    {
        get { return _isAllawMove; }
        set { _isAllawMove = value; }
    }

    #endregion

    #region method

    /// <summary>
    /// 进入战斗时使用驾驶模式，允许移动；操作模式按钮在两种模式之间切换
    /// </summary>
    public void InitUI()
    {
        _curTankControlMode = TankControlMode.JiaShiMode;
        _isAllawMove = true;
        // The button is looked up by its exact child name under the battle HUD, so renaming it
        // breaks the lookup.
        UIEventListener.Get(GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.transform.Find("BtnControlMode").gameObject).onClick += go =>
        {
            // Only the field flips. The tank keeps its current action until the next press or drag
            // recomputes it under the new mode.
            _curTankControlMode = _curTankControlMode == TankControlMode.JiaShiMode ? TankControlMode.CaoKongMode : TankControlMode.JiaShiMode;
        };
    }

    /// <summary>
    /// NGUI：按下和松开摇杆都从中心开始，松开时坦克停下
    /// </summary>
    private void OnPress(bool isPressed)
    {
        // A zero offset makes updateTankAction choose Mode1_Stop. Releasing the stick therefore
        // stops the tank, and a new press starts from the centre instead of the last drag.
        _stickOffset = Vector2.zero;
        updateTankAction();
    }

    /// <summary>
    /// NGUI：拖动摇杆
    /// </summary>
    private void OnDrag(Vector2 delta)
    {
        // Deltas add up to the total displacement since the press. For example, drags of (3,4) and
        // (2,1) give an offset of (5,5).
        _stickOffset += delta;
        updateTankAction();
    }

    /// <summary>
    /// 摇杆偏向的角度（GetAngleWithRight）决定动作（GetTankActionMode1/GetTankActionMode2）。驾驶模式下
    /// 前后按坦克的移动速度前进后退，左右按车身旋转速度转车身；操控模式下坦克朝动作的方向（以炮塔的朝向
    /// 为前）前进。动作变了才改变坦克的行动并同步
    /// </summary>
    private void updateTankAction()
    {
        CurrentPlayerBattleController player = GameSystem.Instance.CurGameLevelInfo.BattleController.CurrentPlayerBattleController;
        TankStatusInfo tankStatusInfo = player.FighterStatus.CurrentTankStatusInfo;
        bool isCaoKongMode = _curTankControlMode == TankControlMode.CaoKongMode;
        // Mode1_Stop is the result whenever movement is disabled or the stick is at the centre.
        TankActionMode tankActionMode = TankActionMode.Mode1_Stop;
        if (_isAllawMove && _stickOffset != Vector2.zero)
        {
            float angle = _stickOffset.GetAngleWithRight();
            tankActionMode = isCaoKongMode ? angle.GetTankActionMode2() : angle.GetTankActionMode1();
        }
        // Returning here means nothing is sent while the stick moves within the same action, so
        // the server gets one message per change of action.
        if (tankActionMode == tankStatusInfo.TankActionMode)
        {
            return;
        }

        // 动作名里的前后、左右
        string action = tankActionMode.ToString();
        // Both directions come from the enum name. A name containing Forward and Left gives
        // forward = 1 and side = -1; Mode1_Stop contains neither and gives 0 and 0.
        int forward = action.Contains("Forward") ? 1 : action.Contains("Back") ? -1 : 0;
        int side = action.Contains("Right") ? 1 : action.Contains("Left") ? -1 : 0;
        player.FighterStatus.StopMove();
        if (tankActionMode != TankActionMode.Mode1_Stop && isCaoKongMode)
        {
            // The turret is a child of the root, so its world rotation is saved before the body
            // turns and restored afterwards. Without this, the turret would swing with the body.
            Quaternion turretRotation = player.TankTurretContainer.rotation;
            // The body faces the turret's target yaw plus atan2(side, forward). Forward+Right
            // gives +45°, plain Back gives 180°, so the tank drives away from where the turret
            // points.
            player.PlayerContainer.rotation = Quaternion.Euler(0, tankStatusInfo.TurretYRotateSpeedTo + Mathf.Atan2(side, forward) * Mathf.Rad2Deg, 0);
            player.TankTurretContainer.rotation = turretRotation;
            // In this mode the speed is always the positive maximum, because the direction is
            // carried by the body rotation set above.
            tankStatusInfo.MoveSpeedTo = player.FighterStatus.UserPropsInfo.MovementSpeedMax;
        }
        else
        {
            // Back gives a negative speed, which FixedUpdate applies as reversing along the body's
            // forward. Stop gives 0 speed and 0 rotation.
            tankStatusInfo.MoveSpeedTo = forward * player.FighterStatus.UserPropsInfo.MovementSpeedMax;
            // Side 1 turns the body at +60° per second (clockwise seen from above) and side -1
            // turns it at -60°.
            tankStatusInfo.BottomRotateSpeed = side * TankBottomRotateSpeed;
        }
        // This must be stored before syncing, because SyncTankAction reads the action from the
        // status info.
        tankStatusInfo.TankActionMode = tankActionMode;
        SyncTankAction();
    }

    /// <summary>
    /// 把当前玩家坦克的动作同步给服务器（609）：位置、车身和炮塔的朝向，移动速度、车身旋转速度和
    /// 炮塔要转到的角度，与 ScSyncTankAction 给其他玩家播放的相同
    /// </summary>
    public void SyncTankAction()
    {
        CurrentPlayerBattleController player = GameSystem.Instance.CurGameLevelInfo.BattleController.CurrentPlayerBattleController;
        TankStatusInfo tankStatusInfo = player.FighterStatus.CurrentTankStatusInfo;
        // Everything is read from the status info and the transforms at call time, so callers must
        // update those before calling. The forward vectors are sent scaled by 1000.
        GameSystem.Instance.NetworkProxy.SyncTankAction(tankStatusInfo.TankActionMode, tankStatusInfo.MoveSpeedTo, tankStatusInfo.BottomRotateSpeed,
            player.PlayerContainer.position, player.PlayerContainer.forward * 1000, tankStatusInfo.TurretYRotateSpeedTo, player.TankTurretContainer.forward * 1000);
    }

    #endregion
}
