/*
 * Stop step that finishes inside Begin: it moves the tank to TankTargetPos, points the hull and
 * turret containers at their two target positions, clears the shown move targets and completes, so
 * the manager removes it on its next pass without running it.
 */
using UnityEngine;
using System.Collections.Generic;

public class RobotStopMove : RobotAIItem
{
    public Vector3 TankTargetPos;
    public Vector3 TankTargetBottomForwardPos;
    public Vector3 TankTargetTurretForwardPos;

    public RobotStopMove()
    {
    }

    public override void Begin()
    {
        base.Begin();

        RobotAIManager.RobotPlayerBattleController.MovePostion(TankTargetPos, Vector3.zero);
        RobotAIManager.RobotPlayerBattleController.PlayerContainer.transform.LookAt(TankTargetBottomForwardPos);
        RobotAIManager.RobotPlayerBattleController.TankTurretContainer.transform.LookAt(TankTargetTurretForwardPos);

        RobotAIManager.RobotPlayerBattleController.ShowMoveTargetList(new List<Vector3>());

        Complate();
    }

    public void FixedUpdateStopMove()
    {
    }

    public override void FixedUpdate()
    {
        FixedUpdateStopMove();

        base.FixedUpdate();
    }
}
