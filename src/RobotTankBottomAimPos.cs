/*
 * Turns the tank hull toward AimTarget one fixed step at a time; the controller's remaining angle
 * to the target decides when it completes, while the steering call itself takes no target.
 */
using UnityEngine;

public class RobotTankBottomAimPos : RobotAIItem
{
	public Vector3 AimTarget;

	public RobotTankBottomAimPos()
	{
	}


	public override void FixedUpdate()
	{
		FixedUpdateAim();
		
		base.FixedUpdate();
	}

	public bool IsTankBottomAimedTo()
	{
		float angle = RobotAIManager.RobotPlayerBattleController.GetBottomAimRemainAngle(AimTarget);

		return RobotAIManager.RobotPlayerBattleController.IsTankBottomAimedTo(angle);
	}

	public void FixedUpdateAim()
	{
		if (IsTankBottomAimedTo())
		{
			Complate();
		}
		else
		{
			RobotAIManager.RobotPlayerBattleController.SyncTankBottomEulerToTurret();
		}
	}

}
