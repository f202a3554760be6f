/*
 * Shows a player's tank in a lobby menu. The caller passes a TankInfo through UpdateCurViewTankID,
 * and navigating to the menu fills in the player name and level, the tank name and the fighting
 * value, then rebuilds the zengfu icon grid. That grid has one icon for each tank template in the
 * viewed tank's group, in star-level order. Each icon is marked as owned, and as at max level,
 * from the player's HaveTankId list. OnInitMenu must run first to cache the labels, the grid and
 * the icon prefab.
 */
using System.Linq;
using Net.Model;
using UnityEngine;

/// <summary>
/// 查看别人的坦克（聊天中点开坦克展示链接）
/// </summary>
public class TankInfoWindw : LobbyMenuBase
{
    #region field attribute

    /// <summary>
    /// Set by UpdateCurViewTankID; it must be non-null before OnNavigatedTo, which reads it without
    /// a check.
    /// </summary>
    private TankInfo _curViewTankInfo;
    private UILabel _lblPlayerName;
    private UILabel _lblPlayerLevel;
    private UILabel _lblTankName;
    private UILabel _lblTankFighting;
    private UIGrid _gridZengfu;
    private Object _zengfuItemObj;

    #endregion

    #region LobbyMenuBase

    public override void OnInitMenu()
    {
        base.OnInitMenu();
        _lblPlayerName = transform.Find("PlayerInfo/LabelName").GetComponent<UILabel>();
        _lblPlayerLevel = transform.Find("PlayerInfo/LabelLevel").GetComponent<UILabel>();
        _lblTankName = transform.Find("TankInfo/LabelTankName").GetComponent<UILabel>();
        _lblTankFighting = transform.Find("TankInfo/LabelFighting").GetComponent<UILabel>();
        _gridZengfu = transform.Find("TankInfo/ZengfuGrid").GetComponent<UIGrid>();
        _zengfuItemObj = this.GetGameParam("ZengfuItem");
    }

    public override void OnNavigatedTo(NavigationEventArgs navigateFromArgs)
    {
        base.OnNavigatedTo(navigateFromArgs);
        GameSystem.Instance.UIController.LobbyController.MainMenuController.SetGoBackButtonVisualization(true);

        _lblPlayerName.text = _curViewTankInfo.PlayerNickName;
        _lblPlayerLevel.text = "LV." + _curViewTankInfo.PlayerLevel;
        var tank = GameSystem.Instance.ResourseManager.BaseData.t_player_tank_templete_List.Find(p => p.id == _curViewTankInfo.TankID);
        // A TankID missing from the template list leaves the name empty, and the Where below then
        // matches nothing, so the grid stays empty.
        _lblTankName.text = tank == null ? string.Empty : tank.GetTankNameKey().Translate();
        _lblTankFighting.text = _curViewTankInfo.TankFighting.ToString();

        // 增幅图标：与查看的坦克同组的各星级坦克，查看的玩家拥有的点亮
        _gridZengfu.ClearChilddren();
        // Each icon gets its position in star order: a group with star levels 1, 3 and 5 gives the
        // icons Index 0, 1 and 2.
        int index = 0;
        foreach (t_player_tank_templete groupTank in GameSystem.Instance.ResourseManager.BaseData.t_player_tank_templete_List
            .Where(p => tank != null && p.GetTankBaseTemplate().tank_group == tank.GetTankBaseTemplate().tank_group)
            .OrderBy(p => p.GetTankBaseTemplate().starlevel))
        {
            TankIDInfo haveTank = _curViewTankInfo.HaveTankId.Find(p => p.ID == groupTank.id);
            GameObject zengfuObj = (GameObject)Instantiate(_zengfuItemObj);
            zengfuObj.transform.parent = _gridZengfu.transform;
            zengfuObj.transform.localPosition = Vector3.zero;
            zengfuObj.transform.localScale = Vector3.one;
            ZengfuInfoController zengfuInfo = zengfuObj.AddComponent<ZengfuInfoController>();
            zengfuInfo.TankTemplate = groupTank;
            zengfuInfo.Index = index++;
            zengfuInfo.IsHave = haveTank != null;
            zengfuInfo.IsMaxLevel = haveTank != null && haveTank.IsMaxLevel;
            zengfuInfo.Init();
        }
        _gridZengfu.BeginReposition();
    }

    #endregion

    #region method

    /// <summary>
    /// 设置要查看的坦克，NavigateTo 后显示
    /// </summary>
    public void UpdateCurViewTankID(TankInfo tankInfo)
    {
        _curViewTankInfo = tankInfo;
    }

    #endregion
}
