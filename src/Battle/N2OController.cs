/*
 * Drives the nitro button. Init enables the button's UIButton. UseN2O looks up the nitro item by
 * its property type and asks the server to use it on the current player. OnCurrentUserDeath clears
 * the camera's nitro flag.
 */
using System.Collections.Generic;
using Net.Model;

/// <summary>
/// 氮气加速按钮：使用氮气道具
/// </summary>
public class N2OController : UnityEngine.MonoBehaviour
{
    #region field attribute

    /// <summary>
    /// 氮气道具的 property_type
    /// </summary>
    public const int N2OPropertyType = 19;

    private UIButton _btnN2O;

    #endregion

    #region method

    public void Init()
    {
        _btnN2O = GetComponent<UIButton>();
        _btnN2O.isEnabled = true;
    }

    /// <summary>
    /// 活着时对自己使用氮气道具
    /// </summary>
    public void UseN2O()
    {
        FighterStatus currentPlayerStatus = GameSystem.Instance.CurGameLevelInfo.CurrentPlayerStatus;
        // Find returns the first item template with this type. If there is no such template, or no
        // live player status, the press sends nothing.
        t_item_templete n2oItem = GameSystem.Instance.ResourseManager.BaseData.t_item_templete_List.Find(p => p.property_type == N2OPropertyType);
        if (currentPlayerStatus != null && currentPlayerStatus.IsLive && n2oItem != null)
        {
            GameSystem.Instance.NetworkProxy.UseDaoJv(n2oItem.id, new List<long> { currentPlayerStatus.UserID });
        }
    }

    /// <summary>
    /// 死亡时加速结束
    /// </summary>
    public void OnCurrentUserDeath()
    {
        GameSystem.Instance.CurGameLevelInfo.BattleController.CurrentPlayerBattleController.CamController.IsN2Oing = false;
    }

    #endregion
}
