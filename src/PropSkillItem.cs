/*
 * Skill prop type. Its equip and buy caps come from the skill_max_num_equip and skill_num_max_buy
 * game parameters, and its descriptions are plain translations.
 */
using UnityEngine;

public class PropSkillItem : PropBase {
    public override int MaxEquipNum
    {
        get
        {
            return GameSystem.Instance.ResourseManager.GetGameParamIntValue("skill_max_num_equip");
        }
    }
    public override int MaxBuyNum
    {
        get
        {
            return GameSystem.Instance.ResourseManager.GetGameParamIntValue("skill_num_max_buy");
        }
    }
    public override string PropIcon
    {
        get
        {
            return this.GetPropTemplete().res_id;
        }
    }

    public bool isCurTankSkillProp()
    {
        // True only when this prop's ID equals the id of the current tank's skill prop template.
        return PropID == GameSystem.Instance.PlayerInfo.PlayerPropInfo.GetCurTankSkillPropTemplete().id;
    }
    public override string GetPropShortDes()
    {
        return GetPropTemplete().short_description.Translate();
    }
    public override string GetPropDes()
    {
        return GetPropTemplete().description.Translate();
    }
}
