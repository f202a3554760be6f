using UnityEngine;

/// <summary>
/// 第二步：移动坦克。 The hand points at the move stick; the step ends once the player has driven
/// the tank away from where it stood.
/// </summary>
public class WalkingGuide : NewbieGuideBase
{
    #region field attribute

    /// <summary>
    /// How far the player must drive.
    /// </summary>
    private const float WalkDistance = 5f;

    private bool _hasStartPosition;
    private Vector3 _startPosition;

    protected override int StepIndex
    {
        get { return 2; }
    }

    #endregion

    #region method

    public override void Begining()
    {
        base.Begining();
        BattleController.SetPrograssDes("Newbie_ProgressBar2".Translate());
        BattleController.Hand.gameObject.SetActive(true);
        BattleController.Hand.position = BattleController.TfTankMove.position;
        EndWhen(isWalked);
    }

    private bool isWalked()
    {
        if (!CurrentPlayer)
        {
            return false;
        }
        if (!_hasStartPosition)
        {
            _hasStartPosition = true;
            _startPosition = CurrentPlayer.PlayerContainer.position;
        }
        return Vector3.Distance(_startPosition, CurrentPlayer.PlayerContainer.position) >= WalkDistance;
    }

    public override void End()
    {
        BattleController.Hand.gameObject.SetActive(false);
        base.End();
    }

    #endregion
}
