/*
 * Loading-screen component: it finds the battle loading child lazily, writes the app and local
 * resource versions into a label, and can detach and destroy itself.
 */
using UnityEngine;

/// <summary>
/// 加载界面（启动场景上）：显示版本号，持有战斗加载界面，进入游戏后可销毁
/// </summary>
public class UILoadingController : MonoBehaviour
{
    #region field attribute

    private UIBattleLoadingController _UIBattleLoadingController;

    /// <summary>
    /// 战斗加载界面（匹配成功后的对战名单）
    /// </summary>
    public UIBattleLoadingController UIBattleLoadingController
    {
        get
        {
            // Found on first use, so callers need no init step; a missing BattleLoading child
            // makes this line throw.
            if (_UIBattleLoadingController == null)
            {
                _UIBattleLoadingController = transform.Find("BattleLoading").GetComponent<UIBattleLoadingController>();
            }
            return _UIBattleLoadingController;
        }
    }

    #endregion

    #region method

    /// <summary>
    /// 显示程序版本和本地资源版本（资源更新完成后调用）
    /// </summary>
    public void ShowVersionInfo()
    {
        UserSettingManager userSettingManager = GameSystem.Instance.UserSettingManager;
        // With app version 1.2 and resource version 35, the label reads v1.2(35).
        transform.Find("LabelVersion").GetComponent<UILabel>().text =
            string.Format("v{0}({1})", userSettingManager.CurAppVersion, userSettingManager.CurrentLocalResourceVersion);
    }

    /// <summary>
    /// 销毁加载界面：先离开启动对象，帧末真正销毁之前启动对象就能重新取得加载界面
    /// </summary>
    public void DestroyLoadingUI()
    {
        transform.parent = null;
        Destroy(gameObject);
    }

    #endregion
}
