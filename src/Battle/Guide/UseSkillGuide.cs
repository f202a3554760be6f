using UnityEngine;

/// <summary>
/// 第六步：使用技能。 The skill button is shown with its tip circle and the uses left; the step
/// ends once the player has used them all, and the button is switched off.
/// </summary>
public class UseSkillGuide : NewbieGuideBase
{
    #region field attribute

    protected override int StepIndex
    {
        get { return 6; }
    }

    #endregion

    #region method

    public override void Begining()
    {
        base.Begining();
        BattleController.SetPrograssDes("Newbie_ProgressBar7".Translate());
        BattleController.BtnSkillAttack.gameObject.SetActive(true);
        BattleController.BtnSkillAttackCount.text = BattleController.SkillAttackCount.ToString();
        BattleController.ShowGuideTipCirle(GuideTipCirle.SkillAttack);
        UIEventListener.Get(BattleController.BtnSkillAttack.gameObject).onClick += onSkillAttack;
    }

    private void onSkillAttack(GameObject go)
    {
        BattleController.SkillAttackCount--;
        BattleController.BtnSkillAttackCount.text = BattleController.SkillAttackCount.ToString();
        if (BattleController.SkillAttackCount <= 0)
        {
            UIEventListener.Get(go).onClick -= onSkillAttack;
            BattleController.SetSkillAttack();
            End();
        }
    }

    #endregion
}
