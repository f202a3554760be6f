/*
 * Shows a tooltip for one tech item when its UI element is clicked. Each click rebuilds the
 * tooltip data from the assigned template and the player's current tech data, then passes it to
 * the shared item tips panel and positions the panel at this element.
 */
using UnityEngine;
using Net.Model;
using Net.Message;

public class TechInfoControllor : MonoBehaviour
{

    /// <summary>
    /// 科技数据表
    /// </summary>
    public t_skin_templete skinInfoTemp;

    ItemTipsData tipsData = new ItemTipsData();

    public static TipsType tipsType = TipsType.Tech;

    /// <summary>
    /// Returns early when no template is assigned, leaving tipsData with whatever it held before,
    /// or default values on the first call.
    /// </summary>
    public void InitData()
    {
        if (skinInfoTemp == null)
        {
            return;
        }

        tipsData.ItemTipsType = tipsType;

        tipsData.strName = skinInfoTemp.name.Translate();

        tipsData.strLevel = "LV" + skinInfoTemp.skin_level;

        // The translated description is a format string; its {0} placeholder receives the player's
        // attribute text for this tech template id.
        tipsData.strDescription = string.Format(skinInfoTemp.description_a.Translate(),
                                                GameSystem.Instance.PlayerInfo.TechDataInfo.
                                                    GetTechAttributeString(skinInfoTemp.id));
    }

    /// <summary>
    /// Calls InitData first so the tooltip reflects the player's tech state at click time rather
    /// than when the object was created.
    /// </summary>
    void OnClick()
    {
        InitData();

        GameSystem.Instance.UIController.LobbyController.MainMenuController.ItemTipsController.SetVisble(true);

        // The data must be assigned before the panel's InitData, which is called next.
        GameSystem.Instance.UIController.LobbyController.MainMenuController.ItemTipsController.data = tipsData;

        GameSystem.Instance.UIController.LobbyController.MainMenuController.ItemTipsController.InitData();

        GameSystem.Instance.UIController.LobbyController.MainMenuController.ItemTipsController.SetTipsPosition(transform);
        
    }
}
