/*
 * Keeps, per user ID, the list of tech devices on that player's tank. AddFighterTechnology appends
 * devices in the order they are registered. StopAnimation forwards to the first device with a
 * given TechID.
 */
using System.Collections.Generic;

public class TechnologySystemManager
{

    #region Field
    /// <summary>
    /// Tank所有发安技能装置的GameObject
    /// </summary>
    Dictionary<long, List<TechnologyBaseInfo>> _technologyDict;

    #endregion

    #region Interface
    public TechnologySystemManager()
    {
        _technologyDict = new Dictionary<long, List<TechnologyBaseInfo>>();
    }

    public Dictionary<long, List<TechnologyBaseInfo>> TechnologyDict
    {
        get { return _technologyDict; }
    }

    /// <summary>
    /// 根据ID获取玩家身上科技装置
    /// </summary>
    /// <param name="uid"></param>
    /// <returns></returns>
    public List<TechnologyBaseInfo> GetFighterTechnology(long uid)
    {
        if (_technologyDict.ContainsKey(uid))
        {
            return _technologyDict[uid];
        }
        // An unknown user gives null rather than an empty list, so callers have to check.
        return null;
    }

    public void AddFighterTechnology(long uid, TechnologyBaseInfo info)
    {
        if (_technologyDict.ContainsKey(uid))
        {
            // Duplicates are not checked, so a device added twice appears twice.
            _technologyDict[uid].Add(info);
        }
        else
        {
            List<TechnologyBaseInfo> technologyList = new List<TechnologyBaseInfo>();
            technologyList.Add(info);
            _technologyDict.Add(uid, technologyList);
        }
    }

    /// <summary>
    /// 停止技能动画
    /// </summary>
    /// <param name="uid"></param>
    /// <param name="techID"></param>
    public void StopAnimation(long uid, int techID)
    {
        if (!_technologyDict.ContainsKey(uid))
        {
            return;
        }
        // Only the first device with this TechID is stopped.
        TechnologyBaseInfo info = _technologyDict[uid].Find(p => p.TechID == techID);
        if (info != null)
        {
            info.StopAnimation();
        }
    }
    #endregion

}
