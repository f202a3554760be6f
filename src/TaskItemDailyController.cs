/*
 * Fills one daily-task row from info and the matching t_daily_quest_templete. It sets a title
 * chosen by task type, a description, a progress bar, reward icons and two buttons, one inside the
 * Progresss group and one inside NoProgress. Init caches widgets by path, shows the Progresss
 * group and calls initData, which switches to the NoProgress group for MouthCard and VipTask
 * tasks. Button labels and handlers follow info.DailyTaskState: claimed tasks get disabled buttons
 * and claimable ones call receiveTaskItem. Unfinished ones go through SetUnFinshedTaskButtonState,
 * which either jumps to a related window or shows a dialog explaining why the mode can't be
 * entered.
 */
using System;
using Net.Model;
using UnityEngine;

public class TaskItemDailyController : MonoBehaviour
{
    #region 成员变量
    //任务ID
    public DailyTaskInfo info;

    //属性
    private UILabel _lblTaskName;
    private UILabel _lblTaskDercription;
    private UIProgressBar _progress;
    private UILabel _lblProgress;
    private UITable _awardsTable;
    private UIButton _btnReceive;//领取奖励
    private UIButton _btnProgressReceive;//任务条下边的领取按钮
    private UILabel _lblProgressReceive;
    private UILabel _lblTaskOpenTime;
    private UILabel _lblProgressTaskOpenTime;
    private UILabel _lblReceiveButton;
    private Transform _transProgress;
    private Transform _transNoProgress;
    private Transform _transNoProgressBg;
    #endregion
    #region 公开方法
    public void Init()
    {
        // Widgets are found by fixed child paths; a path that no longer matches the prefab makes
        // Find return null and the chained GetComponent call throw.
        _lblTaskName = transform.Find("LabelTaskName").GetComponent<UILabel>();
        _lblTaskDercription = transform.Find("Description/LabelTaskDes").GetComponent<UILabel>();
        _transProgress = transform.Find("Progresss");
        _transNoProgress = transform.Find("NoProgress");
        _transNoProgressBg = transform.Find("NoProgress/BgNoProgress");

        _progress = transform.Find("Progresss/ProgressBar").GetComponent<UIProgressBar>();
        _lblProgress = _progress.transform.Find("LabelCount").GetComponent<UILabel>();
        _awardsTable = transform.Find("Awards/Table").GetComponent<UITable>();
        _btnReceive = transform.Find("NoProgress/BtnReceive").GetComponent<UIButton>();
        _lblTaskOpenTime = transform.Find("Progresss/LblTaskNoOpen").GetComponent<UILabel>();
        _btnProgressReceive = transform.Find("Progresss/BtnReceive").GetComponent<UIButton>();
        _lblProgressReceive = _btnProgressReceive.transform.Find("Label").GetComponent<UILabel>();
        _lblProgressTaskOpenTime = transform.Find("NoProgress/LblTaskNoOpen").GetComponent<UILabel>();
        _lblReceiveButton = _btnReceive.transform.Find("Label").GetComponent<UILabel>();

        // Only the Progresss layout starts active; MouthCard and VipTask tasks switch to
        // NoProgress in initData, so exactly one of the two layouts ends up visible.
        _transNoProgress.gameObject.SetActive(false);
        _transProgress.gameObject.SetActive(true);
        _btnReceive.AddTankUIPlaySound(TankUIPlaySound.PlayTrigger.OnClick);
        // initData runs last because it writes to every cached widget and reads info.
        initData();
    }

