/*
 * Announces a rank promotion. Exploit templates are sorted so the previous rank sits just before
 * the target. The grade and level icons of both ranks are loaded, then a dialog names the new
 * rank. Closing the dialog completes the callback.
 */
using System;

using Net.Model;

public class TiantiPromotionSuccessCallback : BattleCallback
{
    public int PromotionToExploitID;

    public override void Execute()
    {
        // Sorts the shared template list in place by duan_grade, then by level_grade, so list
        // order becomes rank order.
        GameSystem.Instance.ResourseManager.BaseData.t_exploit_templete_List.SortByCustom(
            (x, y) => x.duan_grade.CompareTo(y.duan_grade),
            (x, y) => x.level_grade.CompareTo(y.level_grade));

        t_exploit_templete promotionToExploitTemplate = GameSystem.Instance.ResourseManager.BaseData.t_exploit_templete_List.Find(p => p.id == this.PromotionToExploitID);
        // The previous rank is the preceding element; the target must exist and not be first, or
        // index becomes -2 or -1.
        int index = GameSystem.Instance.ResourseManager.BaseData.t_exploit_templete_List.IndexOf(promotionToExploitTemplate) - 1;
        t_exploit_templete promotionfromExploitTemplate = GameSystem.Instance.ResourseManager.BaseData.t_exploit_templete_List[index];

        var wwwResourceManager = GameSystem.Instance.ResourseManager.WWWResourceManager;
        wwwResourceManager.LoadResource(new System.Collections.Generic.List<string> { promotionToExploitTemplate.icon_duan, promotionfromExploitTemplate.icon_duan, promotionToExploitTemplate.icon_level, promotionfromExploitTemplate.icon_level }, () =>
        {
            ResourseItemInfo icon_toduan = GameSystem.Instance.ResourseManager.WWWResourceManager.GetResourseItemByName(promotionToExploitTemplate.icon_duan);
            ResourseItemInfo icon_fromduan = GameSystem.Instance.ResourseManager.WWWResourceManager.GetResourseItemByName(promotionfromExploitTemplate.icon_duan);
            string promotionDesc = string.Format(Extensions.Translate("JinShengSucceedTips"), Extensions.Translate(promotionToExploitTemplate.duan_name), Extensions.Translate(promotionToExploitTemplate.level_name));

            GameSystem.Instance.UIController.GlobalUIWindowController.WindowController.ShowDialog<string>(
                promotionDesc,
                Extensions.Translate("JinShengSucceed"),
                DialogButtons.OK,
                dlgResult =>
                { 
                    OnComplete();
                },true);
        }, true);

        // The dialog opens only in the load callback, so completion waits for both the icon load
        // and the dialog.
        base.Execute();
    }
}
