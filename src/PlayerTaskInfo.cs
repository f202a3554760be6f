/*
 * Keeps the player's daily tasks and achievements as the server reports them, and turns template
 * reward strings into award entries. The handlers check the reply's success flag and update a list
 * or counter. They call ReceiveDailyTaskInfoCallBack or ReceiveAchievementInfoCallBack only while
 * DailyTaskController shows the matching tab, and some also call ShowTaskNewMessage when a
 * NoReceive entry appears. The two reward handlers close the start menu loading indicator first,
 * build awards with getAwardInfoList and show them in the awards window. Daily tasks are split
 * over two lists by template task_id, and later messages search those lists by DailyTaskID.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Net.Model;
using System.Linq;
using System;

/// <summary>
/// 玩家任务信息
/// </summary>
public class PlayerTaskInfo
{

    public PlayerTaskInfo() { }

    /// <summary>
    /// Refreshes the daily tab; the handlers call it only while that tab is current.
    /// </summary>
    public Action ReceiveDailyTaskInfoCallBack;

    public Action ReceiveAchievementInfoCallBack;

    /// <summary>
    /// Called when a daily task or achievement in the NoReceive state is found.
    /// </summary>
    public Action ShowTaskNewMessage;

    //每日任务集合
    public List<DailyTaskInfo> ListDailyTaskInfo = new List<DailyTaskInfo>();
    //剩余次数
    public List<DailyTaskInfo> LeftDailyTaskInfoList = new List<DailyTaskInfo>();

    public List<AchievementInfo> ListAchievementInfo = new List<AchievementInfo>();

    //完成总数量
    public int CompleteNumber { get; set; }

    /// <summary>
    /// 服务器返回每日任务的基本信息
    /// </summary>
    /// <param name="taskInfo"></param>
    public void ReceiveDailyTaskInfo(ScDailyTasksInfo taskInfo)
    {
        if (taskInfo.IsSuccess)
        {
            // Both lists are rebuilt from scratch on each full update; entries with no matching
            // template are dropped.
            ListDailyTaskInfo.Clear();
            LeftDailyTaskInfoList.Clear();
            CompleteNumber = taskInfo.CompleteNumber;
            foreach (DailyTaskInfo item in taskInfo.ListDailyTaskInfo)
            {
                t_daily_quest_templete templete = GameSystem.Instance.ResourseManager.BaseData.t_daily_quest_templete_List.Find(p => p.id == item.DailyTaskID);
                if (templete != null)
                {
                    // Template task_id 3001 routes an entry to LeftDailyTaskInfoList; every other
                    // task_id goes to ListDailyTaskInfo.
                    if (templete.task_id == 3001) //剩余次数
                    {
                        LeftDailyTaskInfoList.Add(item);
                    }
                    else
                    {
                        ListDailyTaskInfo.Add(item);
                    }
                }
            }

            // Only this list is reordered, by ascending DailyTaskID, and ToList assigns a new list
            // object; ListDailyTaskInfo keeps the server's order.
            LeftDailyTaskInfoList = LeftDailyTaskInfoList.SortByCustom(
                (x, y) => { return x.DailyTaskID.CompareTo(y.DailyTaskID); }
            ).ToList();

            // Only ListDailyTaskInfo is checked for NoReceive entries here.
            if (ListDailyTaskInfo.Exists(p => p.DailyTaskState == DailyTaskState.NoReceive) && ShowTaskNewMessage != null)
            {
                ShowTaskNewMessage.Invoke();
            }

            if (ReceiveDailyTaskInfoCallBack != null && GameSystem.Instance.UIController.LobbyController.MainMenuController.DailyTaskController.TabType == TaskTabType.DailyTaskTab)
            {
                ReceiveDailyTaskInfoCallBack.Invoke();
            }
        }
        else
        {
            Logger.Log("服务器发送每日任务详细情况失败！");
        }
    }

    /// <summary>
    /// 服务器返回每日任务的状态
    /// </summary>
    /// <param name="change"></param>
    public void ReceiveDailyTasksStateChange(ScDailyTasksStateChange change)
    {
        if (change.IsSuccess)
        {
            // The normal list is searched first, then the remaining-count list. If neither holds
            // the ID, only the completed count is kept.
            DailyTaskInfo dailyTask = ListDailyTaskInfo.Find(p => p.DailyTaskID == change.TaskId);
            if (dailyTask == null)
            {
                dailyTask = LeftDailyTaskInfoList.Find(p => p.DailyTaskID == change.TaskId);
            }

            if (dailyTask != null)
            {
                dailyTask.CurrentValue = change.CurrentValue;

                // The server's integer state is cast directly to DailyTaskState.
                dailyTask.DailyTaskState = (DailyTaskState)change.TaskState;
            }
            // The completed count is updated even when no task matched.
            CompleteNumber = change.CurrentCompletedTaskNum;
            // With a callback set, the daily tab is refreshed. Without one, a task that has just
            // become NoReceive while in the lobby updates the activity button's count through
            // ShowTaskOkCount instead.
            if (ReceiveDailyTaskInfoCallBack != null)
            {
                if (GameSystem.Instance.UIController.LobbyController.MainMenuController.DailyTaskController.TabType == TaskTabType.DailyTaskTab)
                {
                    ReceiveDailyTaskInfoCallBack.Invoke();
                }
            }
            else
            {
                if (dailyTask != null && dailyTask.DailyTaskState == DailyTaskState.NoReceive && GameSystem.Instance.CurrentGameState == GameState.Lobby)
                {
                    GameSystem.Instance.UIController.LobbyController.MainMenuController.StartMenuController._huoDongMenuButtonController.ShowTaskOkCount();
                }
            }
        }
        else
        {
            Logger.LogError("Receive daily task status update error!");
        }
    }

    /// <summary>
    /// 获得每日任务奖励
    /// </summary>
    /// <param name="reward"></param>
    public void OnReceiveDailyTasksRewardReturn(ScDailyTasksRewardReturn reward)
    {
        // Closed before the success check, so a failed reply also clears the loading indicator.
        GameSystem.Instance.UIController.LobbyController.MainMenuController.StartMenuController.WaitLoadingTask.EndLoading();
        if (reward.IsSuccess)
        {
            List<AwardsInfo> awardList = new List<AwardsInfo>();
            t_daily_quest_templete daily_Quest = GameSystem.Instance.ResourseManager.BaseData.t_daily_quest_templete_List.Find(p => p.id == reward.RewardId);
            // The VIP row is found by matching its type to the player's VIP level.
            t_vip_templete vip_templeteItem = GameSystem.Instance.ResourseManager.BaseData.t_vip_templete_List.Find(p => p.type == GameSystem.Instance.PlayerInfo.PlayerBaseInfo.VIPLevel);
            if (daily_Quest != null)
            {
				//vip等级每日礼包奖励
				if(daily_Quest.task_type == (int)TaskType.VipTask && vip_templeteItem != null)
				{
					// The VIP per-day reward goes first in the list and is read as items; it is
					// added only for VipTask templates when a VIP row exists.
					awardList.AddRange(getAwardInfoList(vip_templeteItem.reward_per_day,AwardType.DaoJv));
				}
				
                if (!string.IsNullOrEmpty(daily_Quest.prop_rewards))
                {
                    awardList.AddRange(getAwardInfoList(daily_Quest.prop_rewards, AwardType.Property));
                }

                if (!string.IsNullOrEmpty(daily_Quest.item_rewards))
                {
                    awardList.AddRange(getAwardInfoList(daily_Quest.item_rewards, AwardType.DaoJv));
                }
				
                // The awards window opens only when the quest template was found.
                GameSystem.Instance.UIController.LobbyController.MainMenuController.AwardsWindowLobbyController.ShowAwards(awardList, "get_reward".Translate(),null);

            }

            // The same task_id 3001 split used in ReceiveDailyTaskInfo selects the list that holds
            // the claimed task, which is then marked Receive.
            if (daily_Quest.task_id == 3001)
            {
                DailyTaskInfo dailyTask = LeftDailyTaskInfoList.Find(p => p.DailyTaskID == reward.RewardId);
                if (dailyTask != null)
                {
                    dailyTask.DailyTaskState = DailyTaskState.Receive;
                }
            }
            else
            {
                DailyTaskInfo dailyTask = ListDailyTaskInfo.Find(p => p.DailyTaskID == reward.RewardId);
                dailyTask.DailyTaskState = DailyTaskState.Receive;
            }

            if (ReceiveDailyTaskInfoCallBack != null && GameSystem.Instance.UIController.LobbyController.MainMenuController.DailyTaskController.TabType == TaskTabType.DailyTaskTab)
            {
                ReceiveDailyTaskInfoCallBack.Invoke();
            }
        }
        else
        {
            Logger.Log("Receive daily task reward failure!");
        }
    }

    /// <summary>
    /// 服务器返回成就基本信息
    /// </summary>
    /// <param name="info"></param>
    public void ReceiveAchievementInfo(ScAchievementInfo info)
    {
        if (info.IsSucess)
        {
            for (int i = 0; i < info.AchiecementInfoList.Count; i++)
            {
                // Each server entry gets its template's sequence_id before the list is stored.
                t_achievement_templete FindTempleteItem = GameSystem.Instance.ResourseManager.BaseData.t_achievement_templete_List.Find(p => p.id == info.AchiecementInfoList[i].AchievementTemplateID);
                info.AchiecementInfoList[i].SequenceId = FindTempleteItem.sequence_id;

            }
            // The server's list object replaces the stored list; nothing is merged.
            ListAchievementInfo = info.AchiecementInfoList;

            if (ReceiveAchievementInfoCallBack != null && GameSystem.Instance.UIController.LobbyController.MainMenuController.DailyTaskController.TabType == TaskTabType.AchievementTab)
            {
                ReceiveAchievementInfoCallBack.Invoke();
            }

            // Any entry still in NoReceive raises the new-message notice.
            IEnumerable<AchievementInfo> infoList = info.AchiecementInfoList.Where(p => p.State == AchievementState.NoReceive);

            if (infoList != null && infoList.Count() > 0)
            {
                if (ShowTaskNewMessage != null)
                {
                    ShowTaskNewMessage.Invoke();
                }
            }

        }
        else
        {
            Logger.LogError("Cound not receive achievement infomation!");
        }
    }

    /// <summary>
    /// 服务器返回成就状态更改
    /// </summary>
    /// <param name="info"></param>
    public void ReceiveAchievementStateChange(ScAchievementState info)
    {
        if (info.IsSucess)
        {
            // Matched by AchievementTemplateID; an ID not in the list only logs.
            AchievementInfo achievement = ListAchievementInfo.Find(p => p.AchievementTemplateID == info.AchiecementInfo.AchievementTemplateID);
            if (achievement != null)
            {
                achievement.CurrentValue = info.AchiecementInfo.CurrentValue;
                achievement.State = info.AchiecementInfo.State;

                // The popup is raised only for an achievement that turns NoReceive while the game
                // is in the lobby.
                if (info.AchiecementInfo.State == AchievementState.NoReceive && GameSystem.Instance.CurrentGameState == GameState.Lobby)
                {
                    t_achievement_templete achi_TempleteItem = GameSystem.Instance.ResourseManager.BaseData.t_achievement_templete_List.Find(p => p.id == info.AchiecementInfo.AchievementTemplateID);
                    if (achi_TempleteItem != null)
                    {
                        // Both template texts are translated, then every "##" is replaced by
                        // threshold; for example, "Win ## battles" with threshold 10 becomes "Win
                        // 10 battles".
                        GameSystem.Instance.UIController.LobbyController.MainMenuController.AchievementTipController.PopupAchievementWindow(
        achi_TempleteItem.achievement_name.Translate().Replace("##", achi_TempleteItem.threshold.ToString()),
                             achi_TempleteItem.description.Translate().Replace("##", achi_TempleteItem.threshold.ToString()));

                        if (ShowTaskNewMessage != null)
                        {
                            ShowTaskNewMessage.Invoke();
                        }
                    }
                }

                if (ReceiveAchievementInfoCallBack != null && GameSystem.Instance.UIController.LobbyController.MainMenuController.DailyTaskController.TabType == TaskTabType.AchievementTab)
                {
                    ReceiveAchievementInfoCallBack.Invoke();
                }
            }
            else
            {
                Logger.Log("Achievement infomation is null!");
            }
        }
        else
        {
            Logger.Log("Receive achievement state change error!");
        }
    }

    /// <summary>
    /// 领取成就返回
    /// </summary>
    /// <param name="info"></param>
    public void ReceiveAchievementReward(ScOnRecevieAchievementReward info)
    {
        GameSystem.Instance.UIController.LobbyController.MainMenuController.StartMenuController.WaitLoadingTask.EndLoading();
        if (info.IsSucess)
        {

            // The claimed achievement leaves the list; a follow-up entry may be added below.
            AchievementInfo achievement = ListAchievementInfo.Find(p => p.AchievementTemplateID == info.ReceiveID);
            if (achievement != null)
            {
                ListAchievementInfo.Remove(achievement);
            }

            t_achievement_templete achi_TempleteItem = GameSystem.Instance.ResourseManager.BaseData.t_achievement_templete_List.Find(p => p.id == info.ReceiveID);
            if (achi_TempleteItem != null)
            {
                // getAwardInfoList returns an empty list for a null or empty string, so either
                // reward column may be blank; properties come before items.
                List<AwardsInfo> awardList = getAwardInfoList(achi_TempleteItem.prop_rewards, AwardType.Property);

                awardList.AddRange(getAwardInfoList(achi_TempleteItem.item_rewards, AwardType.DaoJv));

                GameSystem.Instance.UIController.LobbyController.MainMenuController.AwardsWindowLobbyController.ShowAwards(awardList, "get_reward".Translate(), null);
            }

            // An ID of -1 means the reply carries no follow-up achievement.
            if (info.AchiecementInfo.AchievementTemplateID != -1)
            {

                t_achievement_templete FindTempleteItem = GameSystem.Instance.ResourseManager.BaseData.t_achievement_templete_List.Find(p => p.id == info.AchiecementInfo.AchievementTemplateID);
                info.AchiecementInfo.SequenceId = FindTempleteItem.sequence_id;

                ListAchievementInfo.Add(info.AchiecementInfo);

                // The list is re-sorted by ascending AchievementTemplateID, not by SequenceId, and
                // ToList assigns a new list object.
                ListAchievementInfo = ListAchievementInfo.SortByCustom(
                    (x, y) => { return x.AchievementTemplateID.CompareTo(y.AchievementTemplateID); }
                ).ToList();

                if (info.AchiecementInfo.State == AchievementState.NoReceive)
                {
                    if (ShowTaskNewMessage != null)
                    {
                        ShowTaskNewMessage.Invoke();
                    }
                }
            }

            if (ReceiveAchievementInfoCallBack != null && GameSystem.Instance.UIController.LobbyController.MainMenuController.DailyTaskController.TabType == TaskTabType.AchievementTab)
            {
                ReceiveAchievementInfoCallBack.Invoke();
            }
        }
        else
        {
            Logger.LogError("Receive achievement reward failure!");
        }
    }

    /// <summary>
    /// Parses "typeId,count|typeId,count" into awards of one AwardType; for example, "5,200|7,1"
    /// gives TypeID 5 with Number 200 and TypeID 7 with Number 1. Null or empty input returns an
    /// empty list.
    /// </summary>
    private List<AwardsInfo> getAwardInfoList(string str, AwardType type)
    {
        List<AwardsInfo> list = new List<AwardsInfo>();
        if (!string.IsNullOrEmpty(str))
        {
            String[] parr = getAwardArr(str);
            AwardsInfo info = null;
            if (parr != null)
            {
                foreach (string p in parr)
                {
                    String[] att = p.Split(',');
                    // An entry that fails to parse is logged and skipped.
                    try
                    {
                        info = new AwardsInfo() { AwardType = type, Number = Convert.ToInt32(att[1]), TypeID = Convert.ToInt32(att[0]) };
                    }
                    catch
                    {
                        Debug.LogError(p);
                        continue;
                    }
                    list.Add(info);
                }
            }
        }
        return list;
    }

    /// <summary>
    /// Null input returns null; any other string is split on '|'.
    /// </summary>
    private string[] getAwardArr(string str)
    {
        if (str != null)
        {
            return str.Split('|');
        }
        return null;
    }

    /// <summary>
    /// Reads the month card daily reward parameter, made of "type,count" entries joined by '|', and
    /// returns the count text of the Diamond entry. If several entries match, the last one wins;
    /// "0" is returned when none matches.
    /// </summary>
    public string GetMonthCardDiamondNum()
    {
        string str = GameSystem.Instance.ResourseManager.GetGameParamStringValue("month_card_per_day_reward");
        string[] arr = str.Split('|');

        string num = "0";

        for (int i = 0; i < arr.Length; i++)
        {
            string[] itemAttributes = arr[i].Split(',');
            // In the default unchecked context the parsed int is cast through byte, so only its
            // low 8 bits are kept; for example, 257 becomes 1.
            FighterPropsType type = (FighterPropsType)((byte)int.Parse(itemAttributes[0]));
            //钻石
            if (type == FighterPropsType.Diamond)
            {
                // The count is returned as raw text, not parsed as a number.
                num = itemAttributes[1];
            }
        }
        return num;
    }

    /// <summary>
    /// Uses the same parsing as GetMonthCardDiamondNum and returns the Honor entry's count text, or
    /// "0" when none matches.
    /// </summary>
    public string GetMonthCardHonorNum()
    {
        string str = GameSystem.Instance.ResourseManager.GetGameParamStringValue("month_card_per_day_reward");
        string[] arr = str.Split('|');

        string num = "0";

        for (int i = 0; i < arr.Length; i++)
        {
            string[] itemAttributes = arr[i].Split(',');
            FighterPropsType type = (FighterPropsType)((byte)int.Parse(itemAttributes[0]));
            if (type == FighterPropsType.Honor)
            {
                num = itemAttributes[1];
            }
        }
        return num;
    }
}
