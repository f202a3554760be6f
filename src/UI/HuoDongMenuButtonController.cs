/*
 * Drives the task badge on the activity button: Init caches the badge and its label, so it must
 * run before ShowTaskOkCount.
 */
using UnityEngine;

/// <summary>
/// 大厅的活动菜单按钮：任务按钮上显示可领奖的任务数
/// </summary>
public class HuoDongMenuButtonController : MonoBehaviour
{
    #region field attribute

    private GameObject _taskOkTips;
    private UILabel _lblTaskOkCount;

    #endregion

    #region method

    public void Init()
    {
        _taskOkTips = transform.Find("GridUp/BtnTask/SpriteNew").gameObject;
        _lblTaskOkCount = transform.Find("GridUp/BtnTask/SpriteNew/Label").GetComponent<UILabel>();
    }

    /// <summary>
    /// 已完成未领奖的每日任务和成就数，没有时隐藏提示
    /// </summary>
    public void ShowTaskOkCount()
    {
        PlayerTaskInfo playerTaskInfo = GameSystem.Instance.PlayerInfo.PlayerTaskInfo;
        // Example: 2 daily tasks and 1 achievement in NoReceive give 3, so the label reads "3" and
        // the badge shows; with 0 the label is still set but the badge is hidden.
        int okCount = playerTaskInfo.ListDailyTaskInfo.FindAll(p => p.DailyTaskState == DailyTaskState.NoReceive).Count
            + playerTaskInfo.ListAchievementInfo.FindAll(p => p.State == AchievementState.NoReceive).Count;
        _lblTaskOkCount.text = okCount.ToString();
        _taskOkTips.SetActive(okCount > 0);
    }

    #endregion
}
