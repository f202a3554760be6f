/*
 * Tracks upgrade countdowns for the player's tank parts and reads part data for the UI.
 * DicTankPartTimeListener keeps one timer per part ID. When a timer ends it drops its entry and,
 * if the part is still upgrading, switches it to EnableReceived and calls
 * updateUIOnTankPartStateChanged, which fires the two UI delegates. AddAllTankPartTimeListener
 * covers every upgrading part at once, AddTimeTaskOnCurTankPartUpgrading restarts the timer of one
 * part, and RemoveTankPartTimeListener stops one. Two getters compute a part's remaining upgrade
 * time and a tank's summed maximum part level.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Net.Model;

/// <summary>
/// 玩家坦克部件信息
/// </summary>
public class PlayerTankPartInfo
{

    /// <summary>
    /// Invoked on a part state change; while it is set, the part menu's data is also refreshed.
    /// </summary>
    public Action updateTankPartMenuUIOnTankPartChanged;
    public Action updateStartMenumUIOnTankPartChanged;

    //{ 坦克部件ID,时间剩余监听事件（CD时）}
    private Dictionary<int, TimeListenerEvent> _dicTankPartTimeListener;

    public PlayerTankPartInfo() { }

    /// <summary>
    /// The dictionary is created on first read, so callers never get null.
    /// </summary>
    public Dictionary<int, TimeListenerEvent> DicTankPartTimeListener
    {
        get
        {
            if(_dicTankPartTimeListener == null)
            {
                _dicTankPartTimeListener = new Dictionary<int, TimeListenerEvent>();
            }

            return _dicTankPartTimeListener;
        }
    }

    /// <summary>
    /// Set only once AddAllTankPartTimeListener finds a non-null part list.
    /// </summary>
    public bool IsAddTankPartTimeListener = false;


    /// <summary>
    /// 添加坦克部件CD时间监听
    /// </summary>
    public void AddAllTankPartTimeListener()
    {
        if (GameSystem.Instance.PlayerInfo.TankPartList == null)
        {
            return;
        }
        IsAddTankPartTimeListener = true;
        foreach (KeyValuePair<int, List<TankPartModel>> keyValue in GameSystem.Instance.PlayerInfo.TankPartList)
        {
            for (int i = 0; i < keyValue.Value.Count; i++)
            {
                TankPartModel partItem = keyValue.Value[i];
                // Parts that already have a timer are skipped, so calling this again adds no
                // duplicates.
                if (partItem.PartState == TankPartStateType.Updating && !DicTankPartTimeListener.ContainsKey(partItem.ID))
                {

                    TimeListenerEvent timeTaskItem = GameSystem.Instance.SyncTimeManager.AddTimeListener(partItem.EndTime.GetTimestamp(), true).OnComplete(
                        () =>
                        {
                            DicTankPartTimeListener.Remove(partItem.ID);
                            // The state is checked again because it may have changed while the
                            // timer ran; only a part still upgrading becomes EnableReceived and
                            // triggers the UI update.
                            if (partItem.PartState == TankPartStateType.Updating)
                            {
                                partItem.PartState = TankPartStateType.EnableReceived;
                                updateUIOnTankPartStateChanged();
                            }
                        }
                      ).Start();

                    // The entry is dropped when the timer completes, so the part gets a new timer
                    // when it starts upgrading again.
                    DicTankPartTimeListener.Add(partItem.ID, timeTaskItem);
                }
            }
        }
    }



    /// <summary>
    /// 添加当前坦克部件的计时
    /// </summary>
    /// <param name="_PartModel"></param>
    public void AddTimeTaskOnCurTankPartUpgrading(TankPartModel _PartModel)
    {
        // A timer left from an earlier model of this part is dropped, so the new model gets its own.
        RemoveTankPartTimeListener(_PartModel);
        // After the removal above, the ID is no longer a key, so only the Updating state decides
        // whether a timer starts.
        if (_PartModel.PartState == TankPartStateType.Updating && !DicTankPartTimeListener.ContainsKey(_PartModel.ID))
        {

            TimeListenerEvent timeTaskItem = GameSystem.Instance.SyncTimeManager.AddTimeListener(_PartModel.EndTime.GetTimestamp(), true).OnComplete(() =>
                {
                    DicTankPartTimeListener.Remove(_PartModel.ID);
                    if (_PartModel.PartState == TankPartStateType.Updating)
                    {
                        _PartModel.PartState = TankPartStateType.EnableReceived;
                        updateUIOnTankPartStateChanged();
                    }
                }
              ).Start();

            DicTankPartTimeListener.Add(_PartModel.ID, timeTaskItem);
        }
    }

    /// <summary>
    /// 移除坦克部件计时监听
    /// </summary>
    /// <param name="_PartModel"></param>
    public void RemoveTankPartTimeListener(TankPartModel _PartModel)
    {

        // For a part without a timer this does nothing.
        if (DicTankPartTimeListener.ContainsKey(_PartModel.ID))
        {
            // The dictionary entry goes with the timer, so a later upgrade of the part gets a new one.
            GameSystem.Instance.SyncTimeManager.RemoveTimeListener(DicTankPartTimeListener[_PartModel.ID]);
            DicTankPartTimeListener.Remove(_PartModel.ID);
        }
    }

    /// <summary>
    /// 更新坦克部件状态，给坦克更新菜单界面和坦克进入后的Gui界面更新
    /// </summary>
    public void updateUIOnTankPartStateChanged()
    {
        // The part menu refresh and the start menu delegate are independent; either, both or
        // neither may run.
        if (updateTankPartMenuUIOnTankPartChanged != null)
        {
            //给坦克更新菜单界面更新所选中坦克的一些信息
            updateTankPartMenuUIOnTankPartChanged();
            //顺便获取一次新的坦克信息
            GameSystem.Instance.UIController.LobbyController.MainMenuController.TankPartMenuController.updateTankPartUIInfoData();
        }

        if (updateStartMenumUIOnTankPartChanged != null)
        {
            //给坦克进入后的Gui界面更新提示
            updateStartMenumUIOnTankPartChanged();
        }
    }

    /// <summary>
    /// 获取坦克部件的剩余冷却时间
    /// </summary>
    /// <param name="tankID"></param>
    /// <param name="tankPartID"></param>
    /// <returns></returns>
    public TimeSpan GetTankPartUpgradeRemainTime(int tankID, int tankPartID)
    {
        if (GameSystem.Instance.PlayerInfo.TankPartList.ContainsKey(tankID))
        {
            List<TankPartModel> tankPartDatas = GameSystem.Instance.PlayerInfo.TankPartList[tankID];

            TankPartModel modelData = tankPartDatas.Find(
                (p) => { return p.ID == tankPartID; }
                );

            if (modelData.PartState == TankPartStateType.Updating)
            {
                // A difference of server times; for example, EndTime 12:30:00 with server time
                // 12:25:00 gives 5 minutes. A part past its end time whose timer has not yet fired
                // gives a negative span.
                return modelData.EndTime - GameSystem.Instance.SyncTimeManager.ServerTimeNow;
            }
        }

        // An unknown tank ID, or a part that is not upgrading, gives a zero TimeSpan.
        return new TimeSpan();
    }

    public int getTankPartsMaxlevel(int tankID)
    {

        
        int totalLevel = 0;
        t_player_tank_templete tankdata =  GameSystem.Instance.ResourseManager.BaseData.t_player_tank_templete_List.Find
             ((p) =>  {  return p.id == tankID;});

        // starlevel_up_condition has the form "typeId,value|typeId,value"; only the first field of
        // each entry is used.
        string[] partTypeStr =tankdata.starlevel_up_condition.Split('|');

        foreach(string str in partTypeStr)
        {
            string tankPartItemID = str.Split(',')[0];
            // Each entry adds its part type's max_level; for example, two entries whose types have
            // max_level 10 and 15 give 25.
            totalLevel += GameSystem.Instance.ResourseManager.BaseData.t_tank_part_types_templete_List.Find(
                (p) => { return p.detail_type_id == int.Parse(tankPartItemID); }
                ).max_level;
        }

        return totalLevel;
    }
}
