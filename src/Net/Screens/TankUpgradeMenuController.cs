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

    #endregion

    #region method

    /// <summary>
    /// 坦克进化的应答：成功则记下进化后的坦克
    /// </summary>
    public void OnReceiveTankEvolution(ScTankEvolution tankEvolution)
    {
        if (!tankEvolution.IsSuccess)
        {
            Logger.Log("坦克进化失败，结果：" + tankEvolution.ResultCode);
            return;
        }
        _evolvedTankTemplateID = tankEvolution.TankTemplateID;
    }

    #endregion
}
