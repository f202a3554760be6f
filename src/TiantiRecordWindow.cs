/*
 * Runs the ladder mode's battle record window: it hides the panels of other modes, fills team and
 * enemy rank grids, and drives three timed behaviours from OnUpdate. A death message opens the
 * window in Death state and, while lives remain, counts down to an automatic revive request. A
 * battle-end message stores the rank list and sets Awards state; the next OpenWindow fills the
 * grids from it and starts a three-second auto-continue. RecordState, set by the message handlers
 * and read by OpenWindow and CloseWindow, decides which buttons show and how the window closes.
 */
using System;
using System.Collections.Generic;
using Net.Protocol.Agreement;
using UnityEngine;

public class TiantiRecordWindow : BaseRecord
{
    /// <summary>
    /// While true, OnUpdate counts down to _countdownTime and then requests a revive.
    /// </summary>
    public bool _isDeathCountdown;
    /// <summary>
    /// While true, OnUpdate moves the ladder panel toward the rank button each frame until the
    /// window is hidden.
    /// </summary>
    private bool _isStartCloseWindowAnimation;
    private DateTime _countdownTime;

    private Transform _tfWindowLadder;
    private UILabel _lblTitle;
    private UIGrid _gbOur;
    private UIGrid _gbEnemy;
    private UILabel _lblCountDown;
    private UIButton _btnWatch;
    //复活
    private UIButton _btnFuhuo;
    private UILabel _lblFiHuoCount;
    //继续
    private UIButton _btnContinue;
    /// <summary>
    /// Rank list from the battle-end message, held until OpenWindow runs in Awards state.
    /// </summary>
    private List<RecordItemInfo> endRecordItemInfoList;
    /// <summary>
    /// Revives left for the local player; seeded from ladder_life_times in InitUI and never taken
    /// below zero.
    /// </summary>
    private int _remainLifeCount;
    private bool _isAwardFillData = true;
    public override void InitUI()
    {
        _remainLifeCount = GameSystem.Instance.ResourseManager.GetGameParamIntValue("ladder_life_times");
        //关闭其它窗口
        transform.Find("WindowDuoQi").gameObject.SetActive(false);
        transform.Find("WindowZiYouHunZhan").gameObject.SetActive(false);
        transform.Find("WindowShaLU").gameObject.SetActive(false);
        _tfWindowLadder = transform.Find("WindowLadder");
        _tfWindowLadder.gameObject.SetActive(true);
        _lblTitle = _tfWindowLadder.Find("lblTitle").GetComponent<UILabel>();
        _lblTitle.gameObject.SetActive(true);
        _gbOur = _tfWindowLadder.Find("GridBlue").GetComponent<UIGrid>();
        _gbOur.gameObject.SetActive(true);
        _gbEnemy = _tfWindowLadder.Find("GridRed").GetComponent<UIGrid>();
        _gbEnemy.gameObject.SetActive(true);
        _lblCountDown = _tfWindowLadder.Find("LabelCountDown").GetComponent<UILabel>();
        _lblCountDown.gameObject.SetActive(false);
        _btnWatch = _tfWindowLadder.Find("BtnWatch").GetComponent<UIButton>();
        _btnWatch.gameObject.SetActive(false);
        // The watch button appears only when the window opens in Death state with no lives left.
        EventDelegate.Set(_btnWatch.onClick, BeginSpectatorMode);
        //复活
        _btnFuhuo = _tfWindowLadder.Find("BtnFuHuo").GetComponent<UIButton>();
        _lblFiHuoCount = _btnFuhuo.transform.Find("Label").GetComponent<UILabel>();
        _btnFuhuo.gameObject.SetActive(false);
        //继续
        _btnContinue = _tfWindowLadder.Find("BtnContinue").GetComponent<UIButton>();
        _lblContinueCountdown = _btnContinue.transform.Find("Label").GetComponent<UILabel>();
        EventDelegate.Set(_btnContinue.onClick, CloseWindow);
        _lblTitle.text = GetMapTemplet().map_name.Translate();
        base.InitUI();
    }
    public override void OpenWindow()
    {      
        _btnWatch.gameObject.SetActive(false);      
        switch (RecordState)
        {
            case OpenRecordState.Battle:
                _lblCountDown.gameObject.SetActive(false);
                _btnFuhuo.gameObject.SetActive(false);
                _btnContinue.gameObject.SetActive(true);
                break;
            case OpenRecordState.Death:
                _lblCountDown.gameObject.SetActive(true);
                // The translated text is a format string that takes the remaining life count as
                // its first argument.
                _lblFiHuoCount.text = string.Format("LadderRemainRevive".Translate(), _remainLifeCount);
                _btnFuhuo.gameObject.SetActive(true);
                _btnContinue.gameObject.SetActive(false);
                // With no lives left, the countdown and revive button give way to the watch
                // button.
                if (_remainLifeCount <= 0)
                {
                    _lblCountDown.gameObject.SetActive(false);
                    _btnWatch.gameObject.SetActive(true);
                    _btnFuhuo.gameObject.SetActive(false);
                }
                break;
            case OpenRecordState.Awards:              
                _lblCountDown.gameObject.SetActive(false);
                _btnFuhuo.gameObject.SetActive(false);
                _btnContinue.gameObject.SetActive(true);
                FillRecordItem(endRecordItemInfoList);
                // A pending CloseWindowBack starts the auto-continue: OnUpdate shows the remaining
                // seconds on the continue label and fires the callback after three seconds.
                if (GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.AwardsWindowController.CloseWindowBack != null)
                {
                    _isBattleEndShowWindow = true;
                    _recordWindowShowCountdown = DateTime.Now.AddSeconds(3);
                }
                break;
        }
        _isStartCloseWindowAnimation = false;
        gameObject.SetActive(true);              

        // Scale and position are reset because the close animation grows and moves the panel.
        _tfWindowLadder.localScale = new Vector3(1, 1, 1);		
        _tfWindowLadder.localPosition = new Vector3(0, 0, 0);				
        base.OpenWindow();	//base.OpenWindow()代码要放最后
    }

