/*
 * Shows the scoreboard for the defend-glory mode, reusing one window that switches between the
 * Battle, Death and Awards states read from RecordState. Server replies arrive through the Recive
 * methods, which store or display ranking lists and set countdown flags. OnUpdate then does the
 * per-frame work those flags ask for: the close animation, the death countdown that ends in an
 * automatic relive, and a three-second auto-close after the awards. OpenWindow must run after
 * RecordState is set, since it picks which buttons to show from that state.
 */
using System;
using System.Collections.Generic;
using Common.Utils;
using Net.Model;
using UnityEngine.EventSystems;
using TalkingData;
using ObjectScript.Battle.Instantiation;
using EffectTools;
using Common.Structs;
using CustomShaders;
using ToolObject.Chat;
using Asset.Manage;
using Services.Friend;
using Common.Graphs;
using Common.ResMgr;
using UnityEngine;
using Common.Structs.ProtoBuf;
using Model.Role.Enum;
using NewResourceSolution;

public class DefendGloryRecordWindow : BaseRecord
{
    /// <summary>
    /// Ranking list from the battle-end reply. ReciveRecordAwards stores it, and it is drawn only
    /// when the window opens in the Awards state.
    /// </summary>
    private List<RecordItemInfo> endRecordItemInfoList;
    UIButton _btnWatch;
    /// <summary>
    /// Set once the awards list has been drawn, so reopening in the Awards state does not rebuild
    /// the rows. Nothing in this class clears it.
    /// </summary>
    bool bAwardFilled = false;
    public DefendGloryRecordWindow():
        base()
    {
    }
    #region 组件事件方法

    public override void InitUI()
    {
        //Window
        _windowDuoQi = transform.Find("WindowDuoQi");
        // The shared prefab holds one panel per mode. All panels except the defend-glory panel are
        // hidden here.
        _windowDuoQi.gameObject.SetActive(false);
        _windowShaLu = transform.Find("WindowShaLU");
        _windowShaLu.gameObject.SetActive(false);
        _windowTianti = transform.Find("WindowLadder");
        _windowTianti.gameObject.SetActive(false);
        _windowZiYouHunZhan = transform.Find("WindowZiYouHunZhan");
        _windowZiYouHunZhan.gameObject.SetActive(false);
        _windowDefendGlory = transform.Find("WindowDefendGlory");
        _windowDefendGlory.gameObject.SetActive(true);

        {
            _lblBattleModel = _windowDefendGlory.Find("LabelTitleMode").GetComponent<UILabel>();
            _btnContinue = _windowDefendGlory.Find("BtnContinue").GetComponent<UIButton>();
            _btnLiJiFuHuo = _windowDefendGlory.Find("BtnReviveImmediately").GetComponent<UIButton>();
            _btnFuHuoBuyDiamond = _windowDefendGlory.Find("BtnRevive").GetComponent<UIButton>();
            _spReviveFg = _windowDefendGlory.Find("BtnRevive/Fg").GetComponent<UISprite>();
            _btnWatch = _windowDefendGlory.Find("BtnWatch").GetComponent<UIButton>();
            // The watch button starts spectating instead of reviving. It is shown only in the
            // Death state.
            EventDelegate.Set(_btnWatch.onClick, BeginSpectatorMode);
            _btnWatch.gameObject.SetActive(false);
            _gridBlue = _windowDefendGlory.Find("GridTeam").GetComponent<UIGrid>();
            _lblContinueCountdown = _btnContinue.transform.Find("Label").GetComponent<UILabel>();
            _lblDeathCountdown = _windowDefendGlory.Find("LabelCountDown").GetComponent<UILabel>();
            _lblDiamod = _windowDefendGlory.Find("BtnRevive/LabelDiamond").GetComponent<UILabel>();
            _lblDiamodNotEnough = _windowDefendGlory.Find("BtnRevive/LabelNotEnough").GetComponent<UILabel>();

            EventDelegate.Set(_btnContinue.onClick, CloseWindow);   // 点击继续回调函数

            EventDelegate.Set(_btnLiJiFuHuo.onClick, () =>          // 免费复活栏点击函数
            {
                // The free-revive handler stops the death countdown first, so OnUpdate does not
                // also send the automatic relive. It then lowers the local counter itself before
                // asking the server.
                if (GameSystem.Instance.PlayerInfo.FreeResurrectionNum > 0)
                {
                    IsDeathCountdown = false;
                    _lblDeathCountdown.gameObject.SetActive(false);
                    GameSystem.Instance.PlayerInfo.FreeResurrectionNum--;
                    GameSystem.Instance.NetworkProxy.RequestRelive(true);
                    GameSystem.Instance.TalkingDataInteraction.EventInteraction.SendEvent(TalkingDataEvent.ReliveInBattle, TalkDataEventOperation.Relive_Type, TalkDataEventOperation.Relive_Free.ToString());
                }
            }
            );

            EventDelegate.Set(_btnFuHuoBuyDiamond.onClick, () =>    // 花钻石栏点击函数
            {
                // A paid revive follows the same pattern, and the diamond price is subtracted
                // locally at once. A click with too small a balance is ignored, which OpenWindow
                // also shows by greying the button.
                if (GameSystem.Instance.PlayerInfo.Diamond >= _fuHuoDiamond)
                {
                    IsDeathCountdown = false;
                    _lblDeathCountdown.gameObject.SetActive(false);
                    GameSystem.Instance.PlayerInfo.Diamond -= _fuHuoDiamond;
                    GameSystem.Instance.NetworkProxy.RequestRelive(true);
                    GameSystem.Instance.TalkingDataInteraction.EventInteraction.SendEvent(TalkingDataEvent.ReliveInBattle, TalkDataEventOperation.Relive_Type, TalkDataEventOperation.Relive_CostDiamonds.ToString(), TalkDataEventOperation.Num, _fuHuoDiamond);
                }
            }
            );
        }
        base.InitUI();
    }

