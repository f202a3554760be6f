/*
 * Receives the server's tech replies. Each reply with result 1 is passed to the player's
 * TechDataInfo, which updates its data. Any other result is only logged, and nothing is drawn
 * here.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 科技界面：解锁、装备、升级科技的应答更新玩家的科技数据
/// </summary>
public class TechWindowController : MonoBehaviour
{
    #region method

    public void OnUnlockTechCellComplate(int resultCode, List<TechCellUnlockResult> techCellUnlockResultList)
    {
        // Only 1 counts as success; any other code logs and leaves the tech data unchanged.
        if (resultCode != 1)
        {
            Logger.Log("解锁科技失败，结果：" + resultCode);
            return;
        }
        GameSystem.Instance.PlayerInfo.TechDataInfo.OnUnlockTechCells(techCellUnlockResultList);
    }

    public void OnChangeTechEquipStateComplate(int resultCode, List<TechItemEquipInfo> techItemEquipInfoList)
    {
        if (resultCode != 1)
        {
            Logger.Log("改变科技装备状态失败，结果：" + resultCode);
            return;
        }
        GameSystem.Instance.PlayerInfo.TechDataInfo.OnChangeTechEquipState(techItemEquipInfoList);
    }

    /// <summary>
    /// The upgrade reply also carries whether the next tier was unlocked and its ID; all four
    /// values are passed on unchanged.
    /// </summary>
    public void OnUpgradeTechItemComplate(int resultCode, int upgradeTechID, int upgradeToTechID, bool isUnlockNextPeriodTech, int unlockNextPeriodTechID)
    {
        if (resultCode != 1)
        {
            Logger.Log("升级科技失败，结果：" + resultCode);
            return;
        }
        GameSystem.Instance.PlayerInfo.TechDataInfo.OnUpgradeTech(upgradeTechID, upgradeToTechID, isUnlockNextPeriodTech, unlockNextPeriodTechID);
    }

    #endregion
}
