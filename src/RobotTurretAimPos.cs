/*
 * Turns the turret toward AimTarget through the controller each fixed step and completes once the
 * controller's remaining angle counts as aimed.
 */
using UnityEngine;

public class RobotTurretAimPos : RobotAIItem
{
	public Vector3 AimTarget;

	public RobotTurretAimPos()
	{
	}


	public override void FixedUpdate()
	{
		FixedUpdateAim();
		
		base.FixedUpdate();
	}

	public bool IsAimmed()
	{
		float angle = RobotAIManager.RobotPlayerBattleController.GetTurretAimRemainAngle(AimTarget);

		return RobotAIManager.RobotPlayerBattleController.IsTurretAimedTo(angle);
	}

	public void FixedUpdateAim()
	{
		if (IsAimmed())
		{
			Complate();
		}
		else
		{

			RobotAIManager.RobotPlayerBattleController.FixedUpdateUserTurretAim(AimTarget);
		}
	}

}