    #endregion

    #region 窗口方法

    public override void OpenWindow()
    {
        // The close animation moves and rescales the panel, so opening resets the flag, the scale
        // and the position to undo any earlier close.
        _isCloseAnimation = false;
        gameObject.SetActive(true);
        _windowDefendGlory.localScale = new Vector3(1, 1, 1);
        _windowDefendGlory.localPosition = new Vector3(0, 0, 0);
        SetTitleName();

        _btnWatch.gameObject.SetActive(false);
        switch (RecordState)
        {
            case OpenRecordState.Awards:
                _lblDeathCountdown.gameObject.SetActive(false);
                _btnContinue.gameObject.SetActive(true);
                _btnFuHuoBuyDiamond.gameObject.SetActive(false);
                _btnLiJiFuHuo.gameObject.SetActive(false);
                if (bAwardFilled == false)
                {
                    bAwardFilled = true;
                    FillRecordItem(endRecordItemInfoList);
                }
                // When the hub has a pending awards callback, a three-second auto-close starts.
                // OnUpdate counts it down and then runs the callback.
                if (GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.AwardsWindowController.CloseWindowBack != null)
                {
                    _isBattleEndShowWindow = true;
                    _recordWindowShowCountdown = DateTime.Now.AddSeconds(3);
                }
                break;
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
                _lblDiamod.gameObject.SetActive(true);
                _btnFuHuoBuyDiamond.enabled = true;
                _spReviveFg.color = Color.white;
                _lblDiamodNotEnough.gameObject.SetActive(false);
                _lblDiamod.text = _fuHuoDiamond.ToString();
                // If the player cannot afford the revive, the not-enough label replaces the price
                // and the button is disabled and greyed. The click handler checks the balance
                // again anyway.
                if (GameSystem.Instance.PlayerInfo.Diamond < _fuHuoDiamond)
                {
                    _lblDiamod.gameObject.SetActive(false);
                    _btnFuHuoBuyDiamond.enabled = false;
                    _spReviveFg.color = Color.grey;
                    _lblDiamodNotEnough.gameObject.SetActive(true);
                }
                break;
            default:
                break;
        }
        base.OpenWindow();
    }

    public override void CloseWindow()
    {
        // Closing from Battle or Death resets the state and leaves the hiding to the animation in
        // OnUpdate. Closing from Awards keeps the Awards state and hides the window at once.
        switch (RecordState)
        {
            case OpenRecordState.Battle:
                RecordState = OpenRecordState.None;
                _isCloseAnimation = true;
                break;
            case OpenRecordState.Death:
                RecordState = OpenRecordState.None;
                _isCloseAnimation = true;
                break;
            case OpenRecordState.Awards:
                RecordState = OpenRecordState.Awards;
                if (GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.AwardsWindowController.CloseWindowBack != null)
                {
                    _isBattleEndShowWindow = false;
                    // The callback is cleared right after it is called, so the auto-close in
                    // OnUpdate and this manual close cannot both run it.
                    GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.AwardsWindowController.CloseWindowBack();
                    GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.AwardsWindowController.CloseWindowBack = null;
                    _lblContinueCountdown.text = "Label_Continue".Translate();
                }
                gameObject.SetActive(false);
                break;
        }
        base.CloseWindow();
    }
    #endregion

