/*
 * Tracks Guard Glory waves. Wave start times are stored together with the server time at which
 * they arrived. GetNextWave measures the server time elapsed since then. BeginPreloading adds
 * announced monsters to a pending list and loads their tank resources. TakeWaveMonster hands one
 * of them to a tank entering the battlefield.
 */
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 守卫荣耀的波次：各波次的开始时间（按波次排序），以及即将到达的一波怪物的预加载
/// </summary>
public class DefenseWaveManager
{
    #region field attribute

    private List<DefenseWaveTimeInfo> _defenseWaveTimeInfoList = new List<DefenseWaveTimeInfo>();
    /// <summary>
    /// 已预告、还没进入战场的怪物（名字、队伍、类型）
    /// </summary>
    private List<DefenseWaveMonsterItem> _waveMonsterList = new List<DefenseWaveMonsterItem>();
    /// <summary>
    /// 收到波次时间的服务器时间，各波次的开始秒数从此算起
    /// </summary>
    private DateTime _waveTimeReceiveTime;

    #endregion

    #region method

    /// <summary>
    /// 各波次的开始时间，已按波次排好序
    /// </summary>
    public void SetDefenseWaveTimeInfo(List<DefenseWaveTimeInfo> defenseWaveTimeInfoList)
    {
        _defenseWaveTimeInfoList = defenseWaveTimeInfoList;
        // Wave start seconds count from this moment.
        _waveTimeReceiveTime = GameSystem.Instance.SyncTimeManager.ServerTimeNow;
    }

    /// <summary>
    /// 下一波（还没开始的最早一波）和它开始前的剩余秒数；没有下一波时为 null
    /// </summary>
    public DefenseWaveTimeInfo GetNextWave(out int remainSeconds)
    {
        double passedSeconds = (GameSystem.Instance.SyncTimeManager.ServerTimeNow - _waveTimeReceiveTime).TotalSeconds;
        // Takes the first wave whose start time lies ahead, which relies on the sorted order.
        // Example: starts at 30, 60 and 90 with 45.2 seconds passed gives the 60 wave and
        // Ceiling(14.8) = 15 remaining seconds.
        DefenseWaveTimeInfo nextWave = _defenseWaveTimeInfoList.Find(p => p.WaveBeginTimeSeccond > passedSeconds);
        remainSeconds = nextWave == null ? 0 : (int)Math.Ceiling(nextWave.WaveBeginTimeSeccond - passedSeconds);
        return nextWave;
    }

    /// <summary>
    /// 本波怪物即将到达：记下它们的资料，先加载它们的坦克资源，进入战场时直接使用
    /// </summary>
    public void BeginPreloading(List<DefenseWaveMonsterItem> monsterList)
    {
        // The list keeps growing across waves and shrinks only through TakeWaveMonster.
        _waveMonsterList.AddRange(monsterList);
        // Distinct makes a tank resource shared by several monsters load only once.
        List<string> tankResNameList = monsterList
            .Select(p => GameSystem.Instance.ResourseManager.BaseData.t_player_tank_templete_List.Find(t => t.id == p.TankTemplateID).GetTankResID())
            .Distinct().ToList();
        GameSystem.Instance.ResourseManager.WWWResourceManager.LoadResource(tankResNameList, () =>
        {
            Logger.Log("下一波怪物的坦克已加载：" + string.Join(",", tankResNameList.ToArray()));
        });
    }

    /// <summary>
    /// 进入战场的怪物取走一只坦克相同的已预告怪物；没有时为 null
    /// </summary>
    public DefenseWaveMonsterItem TakeWaveMonster(int tankTemplateID)
    {
        DefenseWaveMonsterItem monster = _waveMonsterList.Find(p => p.TankTemplateID == tankTemplateID);
        // Removes only the first match; when nothing matches, monster is null and the list stays
        // unchanged.
        _waveMonsterList.Remove(monster);
        return monster;
    }

    #endregion
}