    public override void CloseWindow()
    {
        // Battle and Death close by clearing the state and animating toward the rank button;
        // Awards keeps its state, runs any pending callback at once if Continue is pressed before
        // the auto-continue ends, and hides immediately.
        switch (RecordState)
        {
            case OpenRecordState.Battle:
                RecordState = OpenRecordState.None;
                _isStartCloseWindowAnimation = true;

                break;
            case OpenRecordState.Death:
                RecordState = OpenRecordState.None;
                _isStartCloseWindowAnimation = true;
                break;

            case OpenRecordState.Awards:                                 
                RecordState = OpenRecordState.Awards;
                if (GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.AwardsWindowController.CloseWindowBack != null)
                {
                    _isBattleEndShowWindow = false;
                    GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.AwardsWindowController.CloseWindowBack();
                    GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.AwardsWindowController.CloseWindowBack = null;
                    _lblContinueCountdown.text = "Label_Continue".Translate();
                }
                gameObject.SetActive(false);
                break;
        }
        base.CloseWindow();
    }
    private void closeWindowAnimation()
    {
        Transform TankViewingRankButton = GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.ViewingRankBtn.transform;
        // Each frame the scale grows on x and y by deltaTime times the speed while the panel moves
        // toward the button's world position at a fixed rate, so both are tied to elapsed time
        // rather than frame count.
        _tfWindowLadder.localScale += new Vector3(Time.deltaTime * AnimationSuoFangSpeed, Time.deltaTime * AnimationSuoFangSpeed, 0);
        _tfWindowLadder.position = Vector3.MoveTowards(_tfWindowLadder.position, TankViewingRankButton.position, Time.deltaTime * AnimationYiDoongSpeed);
        // Within CloseDistance the animation stops and the window hides; OpenWindow restores scale
        // and position next time.
        if (Vector3.Distance(_tfWindowLadder.position, TankViewingRankButton.position) <= CloseDistance)
        {
            _isStartCloseWindowAnimation = false;
            gameObject.SetActive(false);
        }
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        if (_isStartCloseWindowAnimation)
        {
            closeWindowAnimation();
        }

        if (_isDeathCountdown)
        {
            // One second is added so the label counts whole seconds down to 1 and the revive fires
            // at the target itself: with a target 5 s away the first frame sees about 5.99 s and
            // shows 5, and once the target passes the span drops below 1 s.
            TimeSpan countdown = _countdownTime.AddSeconds(1) - DateTime.Now;
            if (countdown.TotalSeconds >= 1)
            {
                _lblCountDown.text = countdown.Seconds.ToString();
            }
            else
            {
                // The flag is cleared first so the revive request goes out once.
                _isDeathCountdown = false;
                //自动用死亡的坦克复活
                GameSystem.Instance.NetworkProxy.RequestRelive(false);
                GameSystem.Instance.TalkingDataInteraction.EventInteraction.SendEvent(TalkingDataEvent.ReliveInBattle, TalkDataEventOperation.Relive_Type, TalkDataEventOperation.Relive_Free.ToString());
            }
        }
        if (_isBattleEndShowWindow)
        {
            // Same one-second offset as the death countdown: a target 3 s away shows 3, 2, 1 on
            // the continue label before the callback runs.
            TimeSpan recordCountdown = _recordWindowShowCountdown.AddSeconds(1) - DateTime.Now;
            if (recordCountdown.TotalSeconds >= 1)
            {
                _lblContinueCountdown.text = "Label_Continue".Translate() + string.Format("（{0}）", recordCountdown.Seconds);
            }
            else
            {
                _isBattleEndShowWindow = false;
                // The callback is run and cleared before CloseWindow, so CloseWindow's Awards
                // branch finds it null and only hides the window.
                GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.AwardsWindowController.CloseWindowBack();
                GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.AwardsWindowController.CloseWindowBack = null;
                _lblContinueCountdown.text = "Label_Continue".Translate();
                
                CloseWindow();
            }
        }
    }

