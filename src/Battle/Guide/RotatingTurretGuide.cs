using UnityEngine;

/// <summary>
/// 第一步：转动炮塔。 The hand points at the sight, whose drag turns the turret; the step ends
/// once the player has turned the turret.
/// </summary>
public class RotatingTurretGuide : NewbieGuideBase
{
    #region field attribute

    /// <summary>
    /// How far, in degrees, the player must turn the turret.
    /// </summary>
    private const float TurnAngle = 30f;

    private bool _hasStartRotation;
    private Quaternion _startRotation;

    protected override int StepIndex
    {
        get { return 1; }
    }

    #endregion

    #region method

    public override void Begining()
    {
        base.Begining();
        BattleController.SetPrograssDes("Newbie_ProgressBar1".Translate());
        // The guide HUD turned the sight's touch off (GameBattleHubController.newbieGuide); this
        // step turns it back on, so that the player can drag it.
        Transform sight = GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.TankAimController.transform;
        sight.gameObject.collider2D.enabled = true;
        BattleController.Hand.gameObject.SetActive(true);
        BattleController.Hand.position = sight.position;
        EndWhen(isTurretTurned);
    }

    /// <summary>
    /// The turret is measured from where it stood when the player's tank was first seen.
    /// </summary>
    private bool isTurretTurned()
    {
        if (!CurrentPlayer)
        {
            return false;
        }
        if (!_hasStartRotation)
        {
            _hasStartRotation = true;
            _startRotation = CurrentPlayer.TankTurretContainer.rotation;
        }
        return Quaternion.Angle(_startRotation, CurrentPlayer.TankTurretContainer.rotation) >= TurnAngle;
    }

    public override void End()
    {
        BattleController.Hand.gameObject.SetActive(false);
        base.End();
    }

    #endregion
}
