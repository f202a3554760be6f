/*
 * Shows the state of each part of the player's equipped tank, and the remaining time for parts
 * being upgraded. Each part's labels sit under a child of PartGrid named by the part ID.
 * Navigating to the menu draws the states once and registers the time refresh as the player data's
 * part-changed callback. That refresh also runs every frame in Update, and the callback is cleared
 * on leaving.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 坦克部件界面：显示当前坦克各部件的状态
/// </summary>
public class TankPartMenuController : LobbyMenuBase
{
    #region field attribute

    private Transform _transPartGrid;

    #endregion

    #region LobbyMenuBase

    public override void OnInitMenu()
    {
        base.OnInitMenu();
        _transPartGrid = transform.Find("PartGrid");
    }

    public override void OnNavigatedTo(NavigationEventArgs navigateFromArgs)
    {
        base.OnNavigatedTo(navigateFromArgs);
        GameSystem.Instance.UIController.LobbyController.MainMenuController.SetGoBackButtonVisualization(true);
        // Assigned, not added, so it replaces any handler already there; OnNavigatedFrom sets it
        // back to null.
        GameSystem.Instance.PlayerInfo.PlayerTankPartInfo.updateTankPartMenuUIOnTankPartChanged = updateTankPartRemainTime;
        updateTankPartUIInfoData();
        updateTankPartRemainTime();
    }

    public override void OnNavigatedFrom(NavigationEventArgs navigateToArgs)
    {
        base.OnNavigatedFrom(navigateToArgs);
        GameSystem.Instance.PlayerInfo.PlayerTankPartInfo.updateTankPartMenuUIOnTankPartChanged = null;
    }

    #endregion

    #region unity

    /// <summary>
    /// 界面显示时每帧刷新升级倒计时
    /// </summary>
    private void Update()
    {
        updateTankPartRemainTime();
    }

    #endregion

    #region method

    /// <summary>
    /// 按玩家数据刷新当前坦克各部件（以部件 ID 为名的格子）的状态
    /// </summary>
    public void updateTankPartUIInfoData()
    {
        List<TankPartModel> partList;
        // A tank with no entry in TankPartList leaves every label as it was.
        if (!GameSystem.Instance.PlayerInfo.TankPartList.TryGetValue(GameSystem.Instance.PlayerInfo.CurrentEqquipmentTankId, out partList))
        {
            return;
        }
        foreach (TankPartModel part in partList)
        {
            // Each part ID needs a matching PartGrid child with a LabelState, or the Find returns
            // null and this line throws.
            _transPartGrid.Find(part.ID + "/LabelState").GetComponent<UILabel>().text = part.PartState.ToString().Translate();
        }
    }

    /// <summary>
    /// 升级中的部件显示剩余时间，其它部件不显示
    /// </summary>
    private void updateTankPartRemainTime()
    {
        int tankID = GameSystem.Instance.PlayerInfo.CurrentEqquipmentTankId;
        List<TankPartModel> partList;
        if (!GameSystem.Instance.PlayerInfo.TankPartList.TryGetValue(tankID, out partList))
        {
            return;
        }
        foreach (TankPartModel part in partList)
        {
            // Any state other than Updating writes an empty string, so once a part leaves Updating
            // its timer disappears on the next refresh.
            _transPartGrid.Find(part.ID + "/LabelTime").GetComponent<UILabel>().text = part.PartState == TankPartStateType.Updating
                ? GameSystem.Instance.CommonService.GetRemainTimeString(GameSystem.Instance.PlayerInfo.PlayerTankPartInfo.GetTankPartUpgradeRemainTime(tankID, part.ID))
                : string.Empty;
        }
    }

    #endregion
}
