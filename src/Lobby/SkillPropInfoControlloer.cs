/*
 * Fills an ItemTipsData from itemInfoTemp's translated name and description. On click, it shows
 * the shared ItemTipsController beside this object.
 */
using Net.Model;
using UnityEngine;

/// <summary>
/// 奖励中道具图标的说明：点击图标显示道具的名字和说明
/// </summary>
public class SkillPropInfoControlloer : MonoBehaviour
{
    /// <summary>
    /// 道具模板
    /// </summary>
    public t_item_templete itemInfoTemp;

    private ItemTipsData _tipsData = new ItemTipsData();

    /// <summary>
    /// Must be called after itemInfoTemp is set and before any click. strLevel is empty, so the
    /// level label shows blank.
    /// </summary>
    public void InitData()
    {
        _tipsData.ItemTipsType = TipsType.Prop;
        _tipsData.strName = itemInfoTemp.name.Translate();
        _tipsData.strLevel = string.Empty;
        _tipsData.strDescription = itemInfoTemp.description.Translate();
    }

    private void OnClick()
    {
        // Activating the popup first ensures its Awake has cached the labels before InitData
        // writes to them.
        GameSystem.Instance.UIController.LobbyController.MainMenuController.ItemTipsController.SetVisble(true);
        GameSystem.Instance.UIController.LobbyController.MainMenuController.ItemTipsController.data = _tipsData;
        GameSystem.Instance.UIController.LobbyController.MainMenuController.ItemTipsController.InitData();
        GameSystem.Instance.UIController.LobbyController.MainMenuController.ItemTipsController.SetTipsPosition(transform);
    }
}
