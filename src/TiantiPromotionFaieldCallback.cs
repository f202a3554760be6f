/*
 * Shows an OK dialog with the failure punishment of the exploit template matching ExploitID, and
 * completes the callback when the dialog closes.
 */
using Net.Model;

public class TiantiPromotionFaieldCallback : BattleCallback
{
    public int ExploitID;

    public override void Execute()
    {
        // ExploitID must match a template; Find returns null otherwise.
        t_exploit_templete model = GameSystem.Instance.ResourseManager.BaseData.t_exploit_templete_List.Find(p => p.id == this.ExploitID);

        string promotionFaieldDes = string.Format(Extensions.Translate("JinShengErrorTips"), model.level_up_fail_punish);

        GameSystem.Instance.UIController.GlobalUIWindowController.WindowController.ShowDialog<string>(
            promotionFaieldDes,
            DialogButtons.OK,
            dlgResult =>
            { 
                OnComplete();
            },true);

        base.Execute();
    }
}