    protected override void FillRecordItem(List<RecordItemInfo> recordList)
    {
        ClearRecordGrid(_gbOur);
        ClearRecordGrid(_gbEnemy);
        // Rank numbers start at 1 on each side and advance only for rows that are placed.
        int iblue = 1, ired = 1;
      

        // The local player's entry supplies the team that decides which grid each row joins.
        RecordItemInfo currUser = recordList.Find(p => p.UID == GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID);
        var recordItemPrefab = transform.GetGameParam("BattleRankItem");
        foreach (var item in recordList)
        {
            // Entries with no matching fighter in the level are skipped and take no rank number.
            var fighter = GameSystem.Instance.CurGameLevelInfo.AllFighters.Find(p => p.UserID == item.UID);
            if (fighter != null)
            {
                // Portrait lookup goes from the fighter's TankResTemplateID to the tank base
                // template, then by res_id to the player tank template, whose head names the
                // image.
                Net.Model.t_tank_base_templete playerResTank = GameSystem.Instance.ResourseManager.BaseData.t_tank_base_templete_List.Find(p => p.id == fighter.TankResTemplateID);
                Net.Model.t_player_tank_templete playerTank = GameSystem.Instance.ResourseManager.BaseData.t_player_tank_templete_List.Find(p => p.res_id == playerResTank.id);
                string imageName = playerTank.head;
                GameObject go = Instantiate(recordItemPrefab) as GameObject;
                if (item.PlayerDuiWu == currUser.PlayerDuiWu)
                {
                    setParent(go.transform, _gbOur.transform);
                    //my co-op
                    var record = go.AddComponent<RecordItem>();
                    record.InitUI();
                    record.ItemData = item;
                    record.InitData(iblue.ToString(), blue, imageName);
                    if (item.UID == GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID)
                    {
                        // Only the local player's own row has its root UISprite enabled.
                        go.GetComponent<UISprite>().enabled = true;
                    }

                    iblue++;
                }
                else
                {
                    setParent(go.transform, _gbEnemy.transform);
                    var record = go.AddComponent<RecordItem>();
                    record.InitUI();
                    record.ItemData = item;
                    record.InitData(ired.ToString(), red, imageName);
                    ired++;
                }
            }
        }
        // Grids are repositioned now and again 0.02 s later, the second pass toggling each grid
        // off and on first.
        GameSystem.Instance.GameBaseController.WaitCallBack(0.02f,
            () =>
            {
                _gbOur.gameObject.SetActive(false);
                _gbOur.gameObject.SetActive(true);
                _gbEnemy.gameObject.SetActive(false);
                _gbEnemy.gameObject.SetActive(true);
                _gbOur.BeginReposition();
                _gbEnemy.BeginReposition();
            });
        _gbOur.BeginReposition();
        _gbEnemy.BeginReposition();

    }
    /// <summary>
    /// ui预制设置父级
    /// </summary>
    /// <param name="sunObj"></param>
    /// <param name="parentObj"></param>
    private void setParent(Transform sunObj, Transform parentObj)
    {
        sunObj.transform.parent = parentObj.transform;
        sunObj.transform.localPosition = Vector3.zero;
        sunObj.transform.localRotation = Quaternion.identity;
        sunObj.transform.localScale = Vector3.one;
    }
    public override DateTime GetCanReliveLocalTime()
    {
        // The game parameter is taken as milliseconds and added to the local time;
        // ReciveRecordDeath stores the result as the countdown target.
        return DateTime.Now.AddMilliseconds(GameSystem.Instance.ResourseManager.GetGameParamFloatValue("alive_time_ladder"));
    }

