using UnityEngine;

/// <summary>
/// 第五步：使用道具。 The robot stops patrolling, aims and fires at the player; the tip window then
/// opens the item bar, and the step ends once the player has used the guide's item, which heals
/// the tank.
/// </summary>
public class UseDaoJvGuide : NewbieGuideBase
{
    #region field attribute

    /// <summary>
    /// The item the guide gives the player: the one GuideOnUseDaojv reports as used.
    /// </summary>
    private const int GuideDaojvTemplateID = 1001;

    private UIDaojvItemInfo _daojvItem;

    protected override int StepIndex
    {
        get { return 5; }
    }

    #endregion

    #region method

    public override void Begining()
    {
        base.Begining();
        BattleController.SetPrograssDes("Newbie_ProgressBar5".Translate());
        BattleController.IsMoveOrAimUser = false;
        BattleController.StartCoroutine(BattleController.RoboaAimUser(RobotUID));

        _daojvItem = BattleController.DaoJvContainer.Find("DaojvItem").GetComponent<UIDaojvItemInfo>();
        _daojvItem.EquippedPropInfo = PropBase.CreateProp(GuideDaojvTemplateID, 1, true, 0);
        UIEventListener.Get(_daojvItem.gameObject).onClick += onUseDaojv;
    }

    /// <summary>
    /// GoToUseSkill ends the step half a second after the item is used.
    /// </summary>
    private void onUseDaojv(GameObject go)
    {
        UIEventListener.Get(go).onClick -= onUseDaojv;
        BattleController.StartCoroutine(BattleController.GuideOnUseDaojv(_daojvItem));
        BattleController.StartCoroutine(BattleController.GoToUseSkill());
    }

    public override void End()
    {
        BattleController.DaoJvContainer.gameObject.SetActive(false);
        base.End();
    }

    #endregion
}
