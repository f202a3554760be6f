/*
 * Builds the activity center screen. On initialization it finds its child transforms, attaches a
 * controller to each of the task, text and oil detail panels, and loads the tab and task-item
 * prefabs. Each time the screen is navigated to, it rebuilds the left tab list from activity
 * templates whose is_show is 1, filters them through the player's activity info, orders them by
 * order_0 and keeps the first activity of each activity_group. It then selects the remembered tab,
 * which shows that tab's detail panel, and hooks RefreshWindow to OnActivityCenterChanged so that
 * later changes rebuild the list and select again. Leaving the screen hides all three panels and
 * clears that callback.
 */
using Net.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using UI;
using UnityEngine;

public class ActivityCenterWindow : LobbyMenuBase
{
    private List<ActivityLeftTabController> leftTabList = new List<ActivityLeftTabController>();

    /// <summary>
    /// Position of the last selected tab in leftTabList. SetCurSelectItem writes it and SelectItem
    /// reads it. It is kept across list rebuilds, so it can point past the end of a shorter new
    /// list.
    /// </summary>
    public int _curSelectItemIndex = 0;

    private UIButton _btnBack;

    private Transform _transActivityTabList;

    private UIGrid _gdActivityTabList;

    private Transform _transActivityDetailPanel;

    private Transform _transTaskStyle;
    private Transform _transTextStyle;
    private Transform _transOilStyle;

    private UnityEngine.Object _activityTaskItemObj;
    private UnityEngine.Object _btnActivityTabObj;

    public TaskStyleWindowController taskActivityController;
    public TextStyleWindowController textActivityController;
    public OilStyleWindowController oilActivityController;

    public override void OnInitMenu()
    {
        base.OnInitMenu();

        this._btnBack = base.transform.Find("Window/BtnBack").GetComponent<UIButton>();
        EventDelegate.Set(this._btnBack.onClick, delegate
        {
            GameSystem.Instance.UIController.LobbyController.MainMenuController.GoBack();
        });

        this._transActivityTabList = base.transform.Find("Window/LeftMenu/Scroll View");
        this._gdActivityTabList = _transActivityTabList.Find("TabGrid").GetComponent<UIGrid>();

        this._transActivityDetailPanel= base.transform.Find("Window/ActivityDetails/Details");
        this._transTaskStyle = _transActivityDetailPanel.Find("TaskStyle");
        this.taskActivityController = _transTaskStyle.gameObject.AddComponent<TaskStyleWindowController>();
        this.taskActivityController.InitUI();

        this._transTextStyle = _transActivityDetailPanel.Find("TextStyle");
        this.textActivityController = _transTextStyle.gameObject.AddComponent<TextStyleWindowController>();
        this.textActivityController.InitUI();

        this._transOilStyle = _transActivityDetailPanel.Find("OilStyle");
        this.oilActivityController = _transOilStyle.gameObject.AddComponent<OilStyleWindowController>();
        this.oilActivityController.InitUI();

        this._activityTaskItemObj = this.GetGameParam("ActivityTaskItem");
        // The tab prefab is cloned once for each tab in InitActivityListAndShow.
        this._btnActivityTabObj = this.GetGameParam("BtnActivityTab");

    }

    public override void OnNavigatedTo(NavigationEventArgs navigateFromArgs)
    {
        base.OnNavigatedTo(navigateFromArgs);

        //设置显示列表
        InitActivityListAndShow();

        // This must run after the list is built because it indexes leftTabList. It raises the
        // chosen tab's ShowWindow, which hides every panel and then shows the matching one.
        SelectItem();

        GameSystem.Instance.UIController.LobbyController.MainMenuController.SetGoBackButtonVisualization(false);

        // The callback is assigned, not added, so only this window listens. OnNavigatedFrom sets
        // it back to null.
        GameSystem.Instance.PlayerInfo.PlayerActivityInfo.OnActivityCenterChanged = () => { RefreshWindow(); };
    }

    public override void OnNavigatedFrom(NavigationEventArgs navigateToArgs)
    {
        base.OnNavigatedFrom(navigateToArgs);

        ResetWindow();

        GameSystem.Instance.PlayerInfo.PlayerActivityInfo.OnActivityCenterChanged = null; 
    }

