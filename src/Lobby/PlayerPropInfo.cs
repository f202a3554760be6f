/*
 * Keeps the player's owned prop list and the in-battle limit. Each server result handler first
 * stores the returned list on success, keeping the old one on failure. It then calls the matching
 * completion method on the prop window, reached through MainMenuController, so the window redraws
 * from the stored list. Box opening additionally fires OnOpenBoxComplete afterwards.
 */
using System;
using System.Collections.Generic;
using Net.Model;

/// <summary>
/// 玩家拥有的道具；服务器的道具列表与每次装备、卸下、购买、出售、开箱的结果都在这里更新
/// </summary>
public class PlayerPropInfo
{
    #region field attribute

    private List<IProp> _playerOwnedPropList = new List<IProp>();
    private int _propUpperLimitInBattle;

    /// <summary>
    /// 开箱完成（仓库道具详情界面用来刷新数量）
    /// </summary>
    public Action OnOpenBoxComplete;

    public List<IProp> PlayerOwnedPropList
    {
        get { return _playerOwnedPropList; }
    }

    /// <summary>
    /// 一种增益道具带进战斗的数量上限
    /// </summary>
    public int PropUpperLimitInBattle
    {
        get { return _propUpperLimitInBattle; }
    }

    #endregion

    #region method

    /// <summary>
    /// 当前坦克的技能道具：技能等于坦克 skill_group_id 第一项的技能道具模板
    /// </summary>
    public t_item_templete GetCurTankSkillPropTemplete()
    {
        t_player_tank_templete tankTemplate = GameSystem.Instance.PlayerInfo.GetCurrentEquipmentTankTemplate();
        // Example: skill_group_id "101,102" gives "101", which is compared as a string with each
        // skill template's skill. When nothing matches, Find returns null.
        string skillID = tankTemplate.skill_group_id.Split(',')[0];

        return GameSystem.Instance.ResourseManager.BaseData.t_item_templete_List.Find(p => p.item_type == (int)PropType.SkillProp && p.skill.ToString() == skillID);
    }

    /// <summary>
    /// 服务器同步的道具列表
    /// </summary>
    public void OnSyncPropList(int propUpperLimitInBattle, List<IProp> propList)
    {
        _propUpperLimitInBattle = propUpperLimitInBattle;
        _playerOwnedPropList = propList;
    }

    /// <summary>
    /// 装备道具返回
    /// </summary>
    public void OnReceivePropEquipment(bool isSuccess, List<IProp> propList)
    {
        // The list must be stored first, because the window's handler reads PlayerOwnedPropList
        // when it redraws.
        updatePropList(isSuccess, propList);
        GameSystem.Instance.UIController.LobbyController.MainMenuController.DaoJvWindowController.OnPropEquipmentComplete(isSuccess);
    }

    /// <summary>
    /// 卸下道具返回
    /// </summary>
    public void OnReceivePropUnLoad(bool isSuccess, List<IProp> propList)
    {
        updatePropList(isSuccess, propList);
        GameSystem.Instance.UIController.LobbyController.MainMenuController.DaoJvWindowController.OnPropUnLoadComplete(isSuccess);
    }

    /// <summary>
    /// 购买道具返回
    /// </summary>
    public void OnReceiveBuyProp(bool isSuccess, List<IProp> propList)
    {
        updatePropList(isSuccess, propList);
        GameSystem.Instance.UIController.LobbyController.MainMenuController.DaoJvWindowController.OnBuyPropComplete(isSuccess);
    }

    /// <summary>
    /// 出售道具返回
    /// </summary>
    public void OnReceiveSaleProp(bool isSuccess, List<IProp> propList)
    {
        updatePropList(isSuccess, propList);
        GameSystem.Instance.UIController.LobbyController.MainMenuController.DaoJvWindowController.OnSalePropComplete(isSuccess);
    }

    /// <summary>
    /// 开箱返回：刷新仓库，再通知道具详情界面
    /// </summary>
    public void OnReceiveOpenProp(bool isSuccess, List<IProp> propList)
    {
        updatePropList(isSuccess, propList);
        GameSystem.Instance.UIController.LobbyController.MainMenuController.DaoJvWindowController.OnOpenPropComplete(isSuccess);

        if (isSuccess)
        {
            // Fires after the window has redrawn, and only on success.
            OnOpenBoxComplete.Execute();
        }
    }

    private void updatePropList(bool isSuccess, List<IProp> propList)
    {
        if (isSuccess)
        {
            // The server list replaces the local one wholesale; entries are not merged.
            _playerOwnedPropList = propList;
        }
        else
        {
            Logger.LogWarning("Prop operation failed!");
        }
    }

    #endregion
}
