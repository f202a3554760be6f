/*
 * Reads a count-prefixed list of defense-wave start times, each a wave index and a begin second.
 * It sorts the list by wave index and hands it to the current level's defense wave manager.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 坚守比赛 所有波次的 波次开始时间随机信息
/// 需要按照顺序进行排序，这是一个重要的过程
/// </summary>
public class ScDefenseWaveTimeInfo : NetMessageCommand
{
    /// <summary>
    /// 波次时间信息
    /// </summary>
    private List<DefenseWaveTimeInfo> _defenseWaveTimeInfoList;

    public override void ReadData()
    {
        _defenseWaveTimeInfoList = new List<DefenseWaveTimeInfo>();
        int size = ReadInt();
        for (int i = 0; i < size; i++)
        {
            DefenseWaveTimeInfo defenseWaveTimeInfo = new DefenseWaveTimeInfo();
            defenseWaveTimeInfo.WaveIndex = ReadInt();
            defenseWaveTimeInfo.WaveBeginTimeSeccond = ReadInt();
            _defenseWaveTimeInfoList.Add(defenseWaveTimeInfo);
        }
        // Entries can arrive in any order. Sorting here gives the manager ascending waves: for
        // example, indexes 3, 1, 2 become 1, 2, 3.
        _defenseWaveTimeInfoList = _defenseWaveTimeInfoList.SortByCustom((x, y) => x.WaveIndex.CompareTo(y.WaveIndex));//在此需要对 当前的波次进行排序
        base.ReadData();
    }

    public override bool Execut()
    {
        GameSystem.Instance.CurGameLevelInfo.DefenseWaveManager.SetDefenseWaveTimeInfo(_defenseWaveTimeInfoList);
        return true;
    }
}
