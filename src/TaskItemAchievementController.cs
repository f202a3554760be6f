/*
 * Fills one achievement row from info and the matching t_achievement_templete. It shows the name
 * and description with "##" replaced by the threshold, a progress bar, a claim button and one icon
 * per reward. Init caches the child widgets by path and then calls initData, so info must be
 * assigned before Init runs; if info is null or no template matches, the widgets keep their prefab
 * contents. GetAwardInfoList parses the rewards from two text fields, CreateTableItemPrefab
 * instantiates their icons, and the table lays them out once at the end. Clicking claim shows the
 * waiting overlay, logs an analytics event and sends CsReceiveAchievementReward.
 */
using System;
using System.Collections.Generic;
using Model.Achievement;
using Net.Model;
using UnityEngine;

public class TaskItemAchievementController : MonoBehaviour
{
    /// <summary>
    /// Server-side progress and state for this row; initData, receiveItem and SendTalkingDataLog
    /// all read it, so it has to be set before Init.
    /// </summary>
    public AchievementInfo info;

    //UI
    private UILabel _lblTaskName;
    private UILabel _lblTaskDercription;
    private UIProgressBar _progress;
    private UILabel _lblProgress;
    private UITable _awardsTable;
    private UIButton _btnReceive;

    public void Init()
    {
        // Widgets are found by fixed child paths under this object; if a path no longer matches
        // the prefab hierarchy, Find returns null and the chained GetComponent call throws.
        _lblTaskName = transform.Find("LabelTaskName").GetComponent<UILabel>();
        _lblTaskDercription = transform.Find("Description/LabelTaskDes").GetComponent<UILabel>();

        _progress = transform.Find("Progresss/ProgressBar").GetComponent<UIProgressBar>();
        _lblProgress = _progress.transform.Find("LabelCount").GetComponent<UILabel>();
        _awardsTable = transform.Find("Awards/Table").GetComponent<UITable>();
        _btnReceive = transform.Find("BtnReceive").GetComponent<UIButton>();
        _btnReceive.AddTankUIPlaySound(TankUIPlaySound.PlayTrigger.OnClick);
        
        // Runs only after every widget field is cached, because initData writes to all of them.
        initData();
    }


