using UnityEngine;

/// <summary>
/// 第四步：攻击。 The fire button is shown with its tip circle; the step ends once the player has
/// pressed it.
/// </summary>
public class AttackGuide : NewbieGuideBase
{
    #region field attribute

    protected override int StepIndex
    {
        get { return 4; }
    }

    #endregion

    #region method

    public override void Begining()
    {
        base.Begining();
        BattleController.SetPrograssDes("Newbie_ProgressBar4".Translate());
        BattleController.AttackControllerUI.gameObject.SetActive(true);
        BattleController.BtnSkillAttack.gameObject.SetActive(false);
        BattleController.DaoJvContainer.gameObject.SetActive(false);
        BattleController.ShowGuideTipCirle(GuideTipCirle.Attack);
        UIEventListener.Get(BattleController.BtnAttack.gameObject).onClick += onAttack;
    }

    private void onAttack(GameObject go)
    {
        UIEventListener.Get(go).onClick -= onAttack;
        End();
    }

    #endregion
}