    #region 网络协议方法

    public override void ReciveRecordData(bool isSuc, List<RecordItemInfo> rankList)
    {
        // Any new ranking reply ends a running death countdown, so no automatic relive is sent
        // while the normal scoreboard is shown.
        IsDeathCountdown = false;
        base.ReciveRecordData(isSuc, rankList);
    }

    public override void ReciveRecordDeath(IScRecordAgreement death)
    {
        ScDeathShowRecordWindow sm = (ScDeathShowRecordWindow)death;
        // The countdown flag is raised only when the reply succeeded, so a failed reply sends no
        // automatic relive.
        IsDeathCountdown = sm.IsSuccess;
        if (sm.IsSuccess)
        {
            // The state must be Death before OpenWindow runs, because OpenWindow reads it to show
            // the revive buttons. The rows are filled afterwards, since OpenWindow fills them only
            // in the Awards state. _deathCountdown holds the relive deadline.
            RecordState = OpenRecordState.Death;
            _deathCountdown = GetCanReliveLocalTime();
            _lblDeathCountdown.gameObject.SetActive(true);
            IsDeathCountdown = true;
            OpenWindow();
            FillRecordItem(sm.RecordItemInfoList);
        }
        else
        {
            Logger.LogError("get death record data failed!");
        }
    }

    public override void ReciveRecordAwards(IScRecordAgreement awards)
    {
        ScBattleEndRank sm = (ScBattleEndRank)awards;
        IsDeathCountdown = false;
        if (sm.IsSuccess)
        {
            // The awards reply does not open the window. A later OpenWindow call in the Awards
            // state draws this list.
            this.endRecordItemInfoList = sm.RankList;
        }
        else
        {
            Logger.LogError("get death record data failed!");
        }
    }

    #endregion

    protected override void FillRecordItem(List<RecordItemInfo> recordItemInfoList)
    {
        // Rows are rebuilt from scratch on every call, so the grid never keeps rows from an
        // earlier list.
        _gridBlue.ClearChilddren();
        UnityEngine.Object prefab1 = transform.GetGameParam("BattleDefendGloryRankItem");

        for (int i = 0; i < recordItemInfoList.Count; i++)
        {
            // Entries whose UID matches no fighter in the current level are skipped. The icon name
            // comes from two template lookups: the fighter's tank template id gives a base tank
            // entry, and that entry's id is matched to a player tank's res_id. The player tank's
            // features text plus "_low" is the icon.
            FighterStatus fighterStatus = GameSystem.Instance.CurGameLevelInfo.AllFighters.Find(p => p.UserID == recordItemInfoList[i].UID);
            if (fighterStatus != null)
            {
                t_tank_base_templete playerResTank = GameSystem.Instance.ResourseManager.BaseData.t_tank_base_templete_List.Find(p => p.id == fighterStatus.TankResTemplateID);
                t_player_tank_templete playerTank = GameSystem.Instance.ResourseManager.BaseData.t_player_tank_templete_List.Find(p => p.res_id == playerResTank.id);
                string tankIconName = playerTank.features + "_low";
                // The rank label is the 1-based position in the incoming list, not among the drawn
                // rows. If index 1 has no fighter, the rows read 1 and 3.
                int j = i + 1;
                {
                    //添加记录部件
                    GameObject playerRecordItem1 = (GameObject)UnityEngine.Object.Instantiate(prefab1);
                    SetParent(playerRecordItem1.transform, _gridBlue.transform);
                    // Setting the parent keeps the world scale, so the local scale is reset to one
                    // to fit the grid layout.
                    playerRecordItem1.transform.localScale = Vector3.one;
                    // The row script is attached at run time. It is then set up with InitUI, given
                    // its entry and filled with InitData.
                    RecordItem recordItem1 = playerRecordItem1.AddComponent<RecordItem>();
                    recordItem1.InitUI();
                    recordItem1.ItemData = recordItemInfoList[i];
                    recordItem1.InitData(j.ToString(), blue, tankIconName);
                    // The local player's row turns on the item's own sprite as a highlight.
                    if (recordItemInfoList[i].UID == GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID)
                    {
                        recordItem1.GetComponent<UISprite>().enabled = true;
                    }
                }
            }
        }
        // 重排记录部件
        _gridBlue.Reposition();
    }


