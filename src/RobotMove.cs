/*
 * One leg of a path: the turret first turns toward MoveTarget, then the hull, and only then does
 * the tank drive there, completing when the controller reports arrival. The two aim helpers are
 * used only for their checks and steering and are not run as steps.
 */
using UnityEngine;

public class RobotMove : RobotAIItem
{
	public Vector3 MoveTarget;

	private RobotTurretAimPos _robotTurretAimPos;
	private RobotTankBottomAimPos _robotBottomAimPos;
	
	private bool _isTurretAimming = true;
	public bool IsTurretAimming { get {return _isTurretAimming;} }

	private bool _isBottomAimming = true;
	public bool IsBottomAimming { get {return _isBottomAimming;} }


	public override void Begin(){
        // Helpers are built here, not in the constructor, because MoveTarget and RobotAIManager
        // are set after creation.
        _robotTurretAimPos = new RobotTurretAimPos();
		_robotTurretAimPos.AimTarget = MoveTarget;
		_robotTurretAimPos.RobotAIManager = RobotAIManager;

		_robotBottomAimPos = new RobotTankBottomAimPos();
		_robotBottomAimPos.AimTarget = MoveTarget;
		_robotBottomAimPos.RobotAIManager = RobotAIManager;

		base.Begin();
	}

	public override void FixedUpdate()
	{
		if (_isTurretAimming)
		{
			if (_robotTurretAimPos.IsAimmed())
			{
				_isTurretAimming = false;
			}
			else
			{
				_robotTurretAimPos.FixedUpdateAim();
			}
		}
		else if (_isBottomAimming)
		{
			if (_robotBottomAimPos.IsTankBottomAimedTo())
			{
				_isBottomAimming = false;
			}
			else
			{
				_robotBottomAimPos.FixedUpdateAim();
			}
		}

        // Bottom aiming can only end after turret aiming has, so driving starts once both are
        // done.
        if (!_isBottomAimming && !_isBottomAimming)
        {
            FixedUpdateMove();
        }

		base.FixedUpdate();
	}

	public bool IsMovedTo() {
		return RobotAIManager.RobotPlayerBattleController.CheckIsMovedTo(MoveTarget);
	}
	
	public void FixedUpdateMove() {
		if (IsMovedTo()) {
			Complate();
		} else {
			var pc = RobotAIManager.RobotPlayerBattleController;
			pc.FixedUpdateUserMoving(MoveTarget);
		}
	}



}
