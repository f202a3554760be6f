/*
 * Buff prop type. Its equip cap is the player's in-battle prop limit, its buy cap is the
 * item_num_max_buy game parameter, and its icon is the template's res_id.
 */
using UnityEngine;
using Net.Model;

public class PropBuffItem : PropBase {
    public override int MaxEquipNum
    {
        get
        {
            return GameSystem.Instance.PlayerInfo.PlayerPropInfo.PropUpperLimitInBattle;
        }
    }
    public override int MaxBuyNum
    {
        get
        {
            return   GameSystem.Instance.ResourseManager.GetGameParamIntValue("item_num_max_buy");
        }
    }
    public override string PropIcon
    {
        get
        {
            return this.GetPropTemplete().res_id;
        }
    }
    public override string GetPropShortDes()
    {
        // Both descriptions go through getRightDescriptionText together with the tank skill
        // template whose id equals the item's skill field. Find yields null for that template when
        // nothing matches.
        t_tank_skill_templete templete = GameSystem.Instance.ResourseManager.BaseData.t_tank_skill_templete_List.Find(p => p.id == this.GetPropTemplete().skill);
        return GameSystem.Instance.CommonService.getRightDescriptionText(this.GetPropTemplete().short_description.Translate(), templete);
    }
    public override string GetPropDes()
    {
        t_tank_skill_templete templete = GameSystem.Instance.ResourseManager.BaseData.t_tank_skill_templete_List.Find(p => p.id == this.GetPropTemplete().skill);
        return GameSystem.Instance.CommonService.getRightDescriptionText(this.GetPropTemplete().description.Translate(), templete);
    }
}