    #endregion
    #region 私有方法
    /// <summary>
    /// 初始化任务数据
    /// </summary>
    private void initData()
    {
        // Stays null unless the task is a VipTask; only the VipTask description case reads it.
        t_vip_templete _vip_T = null;
        if (info != null)
        {
            //从任务模板表里获取任务的模板数据 
            t_daily_quest_templete taskItemTemplate = GameSystem.Instance.ResourseManager.BaseData.
                t_daily_quest_templete_List.Find(
                p => { return p.id == info.DailyTaskID; });
            if (taskItemTemplate != null)
            {
                //Vip表数据
                if (taskItemTemplate.task_type == (int) TaskType.VipTask)
                {
                    // VIP rows are matched by type against info.CurrentValue, so for this task
                    // type CurrentValue is compared with a VIP type rather than used only as a
                    // progress count.
                    _vip_T = GameSystem.Instance.ResourseManager.BaseData.t_vip_templete_List.Find(
                        p => { return p.type == info.CurrentValue;});
                }
                
                // Both buttons start with the plain sprite set; the state switch below may change
                // them to the highlighted set.
                setIsCanLingquSpriteState(_btnReceive, false);
                setIsCanLingquSpriteState(_btnProgressReceive, false);
                //任务条
                _lblProgress.text = info.CurrentValue + "/" + taskItemTemplate.threshold;
                _progress.value = (float)info.CurrentValue / (float)taskItemTemplate.threshold;
                // Default label key for the NoProgress button; the MouthCard case and the state
                // switch may overwrite it.
                _lblReceiveButton.text = "LingQu".Translate();
                //当任务类型为累积和非累积的时候，显示的描述是不一样的
                switch ((TaskType)taskItemTemplate.task_type)
                {
                    case TaskType.Daily:
                            _lblTaskName.text = "DailyTask".Translate();
                        break;
                    case TaskType.Dekaron:

                        // Accumulating challenge tasks fill the title format with current progress
                        // and threshold, e.g. 2 and 5 go into its first two placeholders.
                        switch ((TaskAccumulationType)taskItemTemplate.accumulation)
                        {
                            case TaskAccumulationType.None: 
                                _lblTaskName.text = "TiaoZhanTask".Translate();
                                break;
                            case TaskAccumulationType.Accumulation:
                                _lblTaskName.text = string.Format("TiaoZhanTask1".Translate(), info.CurrentValue, taskItemTemplate.threshold);
                                break;
                        }
                        break;
                    // Month card tasks switch to the NoProgress layout and label its button with
                    // the "Goto" key.
                    case TaskType.MouthCard:
                        _lblTaskName.text = "DiamondMouthCard".Translate();
                        _lblReceiveButton.text = "Goto".Translate();
                        _transProgress.gameObject.SetActive(false);
                        _transNoProgress.gameObject.SetActive(true);
                        break;
                    // VIP tasks also switch to the NoProgress layout but keep the default button
                    // label until the state switch runs.
                    case TaskType.VipTask:
                        _lblTaskName.text = "LightningTaskTitle".Translate();
                        _transProgress.gameObject.SetActive(false);
                        _transNoProgress.gameObject.SetActive(true);
                        break;
                }
                // A second switch on the same type sets the description; None shares the threshold
                // substitution with Daily and Dekaron.
                switch ((TaskType)taskItemTemplate.task_type)
                {
                    //都显示进度条
                    case TaskType.None:
                    case TaskType.Daily:
                    case TaskType.Dekaron:
                        // Every "#threshold#" in the translated text is replaced, e.g. threshold 5
                        // puts "5" at each placeholder.
                        _lblTaskDercription.text = taskItemTemplate.
                                description.Translate().
                                    Replace("#threshold#", taskItemTemplate.threshold.ToString());
                        break;
                    //显示一个角色图标和描述
                    case TaskType.MouthCard:
                        // While the month card task is unfinished the description shows only the
                        // diamond amount; in any other state the template description is formatted
                        // with the diamond amount and info.CurrentValue.
                        if (info.DailyTaskState == DailyTaskState.Unfinished)
                        {
                            _lblTaskDercription.text = string.Format("ReceivedDiamondDay".Translate(),
                                GameSystem.Instance.PlayerInfo.PlayerTaskInfo.GetMonthCardDiamondNum());
                        }
                        else
                        {
                            _lblTaskDercription.text = string.Format(taskItemTemplate.description.Translate(),
                                GameSystem.Instance.PlayerInfo.PlayerTaskInfo.GetMonthCardDiamondNum(),
                                info.CurrentValue
                                ); 
                        }
                        break;
                    case TaskType.VipTask:
                        // reward_per_day is read as "itemId,amount": e.g. "12,3" shows the icon of
                        // item template 12 with label 3 and puts 3 into the description's second
                        // placeholder. This icon is created before the prop_rewards icons, so it
                        // is parented first.
                        string[] awardAry = _vip_T.reward_per_day.Split(new char[] {','});
                        _lblTaskDercription.text = String.Format("LightningTaskDescription".Translate(), info.CurrentValue,awardAry[1]);
                        GameObject obj = CreateTableItemPrefab(_awardsTable);
                        obj.GetComponent<UISprite>().spriteName = GameSystem.Instance.ResourseManager.BaseData.t_item_templete_List.Find(p =>
                        {
                            return p.id == int.Parse(awardAry[0]);
                        }).res_id;
                        obj.transform.Find("LabelMoney").GetComponent<UILabel>().text = awardAry[1];
                        break;
                }
                // Runs after both type switches, so the state decides the final button labels,
                // visibility and handlers.
                switch (info.DailyTaskState)
                {
                    case DailyTaskState.Unfinished:
                        // SetUnFinshedTaskButtonState sets visibility, labels and handlers; the
                        // two calls after it only restore the plain sprites.
                        SetUnFinshedTaskButtonState(taskItemTemplate);
                        setIsCanLingquSpriteState(_btnReceive, false);
                        setIsCanLingquSpriteState(_btnProgressReceive, false);
                        break;
                    case DailyTaskState.Receive:
                        // Already claimed: both buttons are shown with the AlreadyGet label and
                        // disabled, so UIButton shows the disabled sprite chosen by
                        // setIsCanLingquSpriteState.
                        _btnReceive.gameObject.SetActive(true);
                        setIsCanLingquSpriteState(_btnReceive, true);
                        setIsCanLingquSpriteState(_btnProgressReceive, true);
                        _lblReceiveButton.text = "AlreadyGet".Translate();
                        _btnReceive.isEnabled = false;
                        _btnProgressReceive.gameObject.SetActive(true);
                        _lblProgressReceive.text = "AlreadyGet".Translate();
                        _btnProgressReceive.isEnabled = false;
                        break;
                    case DailyTaskState.NoReceive:
                        _btnReceive.gameObject.SetActive(true);
                        setIsCanLingquSpriteState(_btnReceive, true);
                        setIsCanLingquSpriteState(_btnProgressReceive, true);
                        _lblReceiveButton.text = "get_reward".Translate();
                        // Both buttons join UIEventFilterGroup group 3 and both call
                        // receiveTaskItem; EventDelegate.Set replaces any handler set earlier on
                        // each list.
                        _btnReceive.gameObject.AddComponent<UIEventFilterGroup>().Group = 3;
                        _btnProgressReceive.gameObject.SetActive(true);
                        _lblProgressReceive.text = "get_reward".Translate();
                        _btnProgressReceive.gameObject.AddComponent<UIEventFilterGroup>().Group = 3;
                        EventDelegate.Set(_btnReceive.onClick,
                            () =>
                            {
                                receiveTaskItem();
                            });
                        EventDelegate.Set(_btnProgressReceive.onClick,
                            () =>
                            {
                                receiveTaskItem();
                            });
                        break;
                }
                // prop_rewards holds "type,amount" segments joined by '|'. Field 0 is cast to
                // FighterPropsType and field 1 is shown as written, unparsed, e.g. "1,200|2,5"
                // gives icons labelled 200 and 5 when both types match a case. Types outside the
                // four cases create no icon.
                if (!string.IsNullOrEmpty(taskItemTemplate.prop_rewards))
                {
                    string[] rewardArray = taskItemTemplate.prop_rewards.Split(new char[]{'|'});
                    GameObject item = null;
                    foreach (var reward in rewardArray)
                    {
                        string[] _strArray = reward.Split(new char[] { ',' });
                        switch ((FighterPropsType)Convert.ToInt32(_strArray[0]))
                        {
                            case FighterPropsType.Coin:
                                item = CreateTableItemPrefab(_awardsTable);
                                item.GetComponent<UISprite>().spriteName = "IconGold";
                                item.transform.Find("LabelMoney").GetComponent<UILabel>().text = _strArray[1];
                                break;
                            case FighterPropsType.Diamond:
                                item = CreateTableItemPrefab(_awardsTable);
                                item.GetComponent<UISprite>().spriteName = "IconDrill";
                                item.transform.Find("LabelMoney").GetComponent<UILabel>().text = _strArray[1];
                                break;
                            case FighterPropsType.Experience:
                                item = CreateTableItemPrefab(_awardsTable);
                                item.GetComponent<UISprite>().spriteName = "IconExp";
                                item.transform.Find("LabelMoney").GetComponent<UILabel>().text = _strArray[1];
                                break;
                            case FighterPropsType.Honor:
                                item = CreateTableItemPrefab(_awardsTable);
                                item.GetComponent<UISprite>().spriteName = "IconRongyu";
                                item.transform.Find("LabelMoney").GetComponent<UILabel>().text = _strArray[1];
                                break;
                        }
                    }
                }
                // Lays out all icons, including the VipTask one, in a single pass.
                _awardsTable.BeginReposition();
            }
        }
    }
    /// <summary>
    /// true applies the highlighted sprite set and false the plain set. spriteName is assigned
    /// directly so the look changes at once, while the four state fields decide which sprite the
    /// UIButton shows on later hover, press or disable.
    /// </summary>
    private void setIsCanLingquSpriteState(UIButton sprite,bool isCanLingqu)
    {
        if (isCanLingqu)
        {
            sprite.GetComponent<UISprite>().spriteName = "BtnBox2KaiYellow";
            sprite.normalSprite = "BtnBox2KaiYellow";
            sprite.pressedSprite = "BtnBox2KaiYellowPress";
            sprite.hoverSprite = "BtnBox2KaiYellow";
            sprite.disabledSprite = "BtnBox2KaiYellowPress";
        }
        else
        {
            sprite.GetComponent<UISprite>().spriteName = "BtnBox2Kai";
            sprite.normalSprite = "BtnBox2Kai";
            sprite.pressedSprite = "BtnBox2Guan";
            sprite.hoverSprite = "BtnBox2Kai";
            sprite.disabledSprite = "BtnBox2Guan";
        }
    }