    private void InitActivityListAndShow()
    {
        // The old tab objects and their controllers are both discarded, so a refresh does not
        // create duplicate tabs.
        this._gdActivityTabList.ClearChilddren();

        this.leftTabList.Clear();

        List<SingleActiveData> openActivityList = GameSystem.Instance.PlayerInfo.PlayerActivityInfo.SelectActivityNeedToShowByNewTemplete(GameSystem.Instance.ResourseManager.BaseData.t_activity_new_templete_List.FindAll(p => p.is_show == 1));

        openActivityList.SortByCustom((x, y) => x.ExtraData.order_0.CompareTo(y.ExtraData.order_0));

        foreach (SingleActiveData activeInfo in openActivityList)
        {
            // Only the first activity of each activity_group, in order_0 order, gets a tab. For
            // example, order_0 values 1, 2 and 3 in groups A, A and B give two tabs, built from
            // the activities with order 1 and order 3.
            if (leftTabList.Find(p => p.activityData.BaseData.activity_group == activeInfo.BaseData.activity_group) != null)
            {
                continue;
            }
            GameObject btnActivityTab = (GameObject)UnityEngine.Object.Instantiate(_btnActivityTabObj);

            btnActivityTab.transform.parent = _gdActivityTabList.transform;
            btnActivityTab.transform.localPosition = Vector3.zero;
            btnActivityTab.transform.localScale = Vector3.one;

            ActivityLeftTabController leftTabController = btnActivityTab.AddComponent<ActivityLeftTabController>();
            leftTabController.activityData = activeInfo;
            // The tab receives every state entry of its group, not only the entry for this one
            // activity. The task and oil panels later use this list to build their rows and slots.
            leftTabController.activityStateList = GameSystem.Instance.PlayerInfo.PlayerActivityInfo.ActivityStateInfoList.FindAll(p => p.ActivityGroup == (AvtivityGroupType)(activeInfo.BaseData.activity_group));
            // The count is read before Add, so index equals the tab's position in leftTabList,
            // starting at 0.
            leftTabController.index = this.leftTabList.Count;

            leftTabController.InitData();

            leftTabList.Add(leftTabController);
        }

        _gdActivityTabList.BeginReposition();
    }



    /// <summary>
    /// Every tab in the given activity_group is highlighted and all others cleared.
    /// </summary>
    public void UpdateTabState(int activityGroup)
    {
        for (int i = 0; i < this.leftTabList.Count; i++)
        {
            if (this.leftTabList[i].activityData.BaseData.activity_group == activityGroup)
            {
                leftTabList[i].SetClickState(true);
            }
            else
            {
                leftTabList[i].SetClickState(false);
            }
        }
    }

    private void SelectItem()
    {
        if (leftTabList.Count > 0)
        {
            // When the remembered index is beyond the list, the first tab is used instead. For
            // example, index 3 with only 2 tabs selects tab 0. With no tabs, nothing is selected
            // and the panels keep their current visibility.
            if (_curSelectItemIndex + 1 <= leftTabList.Count)
            {
                leftTabList[_curSelectItemIndex].Selected();
            }
            else
            {
                leftTabList[0].Selected();
            }
        }
    }

    public void SetCurSelectItem(ActivityLeftTabController curSelectItem)
    {
        this._curSelectItemIndex = curSelectItem.index;
    }

    /// <summary>
    /// 相当于在活动进行中服务器发过来新的活动
    /// </summary>
    public void RefreshWindow()
    {
        //更新左侧列表
        InitActivityListAndShow();

        //如果当前正在进行一个活动
        RefreshCurPanel();
    }

    private void RefreshCurPanel()
    {
        SelectItem();
    }

    public void ResetWindow()
    {
        this._transTaskStyle.gameObject.SetActive(false);
        this._transTextStyle.gameObject.SetActive(false);
        this._transOilStyle.gameObject.SetActive(false);
    }
}

/// <summary>
/// Pairs an activity's base template with its display template. The oil panel fills only BaseData.
/// </summary>
public class SingleActiveData
{
    public t_activity_new_templete ExtraData;

    public t_activity_templete BaseData;
}
