using UnityEngine;

/// <summary>
/// 第三步：攻击距离。 The robot is shown and patrols its path, stopping to aim and fire at the
/// player; the step ends once the player has come within attack distance of it.
/// </summary>
public class AttackDistanceGuide : NewbieGuideBase
{
    #region field attribute

    /// <summary>
    /// How near the player must come to the robot.
    /// </summary>
    private const float AttackDistance = 50f;

    protected override int StepIndex
    {
        get { return 3; }
    }

    #endregion

    #region method

    public override void Begining()
    {
        base.Begining();
        BattleController.SetPrograssDes("Newbie_ProgressBar3".Translate());
        BattleController.ShowOrHideOtherTank(RobotUID);
        BattleController.StartCoroutine(BattleController.RoboatMoveOrAimUser(RobotUID));
        EndWhen(isInAttackDistance);
    }

    private bool isInAttackDistance()
    {
        UserBattleBaseInfo robot = GameSystem.Instance.CurGameLevelInfo.BattleController.GetPlayer(RobotUID);
        return CurrentPlayer && robot
               && Vector3.Distance(CurrentPlayer.PlayerContainer.position, robot.PlayerContainer.position) <= AttackDistance;
    }

    #endregion
}
