/*
 * Decides whether a mode can be chosen, from the player's win count, level and activity states
 * together with the mode template. Unlock depends only on the level compared with level_need.
 * Openness depends on activities whose match mode is the template's mode, excluding multifold
 * profit activities. CheckModeIsOpen and GetModeOpenTime both use getModeOpenActivityList, so they
 * look at the same activities.
 */
using System.Collections.Generic;
using System.Linq;
using Net.Model;

/// <summary>
/// 玩家的模式解锁和开放：模式选择在胜场达到保护场次后开放，模式按等级解锁，
/// 由活动开放的模式（活动开启的模式即该模式）只在活动进行中开放
/// </summary>
public class PlayerModeInfo
{
    #region method

    /// <summary>
    /// 模式选择是否开放：胜场达到 battle_protect_times
    /// </summary>
    public bool IsSelectModeOpen()
    {
        return GameSystem.Instance.PlayerInfo.PlayerBattleDataInfo.WinCount >=
               GameSystem.Instance.ResourseManager.GetGameParamIntValue("battle_protect_times");
    }

    /// <summary>
    /// 玩家等级是否达到模式的等级要求
    /// </summary>
    public bool CheckModeIsUnlock(t_playmodel_templete playModeTemplete)
    {
        return GameSystem.Instance.PlayerInfo.PlayerBaseInfo.Level >= GetModeUnlockLevel(playModeTemplete);
    }

    public int GetModeUnlockLevel(t_playmodel_templete playModeTemplete)
    {
        return playModeTemplete.level_need;
    }

    /// <summary>
    /// 模式当前是否开放：没有开放此模式的活动时一直开放，有时要其中一个活动进行中
    /// </summary>
    public bool CheckModeIsOpen(t_playmodel_templete playModeTemplete)
    {
        List<ActivityStateInfo> openActivityList = getModeOpenActivityList(playModeTemplete);
        // A mode with no such activity is always open. With one or more, any one in TiaoJianReach
        // opens it. For example, two matching activities, one in TiaoJianReach, make the mode
        // open.
        return openActivityList.Count == 0 || openActivityList.Exists(p => p.State == ActivityState.TiaoJianReach);
    }

    /// <summary>
    /// 模式的开放时间：开放此模式的活动的时间说明
    /// </summary>
    public string GetModeOpenTime(t_playmodel_templete playModeTemplete)
    {
        t_activity_new_templete[] activityNewTempleteList = GameSystem.Instance.ResourseManager.BaseData.t_activity_new_templete_List;
        // Activities with no matching template are skipped. The translated time descriptions are
        // joined one per line, so no activities give an empty result.
        IEnumerable<string> openTimeList = getModeOpenActivityList(playModeTemplete)
            .Select(p => activityNewTempleteList.Find(t => t.id == p.ActivityTempleteID))
            .Where(t => t != null)
            .Select(t => t.activity_time_des.Translate());
        return string.Join("\n", openTimeList.ToArray());
    }

    /// <summary>
    /// 开放此模式的活动（活动开启的模式为此模式，多倍收益活动除外）
    /// </summary>
    private List<ActivityStateInfo> getModeOpenActivityList(t_playmodel_templete playModeTemplete)
    {
        MatchMode matchMode = (MatchMode)playModeTemplete.modelType;
        return GameSystem.Instance.PlayerInfo.PlayerActivityInfo.ActivityStateInfoList.FindAll(p =>
            p.ActivityMathchMode == matchMode && p.ActivityGroup != AvtivityGroupType.MultifoldProfit);
    }

    #endregion
}