    /// <summary>
    /// 初始化成就任务数据
    /// </summary>
    private void initData()
    {
         
        // Nothing is drawn when info is null, and List.Find yields null when no template has the
        // matching id, which also leaves the row untouched.
        if (info != null)
        {
            //从表格里获取成就任务的模板数据 
            t_achievement_templete achievementTemplate = GameSystem.Instance.ResourseManager.BaseData.t_achievement_templete_List.Find(
                p =>
                {
                    return p.id == info.AchievementTemplateID;
                });

            if (achievementTemplate != null)
            {
                // Both texts substitute the threshold for every "##" placeholder after
                // translation, e.g. threshold 20 turns "Win ## matches" into "Win 20 matches".
                _lblTaskName.text = achievementTemplate.achievement_name.Translate().Replace("##", achievementTemplate.threshold.ToString());;
                _lblTaskDercription.text = achievementTemplate.description.Translate().Replace("##", achievementTemplate.threshold.ToString());

                // Example: CurrentValue 3 and threshold 10 give the label "3/10" and a bar value
                // of 0.3; the float casts keep the division from truncating to 0.
                _lblProgress.text = info.CurrentValue + "/" + achievementTemplate.threshold;
                _progress.value = (float) info.CurrentValue/(float) achievementTemplate.threshold;
                // Unfinished and Receive share one case and hide the button; NoReceive shows it
                // with the highlighted sprite set and wires it to receiveItem.
                switch (info.State)
                {
                    case AchievementState.Unfinished:  //任务未完成的时候
                    case AchievementState.Receive:
                        _btnReceive.gameObject.SetActive(false);
                        _btnReceive.gameObject.SetActive(false);
                        break;
                    case AchievementState.NoReceive:
                        _btnReceive.GetComponent<UISprite>().spriteName = "BtnBox2KaiYellow";
                        _btnReceive.normalSprite = "BtnBox2KaiYellow";
                        _btnReceive.pressedSprite = "BtnBox2KaiYellowPress";
                        _btnReceive.hoverSprite = "BtnBox2KaiYellow";
                        _btnReceive.disabledSprite = "BtnBox2KaiYellow";
                        _btnReceive.gameObject.SetActive(true);
                        // Puts the button in UIEventFilterGroup group 3; EventDelegate.Set then
                        // replaces whatever click handlers the list held with receiveItem.
                        _btnReceive.gameObject.AddComponent<UIEventFilterGroup>().Group = 3;
                        EventDelegate.Set(_btnReceive.onClick,
                          () =>
                          {
                              receiveItem();
                          });

                        break;
                }

                //成就任务奖励
                List<AwardsInfo> achievementAwardsList = new List<AwardsInfo>();
                // Property rewards are added before item rewards, so their icons are instantiated
                // first under the table.
                if (!string.IsNullOrEmpty(achievementTemplate.prop_rewards))
                {
                    List<AwardsInfo> _propAwardInfoList = GetAwardInfoList(achievementTemplate.prop_rewards,
                        AwardType.Property);
                    if (_propAwardInfoList != null)
                    {
                        achievementAwardsList.AddRange(_propAwardInfoList);
                    }
                }
                if (!string.IsNullOrEmpty(achievementTemplate.item_rewards))
                {
                    List<AwardsInfo> _itemAwardInfoList = GetAwardInfoList(achievementTemplate.item_rewards,
                        AwardType.DaoJv);
                    if (_itemAwardInfoList != null)
                    {
                        achievementAwardsList.AddRange(_itemAwardInfoList);
                    }
                }
                // Only reward kinds matched in the switch below produce an icon; any other kind is
                // skipped.
                GameObject item = null;
                for (int i = 0; i < achievementAwardsList.Count; i++)
                {
                    switch (achievementAwardsList[i].AwardType)
                    {
                        case AwardType.Property:
                            // For property rewards TypeID is read as a PlayerAttributeType;
                            // Diamond, Coin, Exp and Honor each get a fixed sprite with the amount
                            // as label, and other attributes get no icon.
                            switch (((PlayerAttributeType) achievementAwardsList[i].TypeID))
                            {
                                case PlayerAttributeType.Diamond:
                                    item = CreateTableItemPrefab(_awardsTable);
                                    item.GetComponent<UISprite>().spriteName = "IconDrill";
                                    item.transform.Find("LabelMoney").GetComponent<UILabel>().text = achievementAwardsList[i].Number.ToString();
                                    break;
                                case PlayerAttributeType.Coin:
                                    item = CreateTableItemPrefab(_awardsTable);
                                    item.GetComponent<UISprite>().spriteName = "IconGold";
                                    item.transform.Find("LabelMoney").GetComponent<UILabel>().text = achievementAwardsList[i].Number.ToString();
                                    break;
                                case PlayerAttributeType.Exp:
                                    item = CreateTableItemPrefab(_awardsTable);
                                    item.GetComponent<UISprite>().spriteName = "IconExp";
                                    item.transform.Find("LabelMoney").GetComponent<UILabel>().text = achievementAwardsList[i].Number.ToString();
                                    break;
                                case PlayerAttributeType.Honor:
                                    item = CreateTableItemPrefab(_awardsTable);
                                    item.GetComponent<UISprite>().spriteName = "IconRongyu";
                                    item.transform.Find("LabelMoney").GetComponent<UILabel>().text = achievementAwardsList[i].Number.ToString();
                                    break;
                                default:
                                    break;
                            }
                            break;
                        case AwardType.DaoJv:
                            {
                                // For DaoJv rewards TypeID is an item template id, and the icon
                                // sprite is that template's res_id.
                                var tempitem = GameSystem.Instance.ResourseManager.BaseData.t_item_templete_List.Find(p => { return p.id == achievementAwardsList[i].TypeID; });
                                item = CreateTableItemPrefab(_awardsTable);
                                item.GetComponent<UISprite>().spriteName = tempitem.res_id;
                                item.transform.Find("LabelMoney").GetComponent<UILabel>().text = achievementAwardsList[i].Number.ToString();
                            }
                            break;
                        default:
                            break;
                    }
                }
                // Called once after all icons are parented, so the table lays them out together.
                _awardsTable.BeginReposition();
            }
        }
    }

