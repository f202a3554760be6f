using System.Collections;
using Net.Model;
using UnityEngine;

/// <summary>
/// 第七步：遥控模式。 The control-mode button is shown with its tip circle; once the player has
/// pressed it, the player aims at the left and then the right aim point. This last step then
/// shows the battle complete, and its continue button reports a first completion and goes back to
/// the lobby.
/// </summary>
public class ModeOperationGuide : NewbieGuideBase
{
    #region field attribute

    /// <summary>
    /// How near, in degrees, the turret must point at an aim point.
    /// </summary>
    private const float AimAngle = 5f;

    private NewbieGuideBattleMapController _mapController;

    protected override int StepIndex
    {
        get { return 7; }
    }

    private Transform controlModeButton
    {
        get { return GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.transform.Find("BtnControlMode"); }
    }

    #endregion

    #region method

    public override void Begining()
    {
        base.Begining();
        BattleController.SetPrograssDes("Newbie_ProgressBar8".Translate());
        GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.SetControlModeEnable(true);
        BattleController.ShowGuideTipCirle(GuideTipCirle.RemoteControl);

        _mapController = new GameObject("NewbieGuideBattleMap").AddComponent<NewbieGuideBattleMapController>();
        _mapController.Init(CurrentPlayer.PlayerContainer);
        GameSystem.Instance.NewbieGuideManager.NewbieGuideBattleMapController = _mapController;

        UIEventListener.Get(controlModeButton.gameObject).onClick += onControlMode;
    }

    private void onControlMode(GameObject go)
    {
        UIEventListener.Get(go).onClick -= onControlMode;
        BattleController.StartCoroutine(aimLeftThenRight());
    }

    private IEnumerator aimLeftThenRight()
    {
        BattleController.ShowModeOperation("left");
        while (!isAimedAtCurrentPoint())
        {
            yield return null;
        }
        BattleController.ShowModeOperation("right");
        while (!isAimedAtCurrentPoint())
        {
            yield return null;
        }
        BattleController.ShowModeOperation(string.Empty);
        End();
    }

    private bool isAimedAtCurrentPoint()
    {
        Transform turret = CurrentPlayer.TankTurretContainer;
        Vector3 toPoint = _mapController.CurrentAimPoint.position - turret.position;
        toPoint.y = 0;
        Vector3 forward = turret.forward;
        forward.y = 0;
        return Vector3.Angle(forward, toPoint) <= AimAngle;
    }

    /// <summary>
    /// After the last step the battle is complete: the marks go, "well played" and the continue
    /// button show, and continuing leaves the guide battle for the lobby.
    /// </summary>
    public override void End()
    {
        Object.Destroy(_mapController.gameObject);
        GameSystem.Instance.NewbieGuideManager.NewbieGuideBattleMapController = null;
        base.End();

        BattleController.BattleComplete.gameObject.SetActive(true);
        BattleController.SetDadePiaoliangVisible(true);
        BattleController.SetNewbieGuideContinue(true);
        UIEventListener.Get(BattleController.transform.Find("BattleNewbie3").gameObject).onClick += onContinue;
    }

    private void onContinue(GameObject go)
    {
        UIEventListener.Get(go).onClick -= onContinue;
        // 新手战斗引导第一次完成时报给服务器，下次登录不再进入引导战斗
        if (GameSystem.Instance.NewbieGuideManager.HasCompletedStatus < (int)GuideStatus.BattleGuideComplated)
        {
            GameSystem.Instance.NetworkProxy.CsNewbieGuideNumber((int)GuideState.Complate, (int)GuideStatus.BattleGuideComplated);
        }
        GameSystem.Instance.NewbieGuideManager.IsOpenBattleTeaching = false;
        GameSystem.Instance.CurGameLevelInfo.DestroyBattleAndGotoLobby();
    }

    #endregion
}
