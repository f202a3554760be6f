/*
 * Runs an in-battle scoreboard window and sets its buttons and countdowns according to
 * RecordState. Server replies arrive in two ways. ReciveRecordDeath opens the window with a forced
 * revive countdown. ReciveRecordAwards only stores the final rank list and sets the Awards state
 * for the next OpenWindow. OnUpdate drives the close animation, the death countdown that requests
 * a revive when it expires, and a three-second awards countdown that fires the awards controller's
 * CloseWindowBack. InitUI must run first, because every other member reads the widget references
 * it caches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Core;
using Net.Model;
public class FreedomRecordWindow : BaseRecord
{
    private UIButton _btnWatch;
    /// <summary>
    /// Final rank list stored by ReciveRecordAwards and turned into grid rows the first time
    /// OpenWindow runs in the Awards state.
    /// </summary>
    private List<RecordItemInfo> endRecordItemInfoList;
    /// <summary>
    /// Starts true and is cleared on the first Awards open, so later Awards opens keep the rows
    /// already built instead of rebuilding them.
    /// </summary>
    private bool _isAwardFillData = true;

    /// <summary>
    /// Caches widgets by child path under the one visible sub-window; the other two sub-windows are
    /// looked up only to be hidden. A missing child makes GetComponent on Find's null result throw,
    /// so these paths must match the prefab.
    /// </summary>
    public override void InitUI()
    {

        _windowDuoQi = transform.Find("WindowDuoQi");
        _windowZiYouHunZhan = transform.Find("WindowZiYouHunZhan");
        _windowShaLu = transform.Find("WindowShaLU");

        _windowDuoQi.gameObject.SetActive(false);
        _windowShaLu.gameObject.SetActive(false);
        _windowZiYouHunZhan.gameObject.SetActive(true);
        _lblBattleModel = _windowZiYouHunZhan.Find("LabelTitleMode").GetComponent<UILabel>();
        _btnContinue = _windowZiYouHunZhan.Find("BtnContinue").GetComponent<UIButton>();
        _lblContinueCountdown = _btnContinue.transform.Find("Label").GetComponent<UILabel>();
        Transform btnFuHuo = _windowZiYouHunZhan.Find("BtnRevive");
        _btnFuHuoBuyDiamond = btnFuHuo.GetComponent<UIButton>();
        _lblDiamod = _btnFuHuoBuyDiamond.transform.Find("LabelDiamond").GetComponent<UILabel>();
        // The price label is written only here; OpenWindow does not refresh it.
        _lblDiamod.text = _fuHuoDiamond.ToString();
        _lblReviveImmediately = _btnFuHuoBuyDiamond.transform.Find("Label").GetComponent<UILabel>();
        Transform btnLiJiFuHuo = _windowZiYouHunZhan.Find("BtnReviveImmediately");
        _btnLiJiFuHuo = btnLiJiFuHuo.GetComponent<UIButton>();
        _lblDeathForcedCountdown = _windowZiYouHunZhan.Find("LabelCountDown").GetComponent<UILabel>();
        _lblDeathForcedCountdown.gameObject.SetActive(false);
        _recordGrid = _windowZiYouHunZhan.Find("GridBlue").GetComponent<UIGrid>();
        _lblDiamodNotEnough = _btnFuHuoBuyDiamond.transform.Find("LabelNotEnough").GetComponent<UILabel>();
        _lblDiamodNotEnough.text = "label_Diamond_NotEnough".Translate();
        _lblDiamodNotEnough.gameObject.SetActive(false);
        _btnWatch = _windowZiYouHunZhan.Find("BtnWatch").GetComponent<UIButton>();
        _btnWatch.gameObject.SetActive(false);
        _spReviveFg = _btnFuHuoBuyDiamond.transform.Find("Fg").GetComponent<UISprite>();

        _lblBattleModel.text = GetMapTemplet().map_name.Translate();
        EventDelegate.Set(_btnContinue.onClick,
            () =>
            {
                CloseWindow();
            });
        // 钻石复活
        EventDelegate.Set(_btnFuHuoBuyDiamond.onClick,
            () =>
            {
                // Rechecks the balance at click time, and on success stops the forced countdown
                // before requesting, so OnUpdate cannot also send an automatic revive.
                if (GameSystem.Instance.PlayerInfo.Diamond >= _fuHuoDiamond)
                {
                    IsDeathCountdown = false;
                    _lblDeathForcedCountdown.gameObject.SetActive(false);
                    GameSystem.Instance.NetworkProxy.RequestRelive(true);
                    GameSystem.Instance.TalkingDataInteraction.EventInteraction.SendEvent(TalkingDataEvent.ReliveInBattle,
                        TalkDataEventOperation.Relive_Type, TalkDataEventOperation.Relive_CostDiamonds.ToString(),
                        TalkDataEventOperation.Num, _fuHuoDiamond);
                }
            });
        // 立即复活
        EventDelegate.Set(_btnLiJiFuHuo.onClick,
            () =>
            {
                if (GameSystem.Instance.PlayerInfo.FreeResurrectionNum > 0)
                {
                    IsDeathCountdown = false;
                    _lblDeathForcedCountdown.gameObject.SetActive(false);
                    // The free-revive count is decremented locally before the request is sent, and
                    // the click does nothing once the count is zero.
                    GameSystem.Instance.PlayerInfo.FreeResurrectionNum--;
                    GameSystem.Instance.NetworkProxy.RequestRelive(true);
                    GameSystem.Instance.TalkingDataInteraction.EventInteraction.SendEvent(TalkingDataEvent.ReliveInBattle,
                        TalkDataEventOperation.Relive_Type, TalkDataEventOperation.Relive_Free.ToString());
                }
            });
        base.InitUI();
    }
    public override void OpenWindow()
    {
        // The flag is cleared and the scale and position reset because a previous close animation
        // grows _windowZiYouHunZhan and moves it toward the rank button.
        _isSetAnim = false;
        base.gameObject.SetActive(true);
        _windowZiYouHunZhan.localScale = new Vector3(1, 1, 1);
        _windowZiYouHunZhan.localPosition = new Vector3(0, 0, 0);

        switch (RecordState)
        {
            case OpenRecordState.Battle:
                _btnContinue.gameObject.SetActive(true);
                _btnFuHuoBuyDiamond.gameObject.SetActive(false);
                _btnLiJiFuHuo.gameObject.SetActive(false);
                _lblContinueCountdown.text = "Label_Continue".Translate();
                _lblDeathForcedCountdown.gameObject.SetActive(false);
                break;
            case OpenRecordState.Death:
                _btnContinue.gameObject.SetActive(false);
                _btnFuHuoBuyDiamond.gameObject.SetActive(true);
                _btnLiJiFuHuo.gameObject.SetActive(false);
                _lblDiamod.gameObject.SetActive(true);
                _lblReviveImmediately.gameObject.SetActive(true);
                _btnFuHuoBuyDiamond.enabled = true;
                _spReviveFg.color = Color.white;
                _lblDiamodNotEnough.gameObject.SetActive(false);
                // When diamonds fall short, the buy button is disabled, greyed and shows the
                // not-enough text; for example, 30 diamonds against a price of 50 takes this
                // branch, while 50 against 50 does not.
                if (GameSystem.Instance.PlayerInfo.Diamond < _fuHuoDiamond)
                {
                    _lblDiamod.gameObject.SetActive(false);
                    _btnFuHuoBuyDiamond.enabled = false;
                    _spReviveFg.color = Color.grey;
                    _lblDiamodNotEnough.gameObject.SetActive(true);
                    _lblReviveImmediately.gameObject.SetActive(false);
                }
                break;
            case OpenRecordState.Awards:
                _lblDeathForcedCountdown.gameObject.SetActive(false);
                _btnContinue.gameObject.SetActive(true);
                _btnFuHuoBuyDiamond.gameObject.SetActive(false);
                _btnLiJiFuHuo.gameObject.SetActive(false);
                if (_isAwardFillData)
                {
                    _isAwardFillData = false;
                    FillRecordItem(endRecordItemInfoList);
                }
                // The three-second auto-close starts only when the awards controller has a pending
                // callback; OnUpdate fires that callback when the countdown expires.
                if (GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.AwardsWindowController.CloseWindowBack != null)
                {
                    _isBattleEndShowWindow = true;
                    _recordWindowShowCountdown = DateTime.Now.AddSeconds(3);
                }
                break;
        }

        base.OpenWindow();
    }

    /// <summary>
    /// Battle and Death closes hand off to the animation in OnUpdate instead of hiding at once. The
    /// Awards close runs any pending callback, hides immediately and keeps the Awards state.
    /// </summary>
    public override void CloseWindow()
    {
        switch (RecordState)
        {
            case OpenRecordState.Battle:
                RecordState = OpenRecordState.None;
                _isSetAnim = true;
                break;
            case OpenRecordState.Death:
                RecordState = OpenRecordState.None;
                _isSetAnim = true;
                break;
            case OpenRecordState.Awards:
                RecordState = OpenRecordState.Awards;
                // The callback is nulled right after it runs, so a second CloseWindow, or the
                // auto-close in OnUpdate, finds nothing left to invoke.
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
    /// Each frame this grows the window's x and y scale by deltaTime times AnimationSuoFangSpeed
    /// and moves the window toward the rank button by at most deltaTime times
    /// AnimationYiDoongSpeed. Once within CloseDistance it stops the animation and hides the
    /// window.
    /// </summary>
    void closeWindowAnimation()
    {
        Transform target = GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.ViewingRankBtn.transform;
        _windowZiYouHunZhan.localScale += new Vector3(Time.deltaTime * AnimationSuoFangSpeed, Time.deltaTime * AnimationSuoFangSpeed, 0);
        _windowZiYouHunZhan.position = Vector3.MoveTowards(_windowZiYouHunZhan.position, target.position,
            Time.deltaTime * AnimationYiDoongSpeed);
        if (Vector3.Distance(_windowZiYouHunZhan.position, target.position) <= CloseDistance)
        {
            _isSetAnim = false;
            base.gameObject.SetActive(false);
        }
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        if (_isSetAnim)
        {
            closeWindowAnimation();
        }
        if (IsDeathCountdown)
        {
            // Adding one second makes the label count down to 1 and end as the deadline passes.
            // With a deadline 3 s away, timeSpan starts just under 4 s and shows 3, then 2, then
            // 1; once it is under 1 s, the revive is requested.
            TimeSpan timeSpan = _deathForcedCountdown.AddSeconds(1) - DateTime.Now;
            if (timeSpan.TotalSeconds >= 1)
            {
                _lblDeathForcedCountdown.text = timeSpan.Seconds.ToString();
            }
            else
            {
                IsDeathCountdown = false;
                // Reaching the deadline sends a revive request with false, unlike the true sent by
                // both button handlers, yet logs it as a free revive.
                GameSystem.Instance.NetworkProxy.RequestRelive(false);
                GameSystem.Instance.TalkingDataInteraction.EventInteraction.SendEvent(TalkingDataEvent.ReliveInBattle,
                    TalkDataEventOperation.Relive_Type, TalkDataEventOperation.Relive_Free.ToString());
            }
        }
        if (_isBattleEndShowWindow)
        {
            // Uses the same one-second offset as the death countdown; the label reads the continue
            // text plus the remaining seconds in full-width brackets.
            TimeSpan timeSpan = _recordWindowShowCountdown.AddSeconds(1) - DateTime.Now;
            if (timeSpan.TotalSeconds >= 1)
            {
                _lblContinueCountdown.text = "Label_Continue".Translate() + string.Format("（{0}）", timeSpan.Seconds);
            }
            else
            {
                _isBattleEndShowWindow = false;
                // The callback is invoked and nulled before CloseWindow, so CloseWindow's own
                // Awards branch sees null and skips it.
                GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.AwardsWindowController.CloseWindowBack();
                GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.AwardsWindowController.CloseWindowBack = null;
                _lblContinueCountdown.text = "Label_Continue".Translate();
                CloseWindow();
            }
        }

    }

    public override void ReciveRecordDeath(IScRecordAgreement death)
    {
        // The cast throws InvalidCastException if a different record type is passed in.
        ScDeathShowRecordWindow deathObj = (ScDeathShowRecordWindow)death;
        if (deathObj.IsSuccess)
        {
            // The state is set before OpenWindow so that its Death branch lays out the revive
            // buttons. The deadline is read before IsDeathCountdown is enabled, so OnUpdate counts
            // against the new time.
            RecordState = OpenRecordState.Death;

            _deathForcedCountdown = GetCanReliveLocalTime();
            OpenWindow();

            FillRecordItem(deathObj.RecordItemInfoList);

            _lblDeathForcedCountdown.gameObject.SetActive(true);
            IsDeathCountdown = true;
        }
        else
        {
            Logger.LogError("get death record data fiald!");
        }
    }

    /// <summary>
    /// Rows are numbered in list order starting at 1. Entries whose UID is not among AllFighters
    /// are skipped without using up a number, so [A, missing, B] gives A rank 1 and B rank 2. The
    /// local player's row is green with its background sprite enabled; all other rows are red.
    /// </summary>
    protected override void FillRecordItem(List<RecordItemInfo> recordList)
    {
        ClearRecordGrid(_recordGrid);

        int ranking = 1;
        UnityEngine.Object recordItem = transform.GetGameParam("BattleDefendGloryRankItem");
        foreach (var item in recordList)
        {
            FighterStatus fighter = GameSystem.Instance.CurGameLevelInfo.AllFighters.Find(p => p.UserID == item.UID);

            if (fighter == null)
            {
                continue;
            }

            t_tank_base_templete playerResTank =
                GameSystem.Instance.ResourseManager.BaseData.t_tank_base_templete_List.Find(
                    p => p.id == fighter.TankResTemplateID);

            t_player_tank_templete tankTemplete =
                GameSystem.Instance.ResourseManager.BaseData.t_player_tank_templete_List.Find(p => p.res_id == playerResTank.id);

            // The icon name is taken from the player tank template whose res_id matches the
            // fighter's base tank template, with "_low" appended.
            string tankIconName = tankTemplete.features + "_low";

            GameObject obj = Instantiate(recordItem) as GameObject;
            obj.transform.parent = _recordGrid.transform;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localRotation = Quaternion.identity;
            obj.transform.localScale = Vector3.one;
            // InitUI must come before InitData, and ItemData must be set between them, because
            // InitData reads both the cached labels and ItemData.
            RecordItem recordItemScript = obj.AddComponent<RecordItem>();
            recordItemScript.InitUI();
            recordItemScript.ItemData = item;
            if (GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID == item.UID)
            {
                recordItemScript.InitData(ranking.ToString(), green, tankIconName);
            }
            else
            {
                recordItemScript.InitData(ranking.ToString(), red, tankIconName);
            }

            if (item.UID == GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID)
                recordItemScript.GetComponent<UISprite>().enabled = true;

            ranking++;
        }
        _recordGrid.BeginReposition();
    }

    public override void ReciveRecordAwards(IScRecordAgreement awards)
    {
        ScBattleEndRank awardsObj = (ScBattleEndRank)awards;
        // The death countdown is stopped whatever the result. On success the list is only stored
        // and the state set; the window opens on the next OpenWindow call, not here.
        IsDeathCountdown = false;
        if (awardsObj.IsSuccess)
        {
            endRecordItemInfoList = awardsObj.RankList;
            RecordState = OpenRecordState.Awards;
        }
        else
        {
            Logger.LogError("get awards record data fiald!");
        }
    }
}