    /// <summary>
    /// 领取任务奖励
    /// </summary>
    private void receiveTaskItem()
    {
        // The waiting overlay is shown before the reward request is sent; this class never hides
        // it.
        GameSystem.Instance.UIController.LobbyController.MainMenuController.StartMenuController.WaitLoadingTask.BeginLoading(true);
        
        SendTalkingDataLog();

        GameSystem.Instance.NetworkProxy.CsDailyTasksReward(info.DailyTaskID);
    }

    /// <summary>
    /// 数据分析
    /// </summary>
    private void SendTalkingDataLog()
    {
        // Looks the template up again because only info is kept; with no match no event is sent.
        var taskItemTemplate = GameSystem.Instance.ResourseManager.BaseData.t_daily_quest_templete_List.Find(
             p => { return p.id == info.DailyTaskID; });

        if (taskItemTemplate != null)
        {
            // Bucketed by DailyTaskID / 10 with integer division: id 4 gives DaliyTask_One, id 13
            // gives DaliyTask_Two, and id 25 sends nothing. The value logged is the template's
            // task_id, not DailyTaskID.
            switch (info.DailyTaskID / 10)
            {
                case 0:
                    GameSystem.Instance.TalkingDataInteraction.EventInteraction.SendEvent(TalkingDataEvent.DaliyTask_One,
                        TalkDataEventOperation.DaliyTaskID, taskItemTemplate.task_id.ToString(),
                        TalkDataEventOperation.IsSucceed, "True");
                    break;
                case 1:
                    GameSystem.Instance.TalkingDataInteraction.EventInteraction.SendEvent(TalkingDataEvent.DaliyTask_Two,
                         TalkDataEventOperation.DaliyTaskID, taskItemTemplate.task_id.ToString(),
                         TalkDataEventOperation.IsSucceed, "True");
                    break;
            }
        }
    }

