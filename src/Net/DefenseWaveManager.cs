using System.Collections.Generic;

/// <summary>
/// 守卫荣耀的波次：各波次的开始时间（按波次排序），以及即将到达的一波怪物
/// </summary>
public class DefenseWaveManager
{
    #region field attribute

    private List<DefenseWaveTimeInfo> _defenseWaveTimeInfoList = new List<DefenseWaveTimeInfo>();
    private List<DefenseWaveMonsterItem> _comingMonsterList = new List<DefenseWaveMonsterItem>();

    /// <summary>
    /// 各波次的开始时间，按波次从小到大
    /// </summary>
    public List<DefenseWaveTimeInfo> DefenseWaveTimeInfoList
    {
        get { return _defenseWaveTimeInfoList; }
    }

    #endregion

    #region method

    /// <summary>
    /// 各波次的开始时间，已按波次排好序
    /// </summary>
    public void SetDefenseWaveTimeInfo(List<DefenseWaveTimeInfo> defenseWaveTimeInfoList)
    {
        _defenseWaveTimeInfoList = defenseWaveTimeInfoList;
    }

    /// <summary>
    /// 本波怪物即将到达：记下它们，等待进入战场
    /// </summary>
    public void BeginPreloading(List<DefenseWaveMonsterItem> monsterList)
    {
        _comingMonsterList = monsterList;
    }

    #endregion
}
