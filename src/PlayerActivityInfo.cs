/*
 * Keeps the client's list of activity states and turns server replies into updates of it. Template
 * lists go to the base data manager. Sync replies merge into ActivityStateInfoList by template ID.
 * Reward replies mark an entry Complete and show the parsed rewards. Each handler then fires
 * Action fields so listeners can refresh. The Select methods pair new and base activity templates
 * by shared id, and the multifold check filters the stored list.
 */
using Net.Model;
using System;
using System.Collections.Generic;
using System.Linq;

public class PlayerActivityInfo 
{
    public Action OnUpdateActivityTimeDataCallBack;//在模板数据更新的时候
    public Action OnActivityInfoChanged;//活动数据发生跟新的时候
    public Action ReceiveActivityRewardBack;//当领取奖励完成
    public Action OnActivityCenterChanged;//当活动中心信息发生跟新
    public Action RecevieFrsitRechargeBack;//当首充活动接收的时候
    public Action RecevieActivityCenterStateBack;
    public Action OnSyncActivityBack;//当活动同步的时候

    /// <summary>
    /// OnSyncActivityState updates a matching entry or appends a new one, so each
    /// ActivityTempleteID appears once while entries are added only that way.
    /// </summary>
    public List<ActivityStateInfo> ActivityStateInfoList = new List<ActivityStateInfo>();

    /// <summary>
    /// Each non-null list is pushed item by item into UpdateDataTemplate and a null list is
    /// skipped; the callback fires whatever was given.
    /// </summary>
    public void OnUpdateActivityTimeData(
        List<t_activity_notice_templete> _t_activity_noticeList,
        List<t_time_templete> _t_time_templeteList,
        List<t_activity_new_templete> _t_activity_new_templeteList,
        List<t_activity_templete> t_activity_templete)
    {
        if (_t_activity_noticeList != null)
        {
            foreach (var item in _t_activity_noticeList)
            {
                GameSystem.Instance.ResourseManager.GameBaseDataManager.UpdateDataTemplate(item);
            }
        }

        if (_t_time_templeteList != null)
        {
            foreach (var item in _t_time_templeteList)
            {
                GameSystem.Instance.ResourseManager.GameBaseDataManager.UpdateDataTemplate(item);
            }
        }

        if (_t_activity_new_templeteList != null)
        {
            foreach (var item in _t_activity_new_templeteList)
            {
                GameSystem.Instance.ResourseManager.GameBaseDataManager.UpdateDataTemplate(item);
            }
        }

        if (t_activity_templete != null)
        {
            foreach (var item in t_activity_templete)
            {
                GameSystem.Instance.ResourseManager.GameBaseDataManager.UpdateDataTemplate(item);
            }
        }

        this.OnUpdateActivityTimeDataCallBack.Execute();
    }

    /// <summary>
    /// 领取活动奖励
    /// </summary>
    public void OnReceiveActivityReward(bool isSuccess, int activityTempleteID)
    {
        // Closed first, so the loading indicator ends on both success and failure.
        GameSystem.Instance.UIController.LobbyController.MainMenuController.StartMenuController.WaitLoadingTask.EndLoading();

        if (isSuccess)
        {
            // Supplies the reward strings; if it is missing, no state change or award window
            // happens, but the callbacks below still fire.
            t_activity_templete tempReceiveActivityTemplete = GameSystem.Instance.ResourseManager.BaseData.t_activity_templete_List.Find(p => p.id == activityTempleteID);
            if (tempReceiveActivityTemplete != null)
            {
                ActivityStateInfo receiveActivity = ActivityStateInfoList.Find(p => p.ActivityTempleteID == activityTempleteID);
                // Requires that a synced entry with this ID already exists, as Find yields null
                // otherwise.
                receiveActivity.State = ActivityState.Complete;

                List<AwardsInfo> awardList = new List<AwardsInfo>();
                // Property rewards come first in the window, then item rewards.
                awardList.AddRange(this.getAwardsInfoList(tempReceiveActivityTemplete.prop_reward, AwardType.Property));
                awardList.AddRange(this.getAwardsInfoList(tempReceiveActivityTemplete.item_reward, AwardType.DaoJv));

                if (awardList.Count > 0)
                {
                    GameSystem.Instance.UIController.LobbyController.MainMenuController.AwardsWindowLobbyController.ShowAwards(awardList, Extensions.Translate("get_reward"), null);
                }
            }

            ReceiveActivityRewardBack.Execute();
            OnSyncActivityBack.Execute();
            RecevieFrsitRechargeBack.Execute();
            RecevieActivityCenterStateBack.Execute();
            this.OnActivityCenterChanged.Execute();
        }
        else
        {
            // On failure nothing changes and no callback fires; only a log line is written.
            Logger.Log("Receive reward fail！Activity templete id is " + activityTempleteID);
        }
    }