    /// <summary>
    /// 生成一个奖励Item
    /// </summary>
    /// <param name="_taskAwardTable"></param>
    /// <returns></returns>
    private GameObject CreateTableItemPrefab(UITable _taskAwardTable)
    {
        // The prefab comes from _awardsTable's transform while the instance is parented under the
        // argument; every caller here passes _awardsTable.
        UnityEngine.Object go = _awardsTable.transform.GetGameParam("DailyTaskAwardsItem");
        GameObject item = UnityEngine.Object.Instantiate(go) as GameObject;
        item.transform.parent = _taskAwardTable.transform;
        // Resetting the local transform keeps the new item at the table origin with unit scale
        // until BeginReposition lays it out.
        item.transform.localPosition = Vector3.zero;
        item.transform.localRotation = Quaternion.identity;
        item.transform.localScale = Vector3.one;
        return item;
    }

    /// <summary>
    /// 任务未完成按钮状态的设置
    /// </summary>
    private void SetUnFinshedTaskButtonState(t_daily_quest_templete taskTemp)
    {
        //任务的关联界面
        ModeInfo curTaskRelateWindowMode = GameSystem.Instance.UIController.LobbyController.
                MainMenuController.WindowRelationShipController.GetWindowModeType(taskTemp.jump_to_window);
        
        // The window mode is looked up before this check. Any value other than -1 shows both
        // buttons with the "Goto" label, hides both open-time labels and gives both buttons the
        // same click action.
        if(taskTemp.jump_to_window != -1)
        {
            // A mode with no match mode, no play mode or no mode template has no gate, so both
            // buttons jump straight to the related window through RelateWindow.
            if (curTaskRelateWindowMode.matchMode == MatchMode.None || curTaskRelateWindowMode.playMode == PlayModeType.None ||
                curTaskRelateWindowMode.modeTemp == null)
            {
                _btnReceive.gameObject.SetActive(true);
                _lblTaskOpenTime.gameObject.SetActive(false);
                _lblReceiveButton.text = "Goto".Translate();
                EventDelegate.Set(_btnReceive.onClick,
                    () =>
                    {
                        GameSystem.Instance.UIController.LobbyController.
                            MainMenuController.WindowRelationShipController.RelateWindow(taskTemp.jump_to_window);
                    });

                //进度条上面替换的领取
                _btnProgressReceive.gameObject.SetActive(true);
                _lblProgressTaskOpenTime.gameObject.SetActive(false);
                _lblProgressReceive.text = "Goto".Translate();
                EventDelegate.Set(_btnProgressReceive.onClick,
                    () =>
                    {
                        GameSystem.Instance.UIController.LobbyController.
                            MainMenuController.WindowRelationShipController.RelateWindow(taskTemp.jump_to_window);
                    });
            }
            else
            {
                // Gated modes are checked in order: mode selection open at all, then this mode
                // unlocked, then this mode currently open. Only passing all three jumps to the
                // window; each failure shows an OK dialog instead.
                if (GameSystem.Instance.PlayerInfo.PlayerModeInfo.IsSelectModeOpen())
                {
                    if (GameSystem.Instance.PlayerInfo.PlayerModeInfo.CheckModeIsUnlock(curTaskRelateWindowMode.modeTemp))
                    {
                        if (GameSystem.Instance.PlayerInfo.PlayerModeInfo.CheckModeIsOpen(curTaskRelateWindowMode.modeTemp))
                        {
                            _btnReceive.gameObject.SetActive(true);
                            _lblTaskOpenTime.gameObject.SetActive(false);
                            _lblReceiveButton.text = "Goto".Translate();
                            EventDelegate.Set(_btnReceive.onClick,
                                () =>
                                {
                                    GameSystem.Instance.UIController.LobbyController.
                                        MainMenuController.WindowRelationShipController.RelateWindow(taskTemp.jump_to_window);
                                });

                            //进度条上面替换的领取
                            _btnProgressReceive.gameObject.SetActive(true);
                            _lblProgressTaskOpenTime.gameObject.SetActive(false);
                            _lblProgressReceive.text = "Goto".Translate();
                            EventDelegate.Set(_btnProgressReceive.onClick,
                                () =>
                                {
                                    GameSystem.Instance.UIController.LobbyController.
                                        MainMenuController.WindowRelationShipController.RelateWindow(taskTemp.jump_to_window);
                                });
                        }
                        else
                        {
                            // Unlocked but not open: GetModeOpenTime is called inside the handler,
                            // so the open-time text is fetched at click time.
                            _btnReceive.gameObject.SetActive(true);
                            _lblTaskOpenTime.gameObject.SetActive(false);
                            _lblReceiveButton.text = "Goto".Translate();
                            EventDelegate.Set(_btnReceive.onClick,
                                () =>
                                {
                                    GameSystem.Instance.UIController.GlobalUIWindowController.WindowController.
                                        ShowDialog(GameSystem.Instance.PlayerInfo.PlayerModeInfo.GetModeOpenTime(curTaskRelateWindowMode.modeTemp),
                                        DialogButtons.OK,
                                        null);
                                });

                            //进度条上面替换的领取
                            _btnProgressReceive.gameObject.SetActive(true);
                            _lblProgressTaskOpenTime.gameObject.SetActive(false);
                            _lblProgressReceive.text = "Goto".Translate();
                            EventDelegate.Set(_btnProgressReceive.onClick,
                                () =>
                                {
                                    GameSystem.Instance.UIController.GlobalUIWindowController.WindowController.
                                        ShowDialog(GameSystem.Instance.PlayerInfo.PlayerModeInfo.GetModeOpenTime(curTaskRelateWindowMode.modeTemp),
                                        DialogButtons.OK,
                                        null);
                                });
                        }
                    }
                    else
                    {
                        _btnReceive.gameObject.SetActive(true);
                        _lblTaskOpenTime.gameObject.SetActive(false);
                        _lblReceiveButton.text = "Goto".Translate();
                        // The unlock-level message is built once when the row is set up, not on
                        // click, e.g. level 10 fills the format's placeholder with "10".
                        string levelNeed = string.Format("LblMathModeOpen".Translate(),
                            GameSystem.Instance.PlayerInfo.PlayerModeInfo.GetModeUnlockLevel(curTaskRelateWindowMode.modeTemp).ToString());
                        EventDelegate.Set(_btnReceive.onClick,
                            () =>
                            {
                                GameSystem.Instance.UIController.GlobalUIWindowController.WindowController.
                                        ShowDialog(levelNeed, DialogButtons.OK, null);
                            });

                        //进度条上面替换的领取
                        _btnProgressReceive.gameObject.SetActive(true);
                        _lblProgressTaskOpenTime.gameObject.SetActive(false);
                        _lblProgressReceive.text = "Goto".Translate();
                        EventDelegate.Set(_btnProgressReceive.onClick,
                            () =>
                            {
                                GameSystem.Instance.UIController.GlobalUIWindowController.WindowController.
                                        ShowDialog(levelNeed, DialogButtons.OK, null);
                            });
                    }

                }
                else
                {
                    // Mode selection itself is not open, so both buttons show the same translated
                    // tip, captured when the row is built.
                    _btnReceive.gameObject.SetActive(true);
                    _lblTaskOpenTime.gameObject.SetActive(false);
                    _lblReceiveButton.text = "Goto".Translate();
                    string tips = "NewbieProtectNoJoinBattleMode".Translate();
                    EventDelegate.Set(_btnReceive.onClick,
                        () =>
                        {
                            GameSystem.Instance.UIController.GlobalUIWindowController.WindowController.
                                        ShowDialog(tips, DialogButtons.OK, null);
                        });

                    //进度条上面替换的领取
                    _btnProgressReceive.gameObject.SetActive(true);
                    _lblProgressTaskOpenTime.gameObject.SetActive(false);
                    _lblProgressReceive.text = "Goto".Translate();
                    EventDelegate.Set(_btnProgressReceive.onClick,
                        () =>
                        {
                            GameSystem.Instance.UIController.GlobalUIWindowController.WindowController.
                                        ShowDialog(tips, DialogButtons.OK, null);
                        });
                }

                
            }
        }
        else
        {
            // With jump_to_window -1 an unfinished task shows neither button, leaving only the
            // progress display and rewards.
            _btnReceive.gameObject.SetActive(false);
            _btnProgressReceive.gameObject.SetActive(false);
        }
    }
    #endregion
}
