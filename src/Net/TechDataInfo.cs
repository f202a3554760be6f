/*
 * Holds the player's techs, grouped by tech type, each entry pairing a tech ID with an equip
 * state. OnReceiveAllTankTechs replaces the whole set. Unlock, equip-state and upgrade replies
 * patch entries in place. Those lookups go by type through getTechDataItem, or by tech ID across
 * all types through findTech or a search. GetTechAttributeString reads only static tables: the
 * skin template gives a skill, the skill lists buff IDs, and each buff gives a value string.
 */
using System.Collections.Generic;
using System.Linq;
using Net.Model;

/// <summary>
/// 玩家的科技数据：每类科技拥有的科技及其装备状态（科技 ID 即 t_skin_templete 的 id）
/// </summary>
public class TechDataInfo
{
    #region field attribute

    /// <summary>
    /// Searched by type or by tech ID; getTechDataItem adds a type entry when none exists.
    /// </summary>
    private List<TechDataItem> _techDataItemList = new List<TechDataItem>();

    public List<TechDataItem> TechDataItemList
    {
        get { return _techDataItemList; }
    }

    #endregion

    #region method

    /// <summary>
    /// 科技树是否已解锁：已拥有任一科技
    /// </summary>
    public bool isUnlockTech()
    {
        // False for an empty list or when every type has no techs.
        return _techDataItemList.Exists(p => p.TechItemEquipInfoList.Count > 0);
    }

    /// <summary>
    /// 科技的属性值文本：科技技能所带 buff 的数值，多个以逗号分隔；找不到时为空
    /// </summary>
    public string GetTechAttributeString(int techID)
    {
        BaseData baseData = GameSystem.Instance.ResourseManager.BaseData;
        t_skin_templete skinTemplete = baseData.t_skin_templete_List.Find(p => p.id == techID);
        if (skinTemplete == null)
        {
            return string.Empty;
        }
        // The skin's skin_skill field links to the skill template's id.
        t_tank_skill_templete skillTemplete = baseData.t_tank_skill_templete_List.Find(p => p.id == skinTemplete.skin_skill);
        if (skillTemplete == null || string.IsNullOrEmpty(skillTemplete.buff_id))
        {
            return string.Empty;
        }
        List<string> valueList = new List<string>();
        // buff_id is a comma-separated ID list. Example: "101,102" looks up both buffs, while
        // "101,999" with no buff 999 yields only buff 101's value.
        foreach (string buffID in skillTemplete.buff_id.Split(','))
        {
            t_buff_templete buffTemplete = baseData.t_buff_templete_List.Find(p => p.id == int.Parse(buffID));
            if (buffTemplete != null)
            {
                valueList.Add(buffTemplete.GetBuffValueString());
            }
        }
        // The values are joined with commas; the result is empty when no buff was found.
        return string.Join(",", valueList.ToArray());
    }

    /// <summary>
    /// 全部科技信息（resultCode 为 1 时替换已有的数据）
    /// </summary>
    public void OnReceiveAllTankTechs(int resultCode, List<TechDataItem> techDataItemList)
    {
        if (resultCode != 1)
        {
            Logger.Log("获取科技信息失败，结果：" + resultCode);
            return;
        }
        // The whole list is replaced; a failed reply keeps the previous data.
        _techDataItemList = techDataItemList;
    }

    /// <summary>
    /// 解锁的科技加入其类别
    /// </summary>
    public void OnUnlockTechCells(List<TechCellUnlockResult> techCellUnlockResultList)
    {
        foreach (TechCellUnlockResult unlockResult in techCellUnlockResultList)
        {
            TechItemEquipInfo techItemEquipInfo = new TechItemEquipInfo();
            techItemEquipInfo.TechID = unlockResult.UnlockedTechID;
            techItemEquipInfo.TechEquipState = unlockResult.TechEquipState;
            // The unlocked tech is appended to its type, creating the type entry when needed.
            getTechDataItem(unlockResult.TechItemType).TechItemEquipInfoList.Add(techItemEquipInfo);
        }
    }

    /// <summary>
    /// 更新科技的装备状态
    /// </summary>
    public void OnChangeTechEquipState(List<TechItemEquipInfo> techItemEquipInfoList)
    {
        foreach (TechItemEquipInfo changedInfo in techItemEquipInfoList)
        {
            // Matches the first entry with that ID across all types; IDs not held are ignored.
            TechItemEquipInfo techItemEquipInfo = findTech(changedInfo.TechID);
            if (techItemEquipInfo != null)
            {
                techItemEquipInfo.TechEquipState = changedInfo.TechEquipState;
            }
        }
    }

    /// <summary>
    /// 科技升级：原科技换成升级后的科技；若解锁了下一阶，下一阶科技以未装备状态加入同一类别
    /// </summary>
    public void OnUpgradeTech(int upgradeTechID, int upgradeToTechID, bool isUnlockNextPeriodTech, int unlockNextPeriodTechID)
    {
        // The type is found by which list contains the old ID, not by a type value.
        TechDataItem techDataItem = _techDataItemList.Find(p => p.TechItemEquipInfoList.Exists(t => t.TechID == upgradeTechID));
        if (techDataItem == null)
        {
            Logger.LogWarning("升级的科技不在科技数据中：" + upgradeTechID);
            return;
        }
        // The existing entry gets the new ID in place, so its equip state carries over.
        techDataItem.TechItemEquipInfoList.Find(t => t.TechID == upgradeTechID).TechID = upgradeToTechID;
        if (isUnlockNextPeriodTech)
        {
            TechItemEquipInfo nextTech = new TechItemEquipInfo();
            nextTech.TechID = unlockNextPeriodTechID;
            // The next tier joins the upgraded tech's type, always starting unequipped.
            nextTech.TechEquipState = TechEquipState.NotEquiped;
            techDataItem.TechItemEquipInfoList.Add(nextTech);
        }
    }

    private TechDataItem getTechDataItem(TechItemType techItemType)
    {
        TechDataItem techDataItem = _techDataItemList.Find(p => p.TechItemType == techItemType);
        if (techDataItem == null)
        {
            techDataItem = new TechDataItem();
            techDataItem.TechItemType = techItemType;
            techDataItem.TechItemEquipInfoList = new List<TechItemEquipInfo>();
            _techDataItemList.Add(techDataItem);
        }
        return techDataItem;
    }

    private TechItemEquipInfo findTech(int techID)
    {
        // Flattens every type's list and returns the first entry with the ID, or null when none
        // has it.
        return _techDataItemList.SelectMany(p => p.TechItemEquipInfoList).FirstOrDefault(t => t.TechID == techID);
    }

    #endregion
}
