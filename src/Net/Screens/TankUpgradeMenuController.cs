/*
 * Handles the tank evolution reply. A failure is only logged. On success it records the new
 * template, looks up the ZengFu child once, and shows the stat gain from the equipped tank to the
 * evolved one, or the full-level view when both are the same.
 */
using Net.Model;
using UnityEngine;

/// <summary>
/// 坦克升级（进化）界面
/// </summary>
public class TankUpgradeMenuController : MonoBehaviour
{
    #region field attribute

    /// <summary>
    /// 最近一次进化成功得到的坦克
    /// </summary>
    private int _evolvedTankTemplateID;

    private ZengFuController _zengFuController;

    #endregion

    #region method

    /// <summary>
    /// 坦克进化的应答：成功则记下进化后的坦克，弹出增幅对比（当前坦克到进化后的坦克；坦克不变时为满级增幅）
    /// </summary>
    public void OnReceiveTankEvolution(ScTankEvolution tankEvolution)
    {
        if (!tankEvolution.IsSuccess)
        {
            Logger.Log("坦克进化失败，结果：" + tankEvolution.ResultCode);
            return;
        }
        _evolvedTankTemplateID = tankEvolution.TankTemplateID;

        // Found and initialised on the first successful reply only, then reused.
        if (_zengFuController == null)
        {
            _zengFuController = transform.Find("ZengFu").GetComponent<ZengFuController>();
            _zengFuController.Init();
        }
        t_player_tank_templete preTank = GameSystem.Instance.PlayerInfo.GetCurrentEquipmentTankTemplate();
        t_player_tank_templete evolvedTank = GameSystem.Instance.ResourseManager.BaseData.t_player_tank_templete_List.Find(p => p.id == _evolvedTankTemplateID);
        // Compared by reference: when the equipped template and the looked-up evolved template are
        // the same object, the full-level view is shown instead of a comparison.
        if (evolvedTank == preTank)
        {
            _zengFuController.MaxZengFu(evolvedTank);
        }
        else
        {
            _zengFuController.ShowZengFu(preTank, evolvedTank);
        }
    }

    #endregion
}
