/*
 * Drives the end-of-battle result window. InitUI wires the continue button and hides the window.
 * ReciveBattleAwards stores the award message, sets CloseWindowBack to showAwards and opens the
 * record window in its Awards state. showAwards then displays the win or lose text and one label
 * per award. Continue tears down the battle and returns to the lobby.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 结算窗口的基类：收到结算后先打开结算状态的战绩面板，面板关闭后显示胜负和奖励，继续则回到大厅
/// </summary>
public abstract class BaseAwards : MonoBehaviour, IBattleModelAwards
{
    #region field attribute

    private Action _closeWindowBack;
    private ScBattleAwards _battleAwards;
    private UILabel _lblResult;

    public Action CloseWindowBack
    {
        get { return _closeWindowBack; }
        set { _closeWindowBack = value; }
    }

    #endregion

    #region method

    public virtual void InitUI()
    {
        _lblResult = transform.Find("LabelResult").GetComponent<UILabel>();
        EventDelegate.Set(transform.Find("BtnContinue").GetComponent<UIButton>().onClick, DestroyBattleAndGotoLobby);
        gameObject.SetActive(false);
    }

    public virtual void ReciveBattleAwards(IBattleAwards battleAwards)
    {
        // The cast accepts only ScBattleAwards; any other IBattleAwards implementation throws
        // InvalidCastException here.
        _battleAwards = (ScBattleAwards)battleAwards;
        _closeWindowBack = showAwards;

        BaseRecord recordWindow = GameSystem.Instance.CurGameLevelInfo.GameBattleHubController.RecordWindow;
        recordWindow.RecordState = OpenRecordState.Awards;
        recordWindow.OpenWindow();
    }

    /// <summary>
    /// 显示胜负和每种奖励的数量
    /// </summary>
    private void showAwards()
    {
        gameObject.SetActive(true);
        _lblResult.text = (_battleAwards.IsWin ? "Label_Win" : "Label_Lose").Translate();
        foreach (KeyValuePair<FighterPropsType, int> award in _battleAwards.AwardDic)
        {
            // Each award type's enum name is used as the child path under Awards, so the prefab
            // needs one label named after every type the server sends.
            transform.Find("Awards/" + award.Key).GetComponent<UILabel>().text = award.Value.ToString();
        }
    }

    public void DestroyBattleAndGotoLobby()
    {
        GameSystem.Instance.CurGameLevelInfo.DestroyBattleAndGotoLobby();
    }

    #endregion
}
