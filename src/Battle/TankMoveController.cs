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

    /// <summary>
    /// 摇杆的八个方向（从向上起顺时针）在驾驶模式和操控模式下的动作
    /// </summary>
    private static readonly TankActionMode[] JiaShiActionModes =
    {
        TankActionMode.Mode1_Forward, TankActionMode.Mode1_ForwardAndRightRotate, TankActionMode.Mode1_RightRatate, TankActionMode.Mode1_BackAndRightRatate,
        TankActionMode.Mode1_Back, TankActionMode.Mode1_BackAndLeftRotate, TankActionMode.Mode1_LeftRotate, TankActionMode.Mode1_ForwardAndLeftRotate
    };
    private static readonly TankActionMode[] CaoKongActionModes =
    {
        TankActionMode.Mode2_Forward, TankActionMode.Mode2_ForwardAndRight, TankActionMode.Mode2_Right, TankActionMode.Mode2_BackAndRight,
        TankActionMode.Mode2_Back, TankActionMode.Mode2_BackAndLeft, TankActionMode.Mode2_Left, TankActionMode.Mode2_ForwardAndLeft
    };

    private TankControlMode _curTankControlMode;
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
        UIEventListener.Get(GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.transform.Find("BtnControlMode").gameObject).onClick += go =>
        {
            _curTankControlMode = _curTankControlMode == TankControlMode.JiaShiMode ? TankControlMode.CaoKongMode : TankControlMode.JiaShiMode;
        };
    }

    /// <summary>
    /// NGUI：按下和松开摇杆都从中心开始，松开时坦克停下
    /// </summary>
    private void OnPress(bool isPressed)
    {
        _stickOffset = Vector2.zero;
        updateTankAction();
    }

    /// <summary>
    /// NGUI：拖动摇杆
    /// </summary>
    private void OnDrag(Vector2 delta)
    {
        _stickOffset += delta;
        updateTankAction();
    }

    /// <summary>
    /// 摇杆偏向的八个方向之一决定动作。驾驶模式下前后按坦克的移动速度前进后退，左右按车身旋转速度
    /// 转车身；操控模式下坦克朝摇杆的方向（以炮塔的朝向为前）前进。动作变了才改变坦克的行动并同步
    /// </summary>
    private void updateTankAction()
    {
        CurrentPlayerBattleController player = GameSystem.Instance.CurGameLevelInfo.BattleController.CurrentPlayerBattleController;
        TankStatusInfo tankStatusInfo = player.FighterStatus.CurrentTankStatusInfo;
        int direction = Mathf.RoundToInt(Mathf.Atan2(_stickOffset.x, _stickOffset.y) * Mathf.Rad2Deg / 45f) & 7;
        bool isCaoKongMode = _curTankControlMode == TankControlMode.CaoKongMode;
        TankActionMode tankActionMode = TankActionMode.Mode1_Stop;
        if (_isAllawMove && _stickOffset != Vector2.zero)
        {
            tankActionMode = isCaoKongMode ? CaoKongActionModes[direction] : JiaShiActionModes[direction];
        }
        if (tankActionMode == tankStatusInfo.TankActionMode)
        {
            return;
        }

        float directionRadian = direction * 45f * Mathf.Deg2Rad;
        player.FighterStatus.StopMove();
        if (tankActionMode != TankActionMode.Mode1_Stop && isCaoKongMode)
        {
            Quaternion turretRotation = player.TankTurretContainer.rotation;
            player.PlayerContainer.rotation = Quaternion.Euler(0, tankStatusInfo.TurretYRotateSpeedTo + direction * 45f, 0);
            player.TankTurretContainer.rotation = turretRotation;
            tankStatusInfo.MoveSpeedTo = player.FighterStatus.UserPropsInfo.MovementSpeedMax;
        }
        else if (tankActionMode != TankActionMode.Mode1_Stop)
        {
            tankStatusInfo.MoveSpeedTo = Mathf.RoundToInt(Mathf.Cos(directionRadian)) * player.FighterStatus.UserPropsInfo.MovementSpeedMax;
            tankStatusInfo.BottomRotateSpeed = Mathf.RoundToInt(Mathf.Sin(directionRadian)) * TankBottomRotateSpeed;
        }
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
        GameSystem.Instance.NetworkProxy.SyncTankAction(tankStatusInfo.TankActionMode, tankStatusInfo.MoveSpeedTo, tankStatusInfo.BottomRotateSpeed,
            player.PlayerContainer.position, player.PlayerContainer.forward * 1000, tankStatusInfo.TurretYRotateSpeedTo, player.TankTurretContainer.forward * 1000);
    }

    #endregion
}