    public override void ReciveRecordDeath(IScRecordAgreement death)
    {
        ScDeathShowRecordWindow showWindow = (ScDeathShowRecordWindow)death;
        if (showWindow.IsSuccess)
        {
            RecordState = OpenRecordState.Death;
            // Countdown target is fixed now; OnUpdate measures against it. With no lives left
            // the window offers spectating, and no automatic revive is counted down.
            _countdownTime = GetCanReliveLocalTime();
            _lblCountDown.gameObject.SetActive(true);
            _isDeathCountdown = _remainLifeCount > 0;


            // Opened before filling because OpenWindow in Death state does not fill the grids; the
            // message's list is applied right after.
            OpenWindow();
            FillRecordItem(showWindow.RecordItemInfoList);
        }
        else
        {
            // On failure only an error is logged; state and window stay as they were.
            Logger.LogError("get death record data fiald!");
        }
    }
    public override void ReciveRecordAwards(IScRecordAgreement awards)
    {
        ScBattleEndRank scBattleEndRank = (ScBattleEndRank)awards;
        // Clearing the death countdown stops OnUpdate from sending a revive request after the
        // battle has ended.
        _isDeathCountdown = false;

        if (scBattleEndRank.IsSuccess)
        {
            endRecordItemInfoList = scBattleEndRank.RankList;
            // The window is not opened here; the stored list is used when OpenWindow next runs in
            // Awards state.
            RecordState = OpenRecordState.Awards;
        }
        else
        {
            Logger.LogError("get awards record data fiald!");
        }
    }
    public override void OnCurrentUserDeath()
    {
        // The count stops at zero: with ladder_life_times 2, two deaths bring it to 0 and further
        // deaths leave it there.
        if (RemainLifeCount > 0)
        {
            _remainLifeCount--;
        }
    }

        
    public int RemainLifeCount
    {
        get 
        { 
            return _remainLifeCount; 
        }
    }
}