    /// <summary>
    /// 领取成就任务奖励
    /// </summary>
    private void receiveItem()
    {
        // The waiting overlay is shown before the request is sent; this class never hides it.
        GameSystem.Instance.UIController.LobbyController.MainMenuController.StartMenuController.WaitLoadingTask.BeginLoading(true);

        SendTalkingDataLog();

        GameSystem.Instance.NetworkProxy.CsReceiveAchievementReward(info.AchievementTemplateID);
    }

    /// <summary>
    /// 数据分析
    /// </summary>
    private void SendTalkingDataLog()
    {
        // Events are bucketed by template id divided by ten with integer division: id 7 gives 0
        // and AchievementTask_One, id 15 gives 1 and AchievementTask_Two, and id 23 gives 2 and
        // sends nothing.
        switch (info.AchievementTemplateID / 10)
        {
            case 0:
                GameSystem.Instance.TalkingDataInteraction.EventInteraction.SendEvent(TalkingDataEvent.AchievementTask_One,
                    TalkDataEventOperation.DaliyTaskID, info.AchievementTemplateID.ToString(),
                    TalkDataEventOperation.IsSucceed, "True");
                break;
            case 1:
                GameSystem.Instance.TalkingDataInteraction.EventInteraction.SendEvent(TalkingDataEvent.AchievementTask_Two,
                     TalkDataEventOperation.DaliyTaskID, info.AchievementTemplateID.ToString(),
                     TalkDataEventOperation.IsSucceed, "True");
                break;
        }
    }

    //生成一个奖励Item
    private GameObject CreateTableItemPrefab(UITable _taskAwardTable)
    {
        // The prefab is looked up on _awardsTable's transform, while the new instance is parented
        // under the table passed in; every caller in this class passes _awardsTable, so both are
        // the same table.
        UnityEngine.Object go = _awardsTable.transform.GetGameParam("DailyTaskAwardsItem");
        GameObject item = UnityEngine.Object.Instantiate(go) as GameObject;
        item.transform.parent = _taskAwardTable.transform;
        // Resetting local position, rotation and scale after reparenting keeps the item at the
        // table origin with unit scale until BeginReposition places it.
        item.transform.localPosition = Vector3.zero;
        item.transform.localRotation = Quaternion.identity;
        item.transform.localScale = Vector3.one;
        return item;
    }


    List<AwardsInfo> GetAwardInfoList(string rewardsStr, AwardType type)
    {
        List<AwardsInfo> tempList = new List<AwardsInfo>();
        // Null or empty text returns null rather than an empty list; initData checks both the
        // input and the result before adding.
        if (string.IsNullOrEmpty(rewardsStr))
        {
            return null;
        }

        // Segments are split by '|' and each segment by ','; field 0 is TypeID and field 1 is
        // Number, e.g. "3,500|4,20" gives (3, 500) and (4, 20). Each segment needs at least two
        // integer fields, since Convert.ToInt32 throws on non-numeric text.
        string[] _rewardArray = rewardsStr.Split(new char[] { '|' });
        if (_rewardArray != null)
        {
            for (int i = 0; i < _rewardArray.Length; i++)
            {
                string[] _propArray = _rewardArray[i].Split(new char[] { ',' });
                if (_propArray != null)
                {
                    AwardsInfo propItemInfo = new AwardsInfo()
                    {
                        AwardType = type,
                        Number = Convert.ToInt32(_propArray[1]),
                        TypeID = Convert.ToInt32(_propArray[0]),
                    };
                    tempList.Add(propItemInfo);
                }
            }
        }

        return tempList;
    }
}
