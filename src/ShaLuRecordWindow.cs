/*
 * Drives the end-of-life and end-of-battle scoreboard for the WindowShaLU panel, the only one of
 * its three child panels it shows. InitUI caches the panel's widgets and wires the continue and
 * revive buttons. ReciveRecordDeath and ReciveRecordAwards set RecordState and record data, and
 * OpenWindow and CloseWindow branch on that state. OnUpdate runs per frame and drives the
 * shrink-to-rank-button close animation, the auto-relive countdown and a three-second
 * auto-continue on the awards screen. These steps share the flags isBgClosing, IsDeathCountdown
 * and _isBattleEndShowWindow.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Net.Model;
using GameStaticDataModel;

public class ShaLuRecordWindow : BaseRecord
{
    /// <summary>
    /// Starts true and is cleared on the first Awards open, so the stored end-of-battle list is put
    /// into the grids at most once per window instance.
    /// </summary>
    private bool _isAwardFillData = true;
    UIButton _btnWatch;

    /// <summary>
    /// Held by ReciveRecordAwards until OpenWindow runs in the Awards state, because that method
    /// stores the list without opening the window.
    /// </summary>
    private List<RecordItemInfo> endRecordItemInfoList;

    /// <summary>
    /// Must run before the other methods, since they all use the widget fields it looks up; the
    /// displayed revive cost is copied from _fuHuoDiamond at this point.
    /// </summary>
    public override void InitUI()
    {
        _windowDuoQi = transform.Find("WindowDuoQi");
        _windowZiYouHunZhan = transform.Find("WindowZiYouHunZhan");
        _windowShaLu = transform.Find("WindowShaLU");
        _windowDuoQi.gameObject.SetActive(false);
        _windowShaLu.gameObject.SetActive(true);
        _windowZiYouHunZhan.gameObject.SetActive(false);

        _lblBattleModel = _windowShaLu.Find("LabelTitleMode").GetComponent<UILabel>();
        _btnContinue = _windowShaLu.Find("BtnContinue").GetComponent<UIButton>();
        _lblContinueCountdown = _btnContinue.transform.Find("Label").GetComponent<UILabel>();
        _btnFuHuoBuyDiamond = _windowShaLu.Find("BtnRevive").GetComponent<UIButton>();
        _lblDiamod = _btnFuHuoBuyDiamond.transform.Find("LabelDiamond").GetComponent<UILabel>();
        _lblDiamod.text = _fuHuoDiamond.ToString();
        _btnLiJiFuHuo = _windowShaLu.Find("BtnReviveImmediately").GetComponent<UIButton>();
        _lblReviveImmediately = _btnFuHuoBuyDiamond.transform.Find("Label").GetComponent<UILabel>();
        _gridBlue = _windowShaLu.Find("GridBlue").GetComponent<UIGrid>();
        _gridRed = _windowShaLu.Find("GridRed").GetComponent<UIGrid>();
        _lblCountdown = _windowShaLu.Find("LabelCountDown").GetComponent<UILabel>();
        _lblCountdown.gameObject.SetActive(false);
        _btnWatch = _windowShaLu.Find("BtnWatch").GetComponent<UIButton>();
        // The watch button starts hidden and is only shown when OpenWindow runs in the Death
        // state.
        EventDelegate.Set(_btnWatch.onClick, BeginSpectatorMode);
        _btnWatch.gameObject.SetActive(false);
        _lblDiamodNotEnough = _btnFuHuoBuyDiamond.transform.Find("LabelNotEnough").GetComponent<UILabel>();
        _lblDiamodNotEnough.text = "label_Diamond_NotEnough".Translate();
        _lblDiamodNotEnough.gameObject.SetActive(false);
        _spReviveFg = _btnFuHuoBuyDiamond.transform.Find("Fg").GetComponent<UISprite>();

        _lblBattleModel.text = GetMapTemplet().map_name.Translate();

        // 绑定事件 
        EventDelegate.Set(_btnContinue.onClick, CloseWindow);
        // The paid revive acts only when the player's diamonds cover the cost, and otherwise does
        // nothing. It stops the countdown before sending the request, so OnUpdate won't also send
        // an automatic relive for the same death.
        EventDelegate.Set(_btnFuHuoBuyDiamond.onClick, delegate ()
        {
            if (GameSystem.Instance.PlayerInfo.Diamond >= _fuHuoDiamond)
            {
                IsDeathCountdown = false;
                _lblCountdown.gameObject.SetActive(false);
                GameSystem.Instance.NetworkProxy.RequestRelive(true);

                GameSystem.Instance.TalkingDataInteraction.EventInteraction.SendEvent(TalkingDataEvent.ReliveInBattle,
                    new object[] { TalkDataEventOperation.Relive_Type, TalkDataEventOperation.Relive_CostDiamonds.ToString(), TalkDataEventOperation.Num, _fuHuoDiamond });

            }
        });
        // The free revive works only while FreeResurrectionNum is above zero and spends one use
        // locally before the request. The button is set hidden in every OpenWindow branch.
        EventDelegate.Set(_btnLiJiFuHuo.onClick, delegate ()
        {
            if (GameSystem.Instance.PlayerInfo.FreeResurrectionNum > 0)
            {
                IsDeathCountdown = false;
                _lblCountdown.gameObject.SetActive(false);
                GameSystem.Instance.PlayerInfo.FreeResurrectionNum--;
                GameSystem.Instance.NetworkProxy.RequestRelive(true);

                GameSystem.Instance.TalkingDataInteraction.EventInteraction.SendEvent(TalkingDataEvent.ReliveInBattle,
                    new object[] { TalkDataEventOperation.Relive_Type, TalkDataEventOperation.Relive_Free.ToString() });
            }
        });

        base.InitUI();
    }

    public override void OpenWindow()
    {
        isBgClosing = false;
        gameObject.SetActive(true);
        // Undoes the scale and position left by closeWindowAnimation, so a reopened window starts
        // centred at normal size.
        _windowShaLu.localScale = new Vector3(1, 1, 1);
        _windowShaLu.localPosition = new Vector3(0, 0, 0);
        _btnWatch.gameObject.SetActive(false);

        switch (RecordState)
        {
            case OpenRecordState.Battle:
                _lblCountdown.gameObject.SetActive(false);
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
                _lblDiamod.gameObject.SetActive(true);
                _lblReviveImmediately.gameObject.SetActive(true);
                _btnFuHuoBuyDiamond.enabled = true;
                _spReviveFg.color = Color.white;
                _lblDiamodNotEnough.gameObject.SetActive(false);
                // When diamonds fall short, the revive button stays visible but its component is
                // disabled and greyed. A "not enough" label replaces the cost labels.
                if (GameSystem.Instance.PlayerInfo.Diamond < _fuHuoDiamond)
                {
                    _lblReviveImmediately.gameObject.SetActive(false);
                    _lblDiamod.gameObject.SetActive(false);
                    _btnFuHuoBuyDiamond.enabled = false;
                    _spReviveFg.color = Color.grey;
                    _lblDiamodNotEnough.gameObject.SetActive(true);
                }
                break;
            case OpenRecordState.Awards:
                _lblCountdown.gameObject.SetActive(false);
                _btnContinue.gameObject.SetActive(true);
                _btnFuHuoBuyDiamond.gameObject.SetActive(false);
                _btnLiJiFuHuo.gameObject.SetActive(false);

                // Fills the grids from the list stored by ReciveRecordAwards, but only on the
                // first Awards open.
                if (this._isAwardFillData)
                {
                    this._isAwardFillData = false;
                    FillRecordItem(endRecordItemInfoList);
                }

                // 一个战场倒计时后自动地图界面
                if (GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.AwardsWindowController.CloseWindowBack != null)
                {
                    _isBattleEndShowWindow = true;
                    // The deadline is three seconds ahead, and OnUpdate counts down to it, showing
                    // 3, 2 and 1 before auto-closing.
                    _recordWindowShowCountdown = DateTime.Now.AddSeconds(3);
                }
                break;
        }

        base.OpenWindow();
    }

    /// <summary>
    /// Battle and Death reset the state to None and hand hiding over to the per-frame close
    /// animation. Awards keeps its state and hides at once.
    /// </summary>
    public override void CloseWindow()
    {
        switch (RecordState)
        {
            case OpenRecordState.Battle:
                RecordState = OpenRecordState.None;
                isBgClosing = true;
                break;
            case OpenRecordState.Death:
                RecordState = OpenRecordState.None;
                isBgClosing = true;
                break;
            case OpenRecordState.Awards:
                RecordState = OpenRecordState.Awards;
                // 关闭AwardsCotroller的成绩界面，继续操作    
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


    /// <summary>
    /// Called once per frame while isBgClosing is set. Each frame it grows the window and moves it
    /// toward the rank button, then hides it once it is within CloseDistance.
    /// </summary>
    private void closeWindowAnimation()
    {
        Transform rankBtn = GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.ViewingRankBtn.transform;
        _windowShaLu.localScale += new Vector3(Time.deltaTime * AnimationSuoFangSpeed, Time.deltaTime * AnimationSuoFangSpeed, 0);
        _windowShaLu.position = Vector3.MoveTowards(_windowShaLu.position, rankBtn.position, Time.deltaTime * AnimationYiDoongSpeed);
        if (Vector3.Distance(_windowShaLu.position, rankBtn.position) <= CloseDistance)
        {
            isBgClosing = false;
            gameObject.SetActive(false);
        }
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        if (isBgClosing) { closeWindowAnimation(); }

        // 死亡倒计时自动复活
        if (IsDeathCountdown)
        {
            // Adding one second makes the label show the remaining time rounded up. For example,
            // with 3.4 s left, ts is 4.4 and the label shows 4. The relive fires once the deadline
            // has passed.
            TimeSpan ts = deathDateTime.AddSeconds(1) - DateTime.Now;
            if (ts.TotalSeconds >= 1)
            {
                _lblCountdown.text = ts.Seconds.ToString();
            }
            else
            {
                IsDeathCountdown = false;
                // The timeout sends false, while both buttons send true.
                GameSystem.Instance.NetworkProxy.RequestRelive(false);

                GameSystem.Instance.TalkingDataInteraction.EventInteraction.SendEvent(TalkingDataEvent.ReliveInBattle,
                    new object[] { TalkDataEventOperation.Relive_Type, TalkDataEventOperation.Relive_Free.ToString() });
            }
        }


        // 一个战场倒计时后自动地图界面
        if (_isBattleEndShowWindow)
        {
            // Same rounding as the death countdown. Right after OpenWindow, ts is just under 4 s,
            // so the label reads (3).
            TimeSpan ts = _recordWindowShowCountdown.AddSeconds(1) - DateTime.Now;
            if (ts.TotalSeconds >= 1)
            {
                _lblContinueCountdown.text = "Label_Continue".Translate() + string.Format("（{0}）", ts.Seconds);
            }
            else
            {
                _isBattleEndShowWindow = false;
                // The callback is cleared before CloseWindow is called, so CloseWindow's Awards
                // branch sees null and does not run the callback a second time.
                GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.AwardsWindowController.CloseWindowBack();
                GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.AwardsWindowController.CloseWindowBack = null;

                _lblContinueCountdown.text = "Label_Continue".Translate();

                CloseWindow();
            }
        }
    }

    // 排行榜条目
    protected override void FillRecordItem(List<RecordItemInfo> recordList)
    {
        // Rebuilds both grids from scratch. Rows take their order from the list, and each side
        // numbers its rows from 1.
        ClearRecordGrid(_gridBlue);
        ClearRecordGrid(_gridRed);

        // 规整数据归属在那一队中去
        var indexBlue = 1; // 记录蓝方索引
        var indexRed = 1;  // 记录红方索引
        // The local player's entry decides which team counts as blue, meaning the player's own
        // side.
        var myItem = recordList.Find(p => p.UID == GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID);


        UnityEngine.Object gameParam = this.transform.GetGameParam("BattleRankItem");
        foreach (var item in recordList)
        {
            // Records with no matching fighter in the level are skipped and use up no rank number.
            var fighter = GameSystem.Instance.CurGameLevelInfo.AllFighters.Find(p => p.UserID == item.UID);
            if (fighter != null)
            {
                // 克隆条目实体
                var go = Instantiate(gameParam) as GameObject;
                //克隆重置坦克特效为1版
                var playerResTank = GameSystem.Instance.ResourseManager.BaseData.t_tank_base_templete_List.Find(p => p.id == fighter.TankResTemplateID);
                var playerTank = GameSystem.Instance.ResourseManager.BaseData.t_player_tank_templete_List.Find(p => p.res_id == playerResTank.id);
                var tankIconName = playerTank.features + "_low";

                // 区分阵营设置指定在蓝方还是红方中去
                if (item.PlayerDuiWu == myItem.PlayerDuiWu)
                {
                    setParent(go.transform, _gridBlue.transform);

                    var initItem = go.AddComponent<RecordItem>();
                    initItem.InitUI();
                    initItem.ItemData = item;
                    initItem.InitData(indexBlue.ToString(), blue, tankIconName);
                    if (item.UID == GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID)
                    {
                        // Turning on the row's sprite highlights the local player's own entry.
                        initItem.GetComponent<UISprite>().enabled = true;
                    }

                    indexBlue++;
                }
                else
                {
                    setParent(go.transform, _gridRed.transform);

                    var initItem = go.AddComponent<RecordItem>();
                    initItem.InitUI();
                    initItem.ItemData = item;
                    initItem.InitData(indexRed.ToString(), red, tankIconName);

                    indexRed++;
                }
            }
        }

        // The grids lay out their new children only after this call.
        _gridBlue.BeginReposition();
        _gridRed.BeginReposition();
    }

    // 设置父类
    private void setParent(Transform sunObj, Transform parentObj)
    {
        // Resets the local transform so the cloned prefab sits at the grid's origin with unit
        // scale and no rotation.
        sunObj.transform.parent = parentObj.transform;
        sunObj.transform.localPosition = Vector3.zero;
        sunObj.transform.localRotation = Quaternion.identity;
        sunObj.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// The state is set before OpenWindow so its Death branch runs. The countdown label is shown
    /// and the countdown armed only after the grids are filled.
    /// </summary>
    public override void ReciveRecordDeath(IScRecordAgreement death)
    {
        var data = (ScDeathShowRecordWindow)death;
        if (data.IsSuccess)
        {
            RecordState = OpenRecordState.Death;
            deathDateTime = GetCanReliveLocalTime();
            this.OpenWindow();
            this.FillRecordItem(data.RecordItemInfoList);
            _lblCountdown.gameObject.SetActive(true);
            IsDeathCountdown = true;
        }
        else { Logger.LogError("get death record data fiald!"); }
    }
    /// <summary>
    /// Stops any death countdown even when the data failed, so no automatic relive is sent after
    /// the battle ends. On success it only stores the list and sets the state.
    /// </summary>
    public override void ReciveRecordAwards(IScRecordAgreement awards)
    {
        var data = (ScBattleEndRank)awards;
        IsDeathCountdown = false;
        if (data.IsSuccess)
        {
            endRecordItemInfoList = data.RankList;
            RecordState = OpenRecordState.Awards;
        }
        else { Logger.LogError("get awards record data fiald!"); }
    }
}
