/*
 * Shows daily tasks or achievements in one grid and rebuilds it on tab clicks and on task pushes.
 * While the menu is shown, it registers callbacks on PlayerTaskInfo that call ShowTab, and it
 * removes them on leaving. ShowTab clears the grid, copies the relevant list from PlayerTaskInfo,
 * and creates one item per entry from a prefab loaded at init. It then asks the grid to lay them
 * out.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 每日任务和成就界面：两个标签，标签下按任务列表生成任务条
/// </summary>
public class DailyTaskController : LobbyMenuBase
{
    #region field attribute

    /// <summary>
    /// The field starts as None, so the first visit opens the daily tab. Later visits reopen the
    /// achievement tab if that was the last one shown.
    /// </summary>
    private TaskTabType _tabType = TaskTabType.None;
    private UIButton _btnDailyTask;
    private UIButton _btnAchievement;
    private UIGrid _gridTask;
    private Object _taskItemDailyObj;
    private Object _taskItemAchievementObj;

    /// <summary>
    /// 当前显示的标签
    /// </summary>
    public TaskTabType TabType
    {
        get { return _tabType; }
    }

    #endregion

    #region override

    public override void OnInitMenu()
    {
        base.OnInitMenu();

        _btnDailyTask = transform.Find("Window/BtnDailyTask").GetComponent<UIButton>();
        _btnAchievement = transform.Find("Window/BtnAchievement").GetComponent<UIButton>();
        _gridTask = transform.Find("Window/TaskList/Grid").GetComponent<UIGrid>();
        // These prefabs are kept as loaded objects and instantiated once per item in
        // createTaskItem.
        _taskItemDailyObj = this.GetGameParam("TaskItemDaily");
        _taskItemAchievementObj = this.GetGameParam("TaskItemAchievement");

        // Set replaces any earlier delegate on the button, so repeated init does not stack
        // handlers.
        EventDelegate.Set(_btnDailyTask.onClick, () => { ShowTab(TaskTabType.DailyTaskTab); });
        EventDelegate.Set(_btnAchievement.onClick, () => { ShowTab(TaskTabType.AchievementTab); });
    }

    public override void OnNavigatedTo(NavigationEventArgs navigateFromArgs)
    {
        base.OnNavigatedTo(navigateFromArgs);
        GameSystem.Instance.UIController.LobbyController.MainMenuController.SetGoBackButtonVisualization(true);

        // 任务信息变化时重建当前标签（PlayerTaskInfo 只在标签对应时回调）
        GameSystem.Instance.PlayerInfo.PlayerTaskInfo.ReceiveDailyTaskInfoCallBack = () => { ShowTab(TaskTabType.DailyTaskTab); };
        GameSystem.Instance.PlayerInfo.PlayerTaskInfo.ReceiveAchievementInfoCallBack = () => { ShowTab(TaskTabType.AchievementTab); };

        // Any value other than AchievementTab, including None, falls back to the daily tab.
        ShowTab(_tabType == TaskTabType.AchievementTab ? TaskTabType.AchievementTab : TaskTabType.DailyTaskTab);
    }

    public override void OnNavigatedFrom(NavigationEventArgs navigateToArgs)
    {
        base.OnNavigatedFrom(navigateToArgs);

        // Clearing the callbacks means pushes that arrive while this menu is hidden no longer
        // rebuild its grid.
        GameSystem.Instance.PlayerInfo.PlayerTaskInfo.ReceiveDailyTaskInfoCallBack = null;
        GameSystem.Instance.PlayerInfo.PlayerTaskInfo.ReceiveAchievementInfoCallBack = null;
    }

    #endregion

    #region method

    /// <summary>
    /// 显示标签：每日任务（普通任务在前，剩余次数任务在后）或成就（按模板排序号）
    /// </summary>
    public void ShowTab(TaskTabType tabType)
    {
        _tabType = tabType;
        // Old items are removed first, so switching tabs does not leave the other tab's entries in
        // the grid.
        _gridTask.ClearChilddren();

        PlayerTaskInfo taskInfo = GameSystem.Instance.PlayerInfo.PlayerTaskInfo;
        if (tabType == TaskTabType.DailyTaskTab)
        {
            // Copying keeps the AddRange from changing PlayerTaskInfo's own list. Regular tasks
            // come first and the left-over tasks are appended after them.
            List<DailyTaskInfo> dailyTaskList = new List<DailyTaskInfo>(taskInfo.ListDailyTaskInfo);
            dailyTaskList.AddRange(taskInfo.LeftDailyTaskInfoList);
            for (int i = 0; i < dailyTaskList.Count; i++)
            {
                TaskItemDailyController item = createTaskItem(_taskItemDailyObj).AddComponent<TaskItemDailyController>();
                item.info = dailyTaskList[i];
                // info is set before Init, which builds the item from it.
                item.Init();
            }
        }
        else
        {
            List<AchievementInfo> achievementList = new List<AchievementInfo>(taskInfo.ListAchievementInfo);
            // Sorting the copy leaves ListAchievementInfo in its received order.
            achievementList.SortByCustom((x, y) => x.SequenceId.CompareTo(y.SequenceId));
            for (int i = 0; i < achievementList.Count; i++)
            {
                TaskItemAchievementController item = createTaskItem(_taskItemAchievementObj).AddComponent<TaskItemAchievementController>();
                item.info = achievementList[i];
                item.Init();
            }
        }

        // Layout is asked for once, after every item has been added.
        _gridTask.BeginReposition();
    }

    private GameObject createTaskItem(Object taskItemObj)
    {
        // The instance is parented under the grid. Its local position is reset to zero and its
        // scale to one so that the grid, not the prefab, places it.
        GameObject taskItem = (GameObject)Object.Instantiate(taskItemObj);
        taskItem.transform.parent = _gridTask.transform;
        taskItem.transform.localPosition = Vector3.zero;
        taskItem.transform.localScale = Vector3.one;
        return taskItem;
    }

    #endregion
}
