/*
 * Drives the in-battle record window for one battle mode, showing two team rank grids plus buttons
 * that change with the current RecordState. ReciveRecordDeath and ReciveRecordAwards receive
 * server messages, set the state and deadlines, and (for death) open the window and fill the
 * grids. OpenWindow lays out buttons for Battle, Death or Awards. OnUpdate then runs three
 * per-frame jobs: the fly-to-rank-button close animation, the death revive countdown and the
 * battle-end auto-close countdown. CloseWindow either starts that animation or, for awards, fires
 * the awards callback once and hides at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Net.Model;

public class DuoQiRecordWindow : BaseRecord
{
    /// <summary>
    /// 观看战斗
    /// </summary>
    private UIButton _btnWatch;

    /// <summary>
    /// 结束界面显示的战报信息
    /// </summary>
    private List<RecordItemInfo> endRecordItemInfoList;

    /// <summary>
    /// Starts true and is cleared on the first Awards open, so the stored end-of-battle list is put
    /// into the grids only once for the life of this instance.
    /// </summary>
    private bool _isAwardFillData = true;

    public override void InitUI()
    {
        // Only the WindowDuoQi panel is used; the other two are found only to be hidden below.
        _windowDuoQi = transform.Find("WindowDuoQi");
        _windowZiYouHunZhan = transform.Find("WindowZiYouHunZhan");
        _windowShaLu = transform.Find("WindowShaLU");

        _windowDuoQi.gameObject.SetActive(true);
        _windowShaLu.gameObject.SetActive(false);
        _windowZiYouHunZhan.gameObject.SetActive(false);

        _lblBattleModel = _windowDuoQi.Find("LabelTitleMode").GetComponent<UILabel>();
        _btnContinue = _windowDuoQi.Find("BtnContinue").GetComponent<UIButton>();
        _lblContinueCountdown = _btnContinue.transform.Find("Label").GetComponent<UILabel>();
        _btnFuHuoBuyDiamond = _windowDuoQi.Find("BtnRevive").GetComponent<UIButton>();
        _lblDiamod = _btnFuHuoBuyDiamond.transform.Find("LabelDiamond").GetComponent<UILabel>();

        _lblDiamod.text = _fuHuoDiamond.ToString();
        _btnLiJiFuHuo = _windowDuoQi.Find("BtnReviveImmediately").GetComponent<UIButton>();
        _lblReviveImmediately = _btnFuHuoBuyDiamond.transform.Find("Label").GetComponent<UILabel>();
        _gridBlue = _windowDuoQi.Find("GridBlue").GetComponent<UIGrid>();
        _gridRed = _windowDuoQi.Find("GridRed").GetComponent<UIGrid>();
        _lblDeathCountdown = _windowDuoQi.Find("LabelCountDown").GetComponent<UILabel>();
        _lblDeathCountdown.gameObject.SetActive(false);

        _btnWatch = _windowDuoQi.Find("BtnWatch").GetComponent<UIButton>();
        // The watch button is wired here but stays hidden until OpenWindow runs in the Death
        // state.
        EventDelegate.Set(_btnWatch.onClick, new EventDelegate.Callback(BeginSpectatorMode));
        _btnWatch.gameObject.SetActive(false);

        _lblDiamodNotEnough = _btnFuHuoBuyDiamond.transform.Find("LabelNotEnough").GetComponent<UILabel>();
        _lblDiamodNotEnough.text = Extensions.Translate("label_Diamond_NotEnough");
        _lblDiamodNotEnough.gameObject.SetActive(false);
        _spReviveFg = _btnFuHuoBuyDiamond.transform.Find("Fg").GetComponent<UISprite>();

        _lblBattleModel.text = Extensions.Translate(GetMapTemplet().map_name);

        EventDelegate.Set(_btnContinue.onClick, CloseWindow);
        // Paid revive: the diamond check is repeated here even though OpenWindow disables the
        // button when diamonds are short. On success it stops the death countdown so OnUpdate will
        // not also send an automatic relive request.
        EventDelegate.Set(_btnFuHuoBuyDiamond.onClick, delegate()
        {
            if (GameSystem.Instance.PlayerInfo.Diamond >= _fuHuoDiamond)
            {
                IsDeathCountdown = false;
                _lblDeathCountdown.gameObject.SetActive(false);
                GameSystem.Instance.NetworkProxy.RequestRelive(true);
                GameSystem.Instance.TalkingDataInteraction.EventInteraction.SendEvent(TalkingDataEvent.ReliveInBattle,
                                                    TalkDataEventOperation.Relive_Type, TalkDataEventOperation.Relive_CostDiamonds.ToString(),
                                                    TalkDataEventOperation.Num, _fuHuoDiamond);
            }
        });
        EventDelegate.Set(_btnLiJiFuHuo.onClick, delegate()
        {
            // Free revive decrements the local free count before requesting, so a second click
            // with the count at zero does nothing. OpenWindow hides this button in all three
            // states.
            if (GameSystem.Instance.PlayerInfo.FreeResurrectionNum > 0)
            {
                IsDeathCountdown = false;
                _lblDeathCountdown.gameObject.SetActive(false);
                GameSystem.Instance.PlayerInfo.FreeResurrectionNum--;
                GameSystem.Instance.NetworkProxy.RequestRelive(true);  
                GameSystem.Instance.TalkingDataInteraction.EventInteraction.SendEvent(TalkingDataEvent.ReliveInBattle, TalkDataEventOperation.Relive_Type, TalkDataEventOperation.Relive_Free.ToString());
            }
        });
        base.InitUI();
    }

    public override void OpenWindow()
    {
        // Clearing the flag stops a close animation still running from an earlier close from
        // moving the window again.
        closeWindowAnimationFlag = false;

        gameObject.SetActive(true);
        // The close animation grows and moves _windowDuoQi, so scale and position are put back
        // before each open.
        _windowDuoQi.localScale = new Vector3(1f, 1f, 1f);
        _windowDuoQi.localPosition = new Vector3(0f, 0f, 0f);
        _btnWatch.gameObject.SetActive(false);

        switch (RecordState)
        {
            case OpenRecordState.Battle:
                _lblDeathCountdown.gameObject.SetActive(false);
                _btnContinue.gameObject.SetActive(true);
                _btnFuHuoBuyDiamond.gameObject.SetActive(false);
                _btnLiJiFuHuo.gameObject.SetActive(false);
                _lblContinueCountdown.text = "Label_Continue".Translate();
                break;
            case OpenRecordState.Death:
                _btnContinue.gameObject.SetActive(false);
                _btnFuHuoBuyDiamond.gameObject.SetActive(true);
                _btnLiJiFuHuo.gameObject.SetActive(false);
                _btnWatch.gameObject.SetActive(true);
                _lblDiamod.gameObject.SetActive(true);       // 所需钻石可见
                _lblReviveImmediately.gameObject.SetActive(true);    // 按钮满状态文本可见
                _btnFuHuoBuyDiamond.enabled = true;

                _spReviveFg.color = Color.white; // 钻石足够按钮状态开启
                _lblDiamodNotEnough.gameObject.SetActive(false);
                // With fewer diamonds than the revive cost, the button is disabled and greyed, and
                // the cost text is swapped for the not-enough text.
                if (GameSystem.Instance.PlayerInfo.Diamond < _fuHuoDiamond)      // 钻石不够
                {
                    _lblDiamod.gameObject.SetActive(false);      // 钻石不需显示
                    _btnFuHuoBuyDiamond.enabled = false;         // 关闭按钮
                    _spReviveFg.color = Color.grey;
                    _lblDiamodNotEnough.gameObject.SetActive(true);      // 钻石不足文本显示 
                    _lblReviveImmediately.gameObject.SetActive(false);   // 满状态文本不可见
                }
                break;
            case OpenRecordState.Awards:
                _lblDeathCountdown.gameObject.SetActive(false);
                _btnContinue.gameObject.SetActive(true);
                _btnFuHuoBuyDiamond.gameObject.SetActive(false);
                _btnLiJiFuHuo.gameObject.SetActive(false);
                // The grids are filled from endRecordItemInfoList, which ReciveRecordAwards stored
                // before switching to Awards.
                if (_isAwardFillData)
                {
                    _isAwardFillData = false;
                    FillRecordItem(endRecordItemInfoList);
                }
                // Only when an awards callback is waiting does the 3-second auto-close countdown
                // start in OnUpdate.
                if (GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.AwardsWindowController.CloseWindowBack != null)
                {
                    _isBattleEndShowWindow = true;
                    _recordWindowShowCountdown = DateTime.Now.AddSeconds(3);
                }
                break;
        }
        base.OpenWindow();
    }

    public override void CloseWindow()
    {
        switch (RecordState)
        {
            case OpenRecordState.Battle:
                RecordState = OpenRecordState.None;
                closeWindowAnimationFlag = true;
                break;
            case OpenRecordState.Death:
                RecordState = OpenRecordState.None;
                closeWindowAnimationFlag = true;
                break;
            case OpenRecordState.Awards:
                // Awards keeps its state instead of going to None, so the window stays in award
                // mode after it hides.
                RecordState = OpenRecordState.Awards;
                // The callback is cleared right after it runs so neither this path nor the
                // OnUpdate countdown can call it twice.
                if (GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.AwardsWindowController.CloseWindowBack != null)
                {
                    _isBattleEndShowWindow = false;
                    GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.AwardsWindowController.CloseWindowBack();
                    GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.AwardsWindowController.CloseWindowBack = null;
                    _lblContinueCountdown.text = "Label_Continue".Translate();
                }
                // Awards hides at once, without the fly-to-rank-button animation that Battle and
                // Death use.
                gameObject.SetActive(false);
                break;
        }
        base.CloseWindow();
    }
    /// <summary>
    /// 面板关闭动画
    /// </summary>
    private void closeWindowAnimation()
    {
        // Runs once per frame from OnUpdate while closeWindowAnimationFlag is set, growing the
        // panel and moving it toward the rank button until it is within CloseDistance, then hiding
        // the window.
        Transform RankBtn = GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.ViewingRankBtn.transform;
        _windowDuoQi.localScale += new Vector3(Time.deltaTime * AnimationSuoFangSpeed, Time.deltaTime * AnimationSuoFangSpeed, 0f);
        _windowDuoQi.position = Vector3.MoveTowards(_windowDuoQi.position, RankBtn.position, Time.deltaTime * AnimationYiDoongSpeed);
        if (Vector3.Distance(_windowDuoQi.position, RankBtn.position) <= CloseDistance)
        {
            closeWindowAnimationFlag = false;
            gameObject.SetActive(false);
        }
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        if (closeWindowAnimationFlag)
        {
            closeWindowAnimation();
        }
        if (IsDeathCountdown)
        {
            // One second is added to the deadline, so the label counts down to 1 at the deadline
            // rather than 0. With the deadline 3 s away, span is 4 s and "4" shows. At the
            // deadline span is exactly 1 s, so "1" still shows. Once the deadline has passed, span
            // drops below 1 and the relive request goes out.
            TimeSpan span = _deathCountdown.AddSeconds(1) - DateTime.Now;
            if (span.TotalSeconds >= 1)
            {
                _lblDeathCountdown.text = span.Seconds.ToString();
            }
            else
            {
                IsDeathCountdown = false;
                // If no revive button was used in time, a relive request with false is sent and
                // the event is logged as a free relive.
                GameSystem.Instance.NetworkProxy.RequestRelive(false);
                GameSystem.Instance.TalkingDataInteraction.EventInteraction.SendEvent(TalkingDataEvent.ReliveInBattle,
                                                    TalkDataEventOperation.Relive_Type, TalkDataEventOperation.Relive_Free.ToString());
            }
        }
        //战斗结束等待时间
        if (_isBattleEndShowWindow)
        {
            // The same plus-one-second pattern as the death timer. With the deadline set 3 s ahead
            // in OpenWindow, the label shows the continue text followed by (4), counting down to
            // (1).
            TimeSpan span = _recordWindowShowCountdown.AddSeconds(1) - DateTime.Now;
            if (span.TotalSeconds >= 1)
            {
                _lblContinueCountdown.text = "Label_Continue".Translate() + string.Format("（{0}）", span.Seconds);
            }
            else
            {
                _isBattleEndShowWindow = false;
                // The callback is run and cleared before CloseWindow, so CloseWindow's Awards
                // branch finds it null, skips it, and only hides the window.
                GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.AwardsWindowController.CloseWindowBack();
                GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.AwardsWindowController.CloseWindowBack = null;
                _lblContinueCountdown.text = "Label_Continue".Translate();
                CloseWindow();
            }
        }
    }

    protected override void FillRecordItem(List<RecordItemInfo> recordList)
    {
        // Both grids are emptied first, so a second fill replaces the rows instead of adding to
        // them.
        ClearRecordGrid(_gridBlue);
        ClearRecordGrid(_gridRed);
        int indexBlue = 1;
        int indexRed = 1;
        // The local player's own row sets which team goes in the blue grid. Every row with the
        // same PlayerDuiWu goes blue, and all others go red.
        RecordItemInfo myRecordData = recordList.Find(p => p.UID == GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID);

        UnityEngine.Object prefabItem = transform.GetGameParam("BattleDefendGloryRankItem");
        foreach (var item in recordList)
        {
            FighterStatus fighter = GameSystem.Instance.CurGameLevelInfo.AllFighters.Find(p => p.UserID == item.UID);
            // Rows whose UID matches no fighter in the current level are skipped and use up no
            // rank number. The blue and red numbers each count up from 1 in list order.
            if (fighter != null)
            {
                t_tank_base_templete playerResTank = GameSystem.Instance.ResourseManager.BaseData.t_tank_base_templete_List.Find(p => p.id == fighter.TankResTemplateID);
                t_player_tank_templete playerTank = GameSystem.Instance.ResourseManager.BaseData.t_player_tank_templete_List.Find(p => p.res_id == playerResTank.id);
                // The tank's features value plus a "_low" suffix is passed to the row as its image
                // key.
                string features = string.Format("{0}_low", playerTank.features);
                {
                    GameObject obj = UnityEngine.GameObject.Instantiate(prefabItem) as GameObject;
                    if (item.PlayerDuiWu == myRecordData.PlayerDuiWu)
                    {
                        setParent(obj.transform, _gridBlue.transform);
                        RecordItem recordItem = obj.AddComponent<RecordItem>();
                        recordItem.InitUI();
                        recordItem.ItemData = item;
                        recordItem.InitData(indexBlue.ToString(), blue, features);
                        if (item.UID == GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID)
                        {
                            // Enabling the row's own sprite marks the local player's row in the
                            // blue grid.
                            recordItem.GetComponent<UISprite>().enabled = true;
                        }
                        indexBlue++;
                    }
                    else
                    {
                        setParent(obj.transform, _gridRed.transform);
                        RecordItem recordItem = obj.AddComponent<RecordItem>();
                        recordItem.InitUI();
                        recordItem.ItemData = item;
                        recordItem.InitData(indexRed.ToString(), red, features);
                        indexRed++;
                    }
                }
            }
        }
        // The grids are repositioned once, after all rows are added, to lay out the new children.
        Extensions.BeginReposition(_gridBlue, null);
        Extensions.BeginReposition(_gridRed, null);
    }

    /// <summary>
    /// Attaches a new row under a grid and resets its local position, rotation and scale, so the
    /// row sits at the grid origin before the grid repositions it.
    /// </summary>
    private void setParent(Transform sunObj, Transform parentObj)
    {
        sunObj.transform.parent = parentObj.transform;
        sunObj.transform.localPosition = Vector3.zero;
        sunObj.transform.localRotation = Quaternion.identity;
        sunObj.transform.localScale = Vector3.one;
    }

    public override void ReciveRecordDeath(IScRecordAgreement death)
    {
        // On success the window goes into Death mode, with the revive deadline from
        // GetCanReliveLocalTime driving the OnUpdate countdown. The window is opened before the
        // grids are filled with the death-time record list.
        ScDeathShowRecordWindow msg = death as ScDeathShowRecordWindow;
        if (msg.IsSuccess)
        {
            RecordState = OpenRecordState.Death;
            _deathCountdown = GetCanReliveLocalTime();
            _lblDeathCountdown.gameObject.SetActive(true);
            IsDeathCountdown = true;     // 倒计时开始
            OpenWindow();
            FillRecordItem(msg.RecordItemInfoList);
        }
        else
        {
            Logger.LogError("get death record data failed!");
        }
    }

    public override void ReciveRecordAwards(IScRecordAgreement awards)
    {
        ScBattleEndRank msg = awards as ScBattleEndRank;
        // The death countdown is stopped even if the message failed, so no automatic relive
        // request follows the end of the battle.
        IsDeathCountdown = false;
        if (msg.IsSuccess)
        {
            // The list is only stored and the state set here. The window is not opened here, and
            // the grids are filled later, on the first Awards open.
            endRecordItemInfoList = msg.RankList;
            RecordState = OpenRecordState.Awards;
        }
        else
        {
            Logger.LogError("get awards record data failed!");
        }
    }
}
