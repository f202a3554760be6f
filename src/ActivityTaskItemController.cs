/*
 * Fills one task row in a task-style activity panel. After the panel sets activityData and
 * activityStateInfo, InitData finds the row's widgets and shows the description. It also sets the
 * claim button from the state, builds the reward icons and writes the progress text. Reward
 * strings are lists of id:count pairs separated by '|'. Property rewards map the id to a sprite
 * through CommonService, and item rewards go through the item template table. The button sends the
 * activity template id to the server with CsReceiveActiveReward.
 */
using Net.Model;
using System;
using UI;
using UnityEngine;

public class ActivityTaskItemController : MonoBehaviour
{
    public SingleActiveData activityData;

    public ActivityStateInfo activityStateInfo;

    private UILabel _lblTaskDescription;
    private UILabel _lblTaskProgress;
    private UIButton _btnRecive;

    private UIGrid _gdReward;

    private UnityEngine.Object _rewardItemObj;

    public void InitData()
    {
        this._lblTaskDescription = transform.Find("lblDescription").GetComponent<UILabel>();
        this._lblTaskProgress = transform.Find("CurState/lblCurTaskState").GetComponent<UILabel>();
        this._btnRecive = transform.Find("Button").GetComponent<UIButton>();
        this._gdReward = transform.Find("Grid").GetComponent<UIGrid>();

        this._lblTaskDescription.text = activityData.ExtraData.activity_detail_0;

        this._rewardItemObj = this.GetGameParam("ActivityTaskRewardItem");

        EventDelegate.Set(this._btnRecive.onClick, this.ReciveReward);

        SetButtonState();

        SetRewardGrid();

        SetTaskProgress();
    }

    private void SetTaskProgress()
    {
        // The first ':'-separated field of activity_paras is the key into ActivityTaskDic. For
        // example, "5:..." looks up key 5. A missing key leaves completedCount at 0, because
        // TryGetValue writes the default value.
        int activityDemandCount = int.Parse(activityData.BaseData.activity_paras.Split(':')[0]);

        int completedCount = 0;

        activityStateInfo.ActivityTaskDic.TryGetValue(activityDemandCount, out completedCount);

        // activity_detail_1 is a format string whose {0} receives the completed count.
        string showText = String.Format(activityData.ExtraData.activity_detail_1, completedCount.ToString());

        this._lblTaskProgress.text = showText;
    }

    private void SetRewardGrid()
    {
        if (!string.IsNullOrEmpty(activityData.BaseData.prop_reward))
        {
            // For example, "1:100|2:50" creates two icons labelled 100 and 50.
            string[] activityPropReward = activityData.BaseData.prop_reward.Split('|');

            for (int i = 0; i < activityPropReward.Length; i++)
            {
                string[] rewardItemInfo = activityPropReward[i].Split(':');

                SetRewardItem(GameSystem.Instance.CommonService.GetRightPropertyRes(int.Parse(rewardItemInfo[0])), int.Parse(rewardItemInfo[1]));
            }
        }

        //道具
        if (!string.IsNullOrEmpty(activityData.BaseData.item_reward))
        {
            string[] activityItemReward = activityData.BaseData.item_reward.Split('|');

            for (int i = 0; i < activityItemReward.Length; i++)
            {
                string[] itemRewardItemInfo = activityItemReward[i].Split(':');

                // Item rewards need the full template: its res_id supplies the icon, and the
                // template is also handed to the info component added below.
                t_item_templete itemInfoTemp = GameSystem.Instance.ResourseManager.BaseData.t_item_templete_List
                    .Find(p => p.id == int.Parse(itemRewardItemInfo[0]));

                GameObject rewardItem = SetRewardItem(itemInfoTemp.res_id, int.Parse(itemRewardItemInfo[1]));

                SkillPropInfoControlloer propControlloer = rewardItem.AddComponent<SkillPropInfoControlloer>();
                propControlloer.itemInfoTemp = itemInfoTemp;

                propControlloer.InitData();
            }
        }

        // The grid is repositioned once, after all icons from both reward strings have been added.
        this._gdReward.BeginReposition();
    }

    /// <summary>
    /// Clones the reward prefab under the grid and sets its sprite and count label. The clone is
    /// returned so that item rewards can attach further components to it.
    /// </summary>
    private GameObject SetRewardItem(string spriteName, int itemNumber)
    {
        GameObject itemObject = UnityEngine.Object.Instantiate(this._rewardItemObj) as GameObject;

        itemObject.transform.parent = this._gdReward.transform;
        itemObject.transform.localScale = Vector3.one;

        itemObject.transform.GetComponent<UISprite>().spriteName = spriteName;
        itemObject.transform.Find("lblCoint").GetComponent<UILabel>().text = itemNumber.ToString();

        return itemObject;
    }

    private void SetButtonState()
    {
        // Only TiaoJianReach makes the row claimable. Every other state grays the button's
        // background and label.
        if (activityStateInfo.State == ActivityState.TiaoJianReach)
        {
            this._btnRecive.transform.Find("Background").GetComponent<UISprite>().color = Color.white;
            this._btnRecive.transform.Find("Label").GetComponent<UILabel>().color = Color.white;
            // Turning the UIButton component on or off controls whether the claim can be pressed.
            // The colors only change how the button looks.
            _btnRecive.enabled = true;
        }
        else
        {
            this._btnRecive.transform.Find("Background").GetComponent<UISprite>().color = Color.gray;
            this._btnRecive.transform.Find("Label").GetComponent<UILabel>().color = Color.gray;
            _btnRecive.enabled = false;
        }
    }

    /// <summary>
    /// C2S领取活动奖励
    /// </summary>
    public void ReciveReward()
    {
        GameSystem.Instance.NetworkProxy.CsReceiveActiveReward(activityStateInfo.ActivityTempleteID);
    }
}
