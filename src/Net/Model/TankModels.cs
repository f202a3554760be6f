/*
 * Data carriers for tank parts and tech unlocks: part upgrade state with its end time, and tech
 * items with their equip state grouped by tech type.
 */
using System;
using System.Collections.Generic;
using Net.Model;

/// <summary>
/// 坦克的一个部件及其升级状态
/// </summary>
public class TankPartModel
{
    public int ID { get; set; }
    /// <summary>
    /// The template row of the part.
    /// </summary>
    public t_tank_part_details_templete PartTemplate { get; set; }
    public TankPartStateType PartState { get; set; }
    /// <summary>
    /// 升级结束时间
    /// </summary>
    public DateTime EndTime { get; set; }
}

/// <summary>
/// 解锁的一个科技
/// </summary>
public class TechCellUnlockResult
{
    public TechItemType TechItemType { get; set; }
    public int UnlockedTechID { get; set; }
    public TechEquipState TechEquipState { get; set; }
}

/// <summary>
/// 一个科技及其装备状态
/// </summary>
public class TechItemEquipInfo
{
    public int TechID { get; set; }
    public TechEquipState TechEquipState { get; set; }
}

/// <summary>
/// 一类科技拥有的科技
/// </summary>
public class TechDataItem
{
    public TechItemType TechItemType { get; set; }
    /// <summary>
    /// Settable list that stays null until it is assigned.
    /// </summary>
    public List<TechItemEquipInfo> TechItemEquipInfoList { get; set; }
}
