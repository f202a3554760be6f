using UnityEngine;

/// <summary>
/// 移动摇杆：坦克的操作模式和是否允许移动
/// </summary>
public class TankMoveController : MonoBehaviour
{
    #region field attribute

    /// <summary>
    /// 炮塔旋转速度（度每秒）
    /// </summary>
    public static float TurretRotateSpeed = 90f;

    private TankControlMode _curTankControlMode;
    private bool _isAllawMove;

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
    /// 进入战斗时使用驾驶模式，允许移动
    /// </summary>
    public void InitUI()
    {
        _curTankControlMode = TankControlMode.JiaShiMode;
        _isAllawMove = true;
    }

    #endregion
}
