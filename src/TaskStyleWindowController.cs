/*
 * Shows a task-style activity: time and description labels, plus a scrolling table with one row
 * for each unclaimed task in the tab's activity_group. Rows come from the templates of that group,
 * filtered through the player's activity info, sorted by order_1 and paired with their state entry
 * by template id. Before the rows are built, the table is moved up by the scroll view's height. At
 * the end of the frame, once the table has repositioned, it is moved back down, so the two
 * SetTaskTablePosition calls must stay paired.
 */
using Net.Model;
using System;
using System.Collections.Generic;
using UI;
using UnityEngine;

public class TaskStyleWindowController : MonoBehaviour
{
    private UILabel _lblTaskActivityTime;
    private UILabel _lblTaskActivityDescription;
    private UITable _tableTaskActivityTask;
    private UIPanel _panelScrollView;

    private UnityEngine.Object _taskItemObj;

    public SingleActiveData activityData;

    public List<ActivityStateInfo> activityStateList;

    public void InitUI()
    {
        this._lblTaskActivityTime = transform.Find("ActivityTime/lblTimeDes").GetComponent<UILabel>();
        this._lblTaskActivityDescription = transform.Find("ActivityContent/lblActivityDes").GetComponent<UILabel>();
        this._tableTaskActivityTask = transform.Find("ActivityTask/Scroll View/Table").GetComponent<UITable>();
        this._panelScrollView = transform.Find("ActivityTask/Scroll View").GetComponent<UIPanel>();
        // The panel stays hidden until a tab of this style calls ShowWindow.
        this.gameObject.SetActive(false);

        this._taskItemObj = GameSystem.Instance.UIController.LobbyController.MainMenuController.ActivityCenterWindowController.GetGameParam("ActivityTaskItem");
    }

    public void ShowWindow()
    {
        this.gameObject.SetActive(true);
        this._lblTaskActivityTime.text = activityData.ExtraData.activity_time_des;
        this._lblTaskActivityDescription.text = activityData.ExtraData.activity_des;
        UpdateTaskList();
    }

    private void UpdateTaskList()
    {
        // Removes the rows left from the previously shown activity before rebuilding.
        _tableTaskActivityTask.ClearChilddren();

        SetTaskTablePosition(false);

        t_activity_templete[] t_activity_templete_Arr = GameSystem.Instance.ResourseManager.BaseData.t_activity_templete_List.FindAll(p => p.activity_group == activityData.BaseData.activity_group);
        
        List<SingleActiveData> taskDataList = GameSystem.Instance.PlayerInfo.PlayerActivityInfo.SelectActivityNeedToShowByTemplete(t_activity_templete_Arr);

        taskDataList.SortByCustom((x, y) => x.ExtraData.order_1.CompareTo(y.ExtraData.order_1));

        for (int i = 0; i < taskDataList.Count; i++)
        {
            ActivityStateInfo activityState = activityStateList.Find(p => p.ActivityTempleteID == taskDataList[i].BaseData.id);

            // Claimed tasks are hidden, and so is a task without a state entry, which has no row.
            if (activityState == null || activityState.State == ActivityState.Complete)
            {
                continue;
            }

            GameObject taskItem = UnityEngine.Object.Instantiate(_taskItemObj) as GameObject;

            taskItem.transform.parent = _tableTaskActivityTask.transform;
            taskItem.transform.localPosition = Vector3.zero;
            taskItem.transform.localScale = Vector3.one;

            ActivityTaskItemController taskController = taskItem.AddComponent<ActivityTaskItemController>();
            taskController.activityData = taskDataList[i];
            taskController.activityStateInfo = activityState;
            taskController.InitData();
        }

        // Waiting for the end of the frame lets the new rows exist before the table repositions.
        // The callback then undoes the height offset applied above.
        GameSystem.Instance.GameBaseController.WaitForEndOfFame(() =>
        {
            _tableTaskActivityTask.BeginReposition2(() =>
            {
                SetTaskTablePosition(true);
            });
        });
    }

    private void SetTaskTablePosition(bool isShow)
    {
        if (isShow)
        {
            // Works on world position and the panel's view height. For example, a view height of
            // 400 moves the table up 400 before the rebuild and down 400 afterwards, which returns
            // it to its starting height.
            _tableTaskActivityTask.transform.position = new Vector3(_tableTaskActivityTask.transform.position.x, _tableTaskActivityTask.transform.position.y - _panelScrollView.GetViewSize().y, 0);
        }
        else
        {
            _tableTaskActivityTask.transform.position = new Vector3(_tableTaskActivityTask.transform.position.x, _tableTaskActivityTask.transform.position.y + _panelScrollView.GetViewSize().y, 0);
        }
    }
}