    private void SetParent(Transform ItemTrans, Transform Parents)
    {
        ItemTrans.parent = Parents;
    }

    /// <summary>
    /// 负责界面地图名字
    /// </summary>
    private void SetTitleName()
    {
        // Difficulty None keeps the map's own name. The three PVE difficulties replace it with a
        // translated title, and any other value keeps the map name.
        string mapName = GetMapTemplet().map_name;
        switch (GameSystem.Instance.CurGameLevelInfo.PVEDifficultyLevel)
        {
            case PVEDifficultyLevel.None:
                {
                    break;
                }
            case PVEDifficultyLevel.Simple:
                {
                    mapName = "SimpleGuardGlory".Translate();
                    break;
                }
            case PVEDifficultyLevel.Middle:
                {
                    mapName = "MiddleGuardGlory".Translate();
                    break;
                }
            case PVEDifficultyLevel.Advanced:
                {
                    mapName = "AdvancedGuardGlory".Translate();
                    break;
                }
        }
        _lblBattleModel.text = mapName;
    }
    
    /// <summary>
    /// 窗口刷新
    /// </summary>
    public override void OnUpdate()
    {
        base.OnUpdate();
        if (_isCloseAnimation)
        {
            closeWindowAnimation();
        }
        if (IsDeathCountdown)
        {
            // One second is added so the label rounds up: with 2.5 s left the span is 3.5 and the
            // label shows 3. The label counts down to 1. Once the deadline itself has passed, the
            // countdown stops and a non-paid relive is requested automatically.
            TimeSpan deathTimeSpan = _deathCountdown.AddSeconds(1) - DateTime.Now;
            if (deathTimeSpan.TotalSeconds >= 1)
            {
                _lblDeathCountdown.text = deathTimeSpan.Seconds.ToString();
            }
            else
            {
                IsDeathCountdown = false;
                GameSystem.Instance.NetworkProxy.RequestRelive(false);
                GameSystem.Instance.TalkingDataInteraction.EventInteraction.SendEvent(TalkingDataEvent.ReliveInBattle, TalkDataEventOperation.Relive_Type,
                    TalkDataEventOperation.Relive_Free.ToString());
            }
        }
        if (_isBattleEndShowWindow)
        {
            // The three-second awards timer set in OpenWindow uses the same rounding and is shown
            // after the Continue text. On expiry the callback runs once and is cleared.
            // CloseWindow then hides the window and finds no callback to run again.
            TimeSpan deathTimeSpan = _recordWindowShowCountdown.AddSeconds(1) - DateTime.Now;
            if (deathTimeSpan.TotalSeconds >= 1)
            {
                _lblContinueCountdown.text = "Label_Continue".Translate() + string.Format("（{0}）", deathTimeSpan.Seconds);
            }
            else
            {
                _isBattleEndShowWindow = false;
                GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.AwardsWindowController.CloseWindowBack();
                GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.AwardsWindowController.CloseWindowBack = null;
                _lblContinueCountdown.text = "Label_Continue".Translate();
                CloseWindow();
            }
        }
    }

    private void closeWindowAnimation()
    {
        Transform end = GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.ViewingRankBtn.transform;
        // Each frame the panel's scale changes by AnimationSuoFangSpeed per second, and it moves
        // toward the hub's viewing-rank button at AnimationYiDoongSpeed units per second. Within
        // CloseDistance the animation stops and the window hides, and the next OpenWindow restores
        // the scale and position.
        _windowDefendGlory.localScale += new Vector3(Time.deltaTime * AnimationSuoFangSpeed, Time.deltaTime * AnimationSuoFangSpeed, 0);
        _windowDefendGlory.position = Vector3.MoveTowards(_windowDefendGlory.position, end.position, Time.deltaTime * AnimationYiDoongSpeed);
        if (Vector3.Distance(_windowDefendGlory.position, end.position) <= CloseDistance)
        {
            _isCloseAnimation = false;
            gameObject.SetActive(false);
        }
    }
}
