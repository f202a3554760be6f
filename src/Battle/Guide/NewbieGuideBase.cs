using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// What the guide battle steps share: the guide battle controller whose helpers they use, the
/// robot of the guide battle, and ending the step to start the next one in the queue.
/// </summary>
public abstract class NewbieGuideBase : INewbieGuide
{
    #region field attribute

    /// <summary>
    /// The number of steps NewbieGuideBattleController queues.
    /// </summary>
    protected const int StepCount = 7;

    private NewbieGuideBattleController _battleController;

    public NewbieGuideBattleController BattleController
    {
        get { return _battleController; }
        set { _battleController = value; }
    }

    /// <summary>
    /// The number of this step, 1 for the first.
    /// </summary>
    protected abstract int StepIndex { get; }

    /// <summary>
    /// The robot of the guide battle: the robot in the battle's roster.
    /// </summary>
    protected long RobotUID
    {
        get { return GameSystem.Instance.NewbieGuideManager.UserTeamList.Find(p => p.PlayerType == PlayerType.Monster).UserID; }
    }

    /// <summary>
    /// The player's tank; null until the player has joined the battle.
    /// </summary>
    protected CurrentPlayerBattleController CurrentPlayer
    {
        get { return GameSystem.Instance.CurGameLevelInfo.BattleController.CurrentPlayerBattleController; }
    }

    #endregion

    #region method

    #region INewbieGuide 成员

    public virtual void Begining()
    {
        GameSystem.Instance.NewbieGuideManager.LogController.CurStep = StepIndex;
    }

    /// <summary>
    /// The step is still at the head of the queue (it was only peeked), so it is dequeued here and
    /// the next step, if any, is begun.
    /// </summary>
    public virtual void End()
    {
        var stepList = BattleController.NewbieGuideStepList;
        if (stepList.Count > 0 && stepList.Peek() == this)
        {
            stepList.Dequeue();
        }
        BattleController.SetProgressValue((float)StepIndex / StepCount);
        if (stepList.Count > 0)
        {
            BattleController.CurrentGuideStep = stepList.Peek();
            BattleController.CurrentGuideStep.Begining();
        }
    }

    #endregion

    /// <summary>
    /// Ends the step on the first frame the player has done what it asks.
    /// </summary>
    protected void EndWhen(Func<bool> isDone)
    {
        BattleController.StartCoroutine(endWhen(isDone));
    }

    private IEnumerator endWhen(Func<bool> isDone)
    {
        while (!isDone())
        {
            yield return null;
        }
        End();
    }

    #endregion
}
