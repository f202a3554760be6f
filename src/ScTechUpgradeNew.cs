/*
 * Holds four tech reply commands, covering unlocking a tech cell, changing tech equip states,
 * upgrading a tech and loading all tank techs. Each reads an int result code and parses a payload
 * only when the code equals 1. The first three pass the code and parsed data to the tech window
 * controller, and the last hands them to the player's tech data info. On failure the list fields
 * stay empty, except the tech info list, which stays null.
 */
using System.Collections.Generic;
/// <summary>
/// 单个 科技解锁
/// </summary>
public class ScUnlockTechCell : NetMessageCommand
{
    /// <summary>
    /// 解锁结果
    /// 1 成功
    /// 0失败
    /// </summary>
    private int _resultCode;

    /// <summary>
    /// 解锁个数
    /// 1,也有可能是两种。解锁的单个科技解锁，可能会涉及到当前科技类别的后续其他类科技解锁 
    /// 如 磁暴线圈解锁后，磁暴线圈专精 自动解锁，且是未装备状态，为1-5阶
    /// 导弹自动解锁 导弹专精1级
    /// </summary>
    private List<TechCellUnlockResult> techCellUnlockResultList = new List<TechCellUnlockResult>();

    public override void ReadData()
    {
        // Each unlock result is an int tech type, an int tech ID and a byte equip state, read in
        // that order after an int count.
        _resultCode = ReadInt();
        if (_resultCode == 1)
        {
            int count = ReadInt();
            for (int i = 0; i < count; i++)
            {
                TechCellUnlockResult techCellUnlockResult = new TechCellUnlockResult();
                techCellUnlockResult.TechItemType = (TechItemType)ReadInt();
                techCellUnlockResult.UnlockedTechID = ReadInt();
                techCellUnlockResult.TechEquipState = (TechEquipState)ReadByte();
                techCellUnlockResultList.Add(techCellUnlockResult);
            }
        }
        base.ReadData();
    }

    public override bool Execut()
    {
        // The list is created with the object, so the window controller receives an empty list on
        // failure.
        GameSystem.Instance.UIController.LobbyController.MainMenuController.TechWindowController.OnUnlockTechCellComplate(_resultCode, techCellUnlockResultList);
        return true;
    }
}
/// <summary>
/// 改变科技装备状态
/// </summary>
public class ScChangeTechEquipState : NetMessageCommand
{
    /// <summary>
    /// 解装备的结果
    /// </summary>
    private int _resultCode;
    /// <summary>
    /// 解装备的科技 个数
    /// </summary>
    private List<TechItemEquipInfo> _techItemEquipInfoList = new List<TechItemEquipInfo>();

    public override void ReadData()
    {
        _resultCode = ReadInt();
        if (_resultCode == 1)
        {
            // Each entry is just an int tech ID and a byte equip state, preceded by an int count.
            int count = ReadInt();
            for (int i = 0; i < count; i++)
            {
                TechItemEquipInfo techItemEquipInfo = new TechItemEquipInfo();
                techItemEquipInfo.TechID = ReadInt();
                techItemEquipInfo.TechEquipState = (TechEquipState)ReadByte();
                _techItemEquipInfoList.Add(techItemEquipInfo);
            }
        }
        base.ReadData();
    }

    public override bool Execut()
    {
        GameSystem.Instance.UIController.LobbyController.MainMenuController.TechWindowController.OnChangeTechEquipStateComplate(_resultCode, _techItemEquipInfoList);
        return true;
    }
}
/// <summary>
/// 升级科技
/// </summary>
public class ScUpgradeTech : NetMessageCommand
{
    /// <summary>
    /// 升级结果
    /// </summary>
    private int _resultCode;
    /// <summary>
    /// 升级的科技ID
    /// </summary>
    private int _upgradeTechID;
    /// <summary>
    /// 升级到的科技ID
    /// </summary>
    private int _upgradeToTechID;
    /// <summary>
    /// 是否当技类别 解锁下一阶科技
    /// </summary>
    private bool _isUnlockNextPeriodTech;
    /// <summary>
    /// 当前类别 解锁的下一阶科技
    /// </summary>
    private int _unlockNextPeriodTechID;

    public override void ReadData()
    {
        _resultCode = ReadInt();
        if (_resultCode == 1)
        {
            _upgradeTechID = ReadInt();
            _upgradeToTechID = ReadInt();
            // The next-period tech ID is present only when this flag is true. Otherwise
            // _unlockNextPeriodTechID stays 0, and only the flag shows whether the ID is
            // meaningful.
            _isUnlockNextPeriodTech = ReadBool();
            if (_isUnlockNextPeriodTech)
            {
                _unlockNextPeriodTechID = ReadInt();
            }
        }
        base.ReadData();
    }

    public override bool Execut()
    {
        GameSystem.Instance.UIController.LobbyController.MainMenuController.TechWindowController.OnUpgradeTechItemComplate(_resultCode, _upgradeTechID, _upgradeToTechID, _isUnlockNextPeriodTech, _unlockNextPeriodTechID);
        return true;
    }
}
/// <summary>
/// 获取坦克科技信息
/// </summary>
public class ScGetTechInfoList : NetMessageCommand
{
    /// <summary>
    /// 请求结果
    /// </summary>
    private int _resultCode;
    /// <summary>
    /// 获取的科技数据项列表
    /// </summary>
    private List<TechDataItem> _techDataItemList;

    public override void ReadData()
    {
        _resultCode = ReadInt();
        if (_resultCode == 1)
        {
            // The list is built only on success, so OnReceiveAllTankTechs receives null when the
            // result code is not 1.
            _techDataItemList = new List<TechDataItem>();
            int count = ReadInt();
            for (int i = 0; i < count; i++)
            {
                TechDataItem techDataItem = new TechDataItem();
                techDataItem.TechItemType = (TechItemType)ReadInt();
                // Data is nested: for each tech type comes an int count of equip entries, each an
                // int tech ID and a byte state. For example, two types with 3 and 0 entries read a
                // type, 3, three pairs, then a type and 0.
                int equipTechCount = ReadInt();
                List<TechItemEquipInfo> equippedTechList = new List<TechItemEquipInfo>();
                for (int j = 0; j < equipTechCount; j++)
                {
                    TechItemEquipInfo techItemInfo = new TechItemEquipInfo();
                    techItemInfo.TechID = ReadInt();
                    techItemInfo.TechEquipState = (TechEquipState)ReadByte();
                    equippedTechList.Add(techItemInfo);
                }
                techDataItem.TechItemEquipInfoList = equippedTechList;
                _techDataItemList.Add(techDataItem);
            }
        }
        base.ReadData();
    }

    public override bool Execut()
    {
        GameSystem.Instance.PlayerInfo.TechDataInfo.OnReceiveAllTankTechs(_resultCode, _techDataItemList);
        return true;
    }
}
