using UnityEngine;

/// <summary>
/// 查看别人的坦克（聊天中点开坦克展示链接）
/// </summary>
public class TankInfoWindw : LobbyMenuBase
{
    #region field attribute

    private TankInfo _curViewTankInfo;
    private UILabel _lblPlayerName;
    private UILabel _lblPlayerLevel;
    private UILabel _lblTankName;
    private UILabel _lblTankFighting;

    #endregion

    #region LobbyMenuBase

    public override void OnInitMenu()
    {
        base.OnInitMenu();
        _lblPlayerName = transform.Find("PlayerInfo/LabelName").GetComponent<UILabel>();
        _lblPlayerLevel = transform.Find("PlayerInfo/LabelLevel").GetComponent<UILabel>();
        _lblTankName = transform.Find("TankInfo/LabelTankName").GetComponent<UILabel>();
        _lblTankFighting = transform.Find("TankInfo/LabelFighting").GetComponent<UILabel>();
    }

    public override void OnNavigatedTo(NavigationEventArgs navigateFromArgs)
    {
        base.OnNavigatedTo(navigateFromArgs);
        GameSystem.Instance.UIController.LobbyController.MainMenuController.SetGoBackButtonVisualization(true);

        _lblPlayerName.text = _curViewTankInfo.PlayerNickName;
        _lblPlayerLevel.text = "LV." + _curViewTankInfo.PlayerLevel;
        var tank = GameSystem.Instance.ResourseManager.BaseData.t_player_tank_templete_List.Find(p => p.id == _curViewTankInfo.TankID);
        _lblTankName.text = tank == null ? string.Empty : tank.GetTankNameKey().Translate();
        _lblTankFighting.text = _curViewTankInfo.TankFighting.ToString();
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
