using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A robot's tank in battle. Its RobotAIManager drives it, ticked from here every frame: along a
/// path of points, to a stop, and aiming the turret; these are the tank's moves it uses.
/// </summary>
public class RobotPlayerBattleController : OtherPlayerBattleController
{
    #region field attribute

    /// <summary>
    /// How near a point the tank counts as there.
    /// </summary>
    private const float MovedToDistance = 0.1f;

    /// <summary>
    /// How near, in degrees, the turret or the hull counts as pointing at a point.
    /// </summary>
    private const float AimedAngle = 1f;

    private RobotAIManager _robotAIManager;
    private bool _isDraging;
    private readonly List<GameObject> _moveTargetList = new List<GameObject>();

    public RobotAIManager RobotAIManager
    {
        get
        {
            if (_robotAIManager == null)
            {
                _robotAIManager = new RobotAIManager();
                _robotAIManager.RobotPlayerBattleController = this;
            }
            return _robotAIManager;
        }
    }

    /// <summary>
    /// True while a stop has turned the rest of the path into a drag to the stop point.
    /// </summary>
    public bool IsDraging
    {
        get { return _isDraging; }
        set { _isDraging = value; }
    }

    #endregion

    #region unity

    /// <summary>
    /// The robot moves only as its AI drives it, not by the synced speed as other players do.
    /// </summary>
    public override void FixedUpdate()
    {
        RobotAIManager.FixedUpdate();
    }

    protected override void Update()
    {
        RobotAIManager.Update();
        base.Update();
    }

    #endregion

    #region 移动

    /// <summary>
    /// Marks the points of the path the robot drives; an empty list clears the marks.
    /// </summary>
    public void ShowMoveTargetList(List<Vector3> targetList)
    {
        foreach (GameObject moveTarget in _moveTargetList)
        {
            Destroy(moveTarget);
        }
        _moveTargetList.Clear();
        foreach (Vector3 targetPos in targetList)
        {
            GameObject moveTarget = new GameObject("MoveTarget");
            moveTarget.transform.parent = transform.parent;
            moveTarget.transform.position = targetPos;
            _moveTargetList.Add(moveTarget);
        }
    }

    public bool CheckIsMovedTo(Vector3 targetPos)
    {
        Vector3 offset = targetPos - UserRigidbody.position;
        offset.y = 0;
        return offset.magnitude <= MovedToDistance;
    }

    /// <summary>
    /// One physics step of driving straight at the point, at the robot's current move speed.
    /// </summary>
    public void FixedUpdateUserMoving(Vector3 targetPos)
    {
        targetPos.y = UserRigidbody.position.y;
        UserRigidbody.position = Vector3.MoveTowards(UserRigidbody.position, targetPos,
            RobotAIManager.GetTankCurrentMoveSpeed() * Time.fixedDeltaTime);
    }

    /// <summary>
    /// Puts the tank at the position, moving at the given velocity.
    /// </summary>
    public void MovePostion(Vector3 pos, Vector3 velocity)
    {
        UserRigidbody.position = pos;
        UserRigidbody.velocity = velocity;
    }

    #endregion

    #region 瞄准

    /// <summary>
    /// The level angle, in degrees, the turret still has to turn to point at the point.
    /// </summary>
    public float GetTurretAimRemainAngle(Vector3 targetPos)
    {
        return getRemainAngle(TankTurretContainer, targetPos);
    }

    public bool IsTurretAimedTo(float remainAngle)
    {
        return remainAngle <= AimedAngle;
    }

    /// <summary>
    /// The level angle, in degrees, the hull still has to turn to point at the point.
    /// </summary>
    public float GetBottomAimRemainAngle(Vector3 targetPos)
    {
        return getRemainAngle(PlayerContainer, targetPos);
    }

    public bool IsTankBottomAimedTo(float remainAngle)
    {
        return remainAngle <= AimedAngle;
    }

    private float getRemainAngle(Transform part, Vector3 targetPos)
    {
        Vector3 toTarget = targetPos - part.position;
        toTarget.y = 0;
        Vector3 forward = part.forward;
        forward.y = 0;
        return Vector3.Angle(forward, toTarget);
    }

    /// <summary>
    /// Turns the hull to the turret's heading; the turret keeps pointing where it did.
    /// </summary>
    public void SyncTankBottomEulerToTurret()
    {
        Quaternion turretRotation = TankTurretContainer.rotation;
        PlayerContainer.rotation = Quaternion.Euler(0, turretRotation.eulerAngles.y, 0);
        TankTurretContainer.rotation = turretRotation;
    }

    /// <summary>
    /// One physics step of turning the turret toward the point, at the turret's rotate speed.
    /// </summary>
    public void FixedUpdateUserTurretAim(Vector3 targetPos)
    {
        Vector3 toTarget = targetPos - TankTurretContainer.position;
        toTarget.y = 0;
        TankTurretContainer.rotation = Quaternion.RotateTowards(TankTurretContainer.rotation,
            Quaternion.LookRotation(toTarget), TankMoveController.TurretRotateSpeed * Time.fixedDeltaTime);
    }

    #endregion

    #region IBattleControllerBase实现

    /// <summary>
    /// A dead robot drops all its AI work.
    /// </summary>
    public override void OnDead()
    {
        RobotAIManager.OnDead();
        base.OnDead();
    }

    #endregion
}
