/*
 * Holds the chip library synced from the server, the chip being upgraded together with its
 * material list, and the capacity figures. It computes chip attribute values from the
 * chip_type_value game parameter. A server sync replaces the list and limits, drawn chips are
 * appended, and a failed expansion keeps the old capacity.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 玩家的芯片库：芯片列表、库容量，以及芯片属性的计算
/// </summary>
public class PlayerChipInfo
{
    #region field attribute

    private List<chipStoreModel> _chipStoreList = new List<chipStoreModel>();
    private List<chipStoreModel> _addMaterialList = new List<chipStoreModel>();
    private chipStoreModel _mainChip;
    private int _chipStoreMax;
    private int _chipMaxLimit;

    public List<chipStoreModel> ChipStoreList
    {
        get { return _chipStoreList; }
    }

    /// <summary>
    /// 已放入升级框的材料芯片
    /// </summary>
    public List<chipStoreModel> AddMaterialList
    {
        get { return _addMaterialList; }
    }

    /// <summary>
    /// 正在升级的芯片
    /// </summary>
    public chipStoreModel MainChip
    {
        get { return _mainChip; }
        set { _mainChip = value; }
    }

    /// <summary>
    /// 芯片库当前容量
    /// </summary>
    public int ChipStoreMax
    {
        get { return _chipStoreMax; }
    }

    /// <summary>
    /// 芯片库可扩充到的最大容量
    /// </summary>
    public int ChipMaxLimit
    {
        get { return _chipMaxLimit; }
    }

    #endregion

    #region method

    /// <summary>
    /// 服务器同步的芯片库
    /// </summary>
    public void OnReceiveChipLibrary(int chipStoreMax, int chipMaxLimit, List<chipStoreModel> chipList)
    {
        _chipStoreMax = chipStoreMax;
        _chipMaxLimit = chipMaxLimit;
        // The list reference is replaced, so code still holding the old ChipStoreList sees stale
        // data.
        _chipStoreList = chipList;
    }

    /// <summary>
    /// 抽到的芯片放入芯片库
    /// </summary>
    public void OnReceiveAwardChip(List<ChipAwardInfo> chipAwardList)
    {
        foreach (ChipAwardInfo award in chipAwardList)
        {
            // Appended to whichever list the last sync stored.
            _chipStoreList.Add(award.Chip);
        }
    }

    /// <summary>
    /// 芯片库扩容返回
    /// </summary>
    public void OnChipLibraryExpand(bool isSuccess, int chipStoreMax)
    {
        if (isSuccess)
        {
            _chipStoreMax = chipStoreMax;
        }
        else
        {
            Logger.LogWarning("Chip library expand failed!");
        }
    }

    /// <summary>
    /// 某种芯片在某一级的属性值：游戏参数 chip_type_value 为 "类型:1级数值:每级增加|…"
    /// </summary>
    public int GetValuebyValueType(int chipType, int level)
    {
        string[] typeValue = getChipTypeValue(chipType);

        // Example with entry "5:100:20": level 1 gives 100, and level 3 gives 100 + 20 × 2 = 140.
        return int.Parse(typeValue[1]) + int.Parse(typeValue[2]) * (level - 1);
    }

    /// <summary>
    /// 从这一级升到下一级增加的属性值
    /// </summary>
    public int IncreaseValueBylastLevel(int level, int chipType)
    {
        // Because the formula is linear, the result is the per-level step, 20 in that example, at
        // every level. Note that the argument order here is the reverse of GetValuebyValueType.
        return GetValuebyValueType(chipType, level + 1) - GetValuebyValueType(chipType, level);
    }

    /// <summary>
    /// 按显示方式给出数值：1 为数值，其它为万分比（250 为 "2.5%"）
    /// </summary>
    public string GetEveryLevelAddValue(int valueType, int addValue)
    {
        // For example, 300 gives "3%", because float 3 prints without decimals.
        return valueType == 1 ? addValue.ToString() : addValue / 100f + "%";
    }

    /// <summary>
    /// MainChip 改变后更新升级框中的材料：正在升级的芯片不能作为自己的材料
    /// </summary>
    public void UpdateAddMaterialState()
    {
        // Entries are compared with ==. When MainChip is null, null entries are removed.
        _addMaterialList.RemoveAll(p => p == _mainChip);
    }

    private string[] getChipTypeValue(int chipType)
    {
        string[] typeValueArr = GameSystem.Instance.ResourseManager.GetGameParamStringValue("chip_type_value").Split('|');

        // Keys are compared as strings with chipType.ToString(). Every chip type needs an entry:
        // with no match, Array.Find returns null and the Split call throws.
        return Array.Find(typeValueArr, p => p.Split(':')[0] == chipType.ToString()).Split(':');
    }

    #endregion
}
