/*
 * Shows the player's chip store as a grid of named chip items and opens a tip window for a chip
 * when it is clicked. OnInitMenu finds and hides the tip window and loads the ChipItem prefab.
 * OnNavigatedTo rebuilds the grid from PlayerchipInfo.ChipStoreList on each entry.
 */
using UnityEngine;

/// <summary>
/// 芯片系统界面：已装备的芯片及其说明弹窗
/// </summary>
public class ChipSystemController : LobbyMenuBase
{
    private ChipInfoTipsController _chipInfoTipsController;
    private UIGrid _gridChip;
    private Object _chipItemObj;

    /// <summary>
    /// 芯片说明弹窗
    /// </summary>
    public ChipInfoTipsController ChipInfoTipsController
    {
        get { return _chipInfoTipsController; }
    }

    public override void OnInitMenu()
    {
        base.OnInitMenu();

        _chipInfoTipsController = transform.Find("ChipInfoTips").GetComponent<ChipInfoTipsController>();
        _chipInfoTipsController.gameObject.SetActive(false);
        _gridChip = transform.Find("ChipGrid").GetComponent<UIGrid>();
        _chipItemObj = this.GetGameParam("ChipItem");
    }

    /// <summary>
    /// 按芯片库生成芯片格，点击一块芯片弹出它的说明
    /// </summary>
    public override void OnNavigatedTo(NavigationEventArgs navigateFromArgs)
    {
        base.OnNavigatedTo(navigateFromArgs);
        GameSystem.Instance.UIController.LobbyController.MainMenuController.SetGoBackButtonVisualization(true);

        // The grid is emptied on every entry, so it reflects the store's current content rather
        // than the last visit.
        _gridChip.ClearChilddren();
        foreach (chipStoreModel chip in GameSystem.Instance.PlayerInfo.PlayerchipInfo.ChipStoreList)
        {
            GameObject chipObj = (GameObject)Object.Instantiate(_chipItemObj);
            chipObj.transform.parent = _gridChip.transform;
            chipObj.transform.localPosition = Vector3.zero;
            chipObj.transform.localScale = Vector3.one;
            chipObj.transform.Find("LabelName").GetComponent<UILabel>().text = chip.Name.Translate();

            // Copied into a local, so each click handler keeps its own chip.
            chipStoreModel chipData = chip;
            UIEventListener.Get(chipObj).onClick = go =>
            {
                // The tip window is activated before Refrush fills it with this chip.
                _chipInfoTipsController.gameObject.SetActive(true);
                _chipInfoTipsController.Refrush(chipData);
            };
        }
        _gridChip.BeginReposition();
    }
}