    /// <summary>
    /// 同步活动信息
    /// </summary>
    public void OnSyncActivityState(List<ActivityStateInfo> infoList)
    {
        // infoList must not be null, since Count is read directly.
        for (int i = 0; i < infoList.Count; i++)
        {
            ActivityStateInfo activityStateItem = infoList[i];

            ActivityStateInfo find = ActivityStateInfoList.Find(p => p.ActivityTempleteID == activityStateItem.ActivityTempleteID);
            if (find != null)
            {
                // Fields are copied onto the existing object rather than replacing it, so
                // references others hold stay current; ActivityTaskDic is shared by reference, not
                // copied.
                find.ActivityTempleteID = activityStateItem.ActivityTempleteID;
                find.ActivityGroup = activityStateItem.ActivityGroup;
                find.ActivityContent = activityStateItem.ActivityContent;
                find.State = activityStateItem.State;
                find.ActivityMathchMode = activityStateItem.ActivityMathchMode;
                find.ActivityNoticeTemplateID = activityStateItem.ActivityNoticeTemplateID;
                find.ActivityTimeTemplateID = activityStateItem.ActivityTimeTemplateID;
                find.ActivityTaskDic = activityStateItem.ActivityTaskDic;
            }
            else
            {
                // The incoming object itself is stored, so a later item in the same list with this
                // ID is merged into it.
                ActivityStateInfoList.Add(activityStateItem);
            }
        }

        // All six callbacks fire once after merging, even for an empty list.
        OnSyncActivityBack.Execute();
        OnActivityInfoChanged.Execute();
        OnUpdateActivityTimeDataCallBack.Execute();
        RecevieFrsitRechargeBack.Execute();
        OnActivityCenterChanged.Execute();
        RecevieActivityCenterStateBack.Execute();
    }

    /// <summary>
    /// Parses strings like "101:5|102:1". It splits on '|', then each part on ':' into TypeID and
    /// Number, giving awards 101 x5 and 102 x1. Null or empty input gives an empty list. A part
    /// with no ':' or with non-numeric text throws.
    /// </summary>
    private List<AwardsInfo> getAwardsInfoList(string strAward, AwardType type)
    {
        List<AwardsInfo> result = new List<AwardsInfo>();

        if (strAward != null && strAward != string.Empty)
        {
            string[] awards = strAward.Split('|');
            AwardsInfo awardsInfo = null;
            for (int i = 0; i < awards.Length; i++)
            {
                string[] awardStrInfo = awards[i].Split(':');
                awardsInfo = new AwardsInfo();
                awardsInfo.AwardType = type;
                awardsInfo.TypeID = int.Parse(awardStrInfo[0]);
                awardsInfo.Number = int.Parse(awardStrInfo[1]);

                result.Add(awardsInfo);
            }
        }

        return result;
    }

    /// <summary>
    /// 检查是否存在有多少两倍活动
    /// </summary>
    public void CheckIsExistMultifoldProfitActivity(MatchMode battleMatchMode, System.Action<List<ActivityStateInfo>> onCheckComplete)
    {
        List<ActivityStateInfo> result = new List<ActivityStateInfo>();
        // Keeps MultifoldProfit entries whose match mode equals the battle's and whose state is
        // TiaoJianReach; the callback runs synchronously, with an empty list when none qualify.
        List<ActivityStateInfo> multifoldProfitList = ActivityStateInfoList.Where(p => p.ActivityGroup == AvtivityGroupType.MultifoldProfit).ToList();
        result = multifoldProfitList.Where(p => p.ActivityMathchMode == battleMatchMode
                                                && p.State == ActivityState.TiaoJianReach).ToList();
        onCheckComplete(result);
    }

    /// <summary>
    /// Returns one entry per input that has a base template with the same id, in input order;
    /// unmatched inputs are logged and left out.
    /// </summary>
    public List<SingleActiveData> SelectActivityNeedToShowByNewTemplete(t_activity_new_templete[] openActivityList)
    {
        List<SingleActiveData> result = new List<SingleActiveData>();
        for (int i = 0; i < openActivityList.Length; i++)
        {
            SingleActiveData singleActiveData = new SingleActiveData();
            singleActiveData.ExtraData = openActivityList[i];
            t_activity_templete tempTemplete = GameSystem.Instance.ResourseManager.BaseData.t_activity_templete_List.Find(p => p.id == openActivityList[i].id);
            if (tempTemplete != null)
            {
                singleActiveData.BaseData = tempTemplete;
                result.Add(singleActiveData);
            }
            else
            {
                UnityEngine.Debug.LogError(string.Format("当前t_activity_new_templete数据在t_activity_templete中找不到对应模板数据，出错ID为{0}!", openActivityList[i].id));
            }
        }

        return result;
    }

    /// <summary>
    /// Same pairing from the base side; a base template with no matching new template is dropped
    /// without a log.
    /// </summary>
    public List<SingleActiveData> SelectActivityNeedToShowByTemplete(t_activity_templete[] openActivityList)
    {
        List<SingleActiveData> result = new List<SingleActiveData>();
        for (int i = 0; i < openActivityList.Length; i++)
        {
            SingleActiveData singleActiveData = new SingleActiveData();
            singleActiveData.BaseData = openActivityList[i];
            t_activity_new_templete temp = GameSystem.Instance.ResourseManager.BaseData.t_activity_new_templete_List.Find(p => p.id == openActivityList[i].id);
            if (temp != null)
            {
                singleActiveData.ExtraData = temp;
                result.Add(singleActiveData);
            }
        }

        return result;
    }
}
