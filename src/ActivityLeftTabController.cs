/*
 * Drives one tab button in the activity center's left list. InitData runs after the owning window
 * sets activityData, activityStateList and index. It looks up the child widgets, shows the title,
 * sets the tag and the notice dot, and binds the click to ShowWindow. ShowWindow runs both on a
 * click and through Selected, and it works through the activity center window. It highlights the
 * tabs of this activity_group, hides all three detail panels and records this tab as the current
 * one. It then passes its data and state list to the panel that matches show_type and shows that
 * panel.
 */
using Net.Model;
using System.Collections.Generic;
using UnityEngine;

public class ActivityLeftTabController : MonoBehaviour
{
    public SingleActiveData activityData;

    public List<ActivityStateInfo> activityStateList;

    /// <summary>
    /// 属于第几个位置
    /// </summary>
    public int index;

    private Transform _transNewMessageNotice;

    /// <summary>
    /// 当前的标签按钮
    /// </summary>
    private UIButton _curTabButtom;

    private UISprite _spActivityTag;

    private UILabel _lblTabName;

    public void InitData()
    {
        this._transNewMessageNotice = this.transform.Find("spActivityNotice");

        this._spActivityTag = transform.Find("spActivityTag").GetComponent<UISprite>();
        // The tag is hidden by default. SetTag turns it on only for Hot and New, so any other tips
        // value leaves it hidden.
        this._spActivityTag.gameObject.SetActive(false);

        this._lblTabName = transform.Find("Label").GetComponent<UILabel>();
        this._lblTabName.text = activityData.ExtraData.activity_title;

        this._curTabButtom = GetComponent<UIButton>();
        // Set replaces any earlier handler, so calling InitData again still leaves a single click
        // handler.
        EventDelegate.Set(this._curTabButtom.onClick, ShowWindow);

        SetTag();

        SetNotice();
    }

    public void Selected()
    {
        this.ShowWindow();
    }

    private void ShowWindow()
    {
        GameSystem.Instance.UIController.LobbyController.MainMenuController.ActivityCenterWindowController.UpdateTabState(activityData.BaseData.activity_group);
        // Every panel is hidden before one is shown, so only the chosen style is visible. A
        // show_type of None or an unknown value therefore leaves the detail area empty.
        GameSystem.Instance.UIController.LobbyController.MainMenuController.ActivityCenterWindowController.ResetWindow();

        // Stores this tab's index so that a later refresh selects the same tab again.
        GameSystem.Instance.UIController.LobbyController.MainMenuController.ActivityCenterWindowController.SetCurSelectItem(this);

        switch ((ActivityPanelStyle)activityData.ExtraData.show_type)
        {
            case ActivityPanelStyle.None:
                break;
            case ActivityPanelStyle.TaskStyle:
                // The panel reads activityData and activityStateList inside ShowWindow, so both
                // must be assigned before that call.
                GameSystem.Instance.UIController.LobbyController.MainMenuController.ActivityCenterWindowController.taskActivityController.activityData = activityData;
                GameSystem.Instance.UIController.LobbyController.MainMenuController.ActivityCenterWindowController.taskActivityController.activityStateList = this.activityStateList;
                GameSystem.Instance.UIController.LobbyController.MainMenuController.ActivityCenterWindowController.taskActivityController.ShowWindow();
                break;
            case ActivityPanelStyle.TextStyle:
                GameSystem.Instance.UIController.LobbyController.MainMenuController.ActivityCenterWindowController.textActivityController.activityData = activityData;
                GameSystem.Instance.UIController.LobbyController.MainMenuController.ActivityCenterWindowController.textActivityController.activityStateList = this.activityStateList;
                GameSystem.Instance.UIController.LobbyController.MainMenuController.ActivityCenterWindowController.textActivityController.ShowWindow();
                break;
            case ActivityPanelStyle.OilStyle:
                GameSystem.Instance.UIController.LobbyController.MainMenuController.ActivityCenterWindowController.oilActivityController.activityData = activityData;
                GameSystem.Instance.UIController.LobbyController.MainMenuController.ActivityCenterWindowController.oilActivityController.activityStateList = this.activityStateList;
                GameSystem.Instance.UIController.LobbyController.MainMenuController.ActivityCenterWindowController.oilActivityController.ShowWindow();
                break;
            default:
                break;
        }
    }
    private void SetTag()
    {
        switch ((ActivityLeftTabTagType)activityData.ExtraData.tips)
        {
            case ActivityLeftTabTagType.None:
                break;
            case ActivityLeftTabTagType.Hot:
                 this._spActivityTag.gameObject.SetActive(true);
                 this._spActivityTag.spriteName = "huodongzhongxin_hot";
                break;
            case ActivityLeftTabTagType.New:
                  this._spActivityTag.gameObject.SetActive(true);
                  this._spActivityTag.spriteName = "huodongzhongxin_new";
                break;
            default:
                break;
        }
    }

    public void SetClickState(bool isClick)
    {
        if (isClick)
        {
            // Selection changes only the button's normal sprite. UpdateTabState sets this on every
            // tab.
            _curTabButtom.normalSprite = "ZuoCeBianQian_XuanZhong";
        }
        else
        {
            _curTabButtom.normalSprite = "ZuoCeBianQian_WeiXuan";
        }
    }

    public void SetNotice()
    {
        // For text-style tabs the method returns without touching the dot, so the dot keeps the
        // prefab's own active state.
        if ((ActivityPanelStyle)activityData.ExtraData.show_type == ActivityPanelStyle.TextStyle)
        {
            return;
        }

        // The dot shows when any state entry in the group is TiaoJianReach. That is the same state
        // that enables the claim buttons in the task rows and oil slots.
        ActivityStateInfo activityStateInfo = activityStateList.Find(p => p.State == ActivityState.TiaoJianReach);
        if (activityStateInfo != null)
        {
            _transNewMessageNotice.gameObject.SetActive(true);
        }
        else
        {
            _transNewMessageNotice.gameObject.SetActive(false);
        }
    }
}
