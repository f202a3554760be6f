/*
 * Shows the result of a chip draw in a lobby window and sends its two buttons back to
 * ChipCoreBuyController. InitUI must run first. It finds the labels, the grid and the row prefab
 * under the window, wires the buttons and hides the window. OnReceiveAwardChip then opens the
 * window, spawns a short-lived title effect chosen by the subclass, and rebuilds the grid with one
 * row per awarded chip. Subclasses supply the effect, the draw-again text and pricing (through
 * updateChipAwardUI) and how a repeat draw is made; OnBtnChipBuy passes a draw type to the
 * controller.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 抽芯片的结果界面：标题特效、得到的芯片、再抽一次和关闭
/// </summary>
public abstract class UIChipBuyResult : MonoBehaviour
{
    #region field attribute

    /// <summary>
    /// Same object as GridBuyResult, held as a UIGrid so that rows can be cleared and laid out.
    /// </summary>
    private UIGrid _gridBuyResult;
    private UIButton _btnAgainBuy;
    private UIButton _btnClose;
    /// <summary>
    /// Row prefab read from the grid in InitUI and cloned once for each awarded chip.
    /// </summary>
    private Object _chipAwardItemObj;

    protected UILabel LblBuyType { get; private set; }

    protected UILabel LblRemainFreeTime { get; private set; }

    protected UILabel LblDiscount { get; private set; }

    protected UILabel LblTipsInResultWindow { get; private set; }

    protected UILabel LblDiamond { get; private set; }

    /// <summary>
    /// 芯片的表格，上面配置了芯片条和标题特效
    /// </summary>
    protected Transform GridBuyResult { get; private set; }

    /// <summary>
    /// 标题特效显示的秒数
    /// </summary>
    protected float EffectDestroyTime { get; set; }

    #endregion

    #region method

    public virtual void InitUI()
    {
        GridBuyResult = transform.Find("Window/GridBuyResult");
        _gridBuyResult = GridBuyResult.GetComponent<UIGrid>();
        _chipAwardItemObj = GridBuyResult.GetGameParam("ChipAwardItem");

        LblBuyType = transform.Find("Window/BtnAgainBuy/LblBuyType").GetComponent<UILabel>();
        LblRemainFreeTime = transform.Find("Window/LblRemainFreeTime").GetComponent<UILabel>();
        LblDiscount = transform.Find("Window/BtnAgainBuy/Discount/Label").GetComponent<UILabel>();
        LblTipsInResultWindow = transform.Find("Window/LblTips").GetComponent<UILabel>();
        LblDiamond = transform.Find("Window/DiamondBG/Label").GetComponent<UILabel>();

        _btnAgainBuy = transform.Find("Window/BtnAgainBuy").GetComponent<UIButton>();
        _btnClose = transform.Find("Window/BtnClose").GetComponent<UIButton>();
        // EventDelegate.Set replaces the onClick list instead of adding to it, so running InitUI
        // again does not double the handlers.
        EventDelegate.Set(_btnAgainBuy.onClick, OnBtnAgainBuy);
        EventDelegate.Set(_btnClose.onClick, OnBtnCloseBuyResultWindow);
        _btnAgainBuy.AddTankUIPlaySound(TankUIPlaySound.PlayTrigger.OnClick);
        _btnClose.AddTankUIPlaySound(TankUIPlaySound.PlayTrigger.OnClick);

        // The window starts hidden, and only OnReceiveAwardChip shows it.
        gameObject.SetActive(false);
    }

    public abstract Object GetEffectTitle();

    /// <summary>
    /// 显示得到的芯片：标题特效显示 EffectDestroyTime 秒，每块芯片一条（名字和等级）
    /// </summary>
    public virtual void OnReceiveAwardChip(List<ChipAwardInfo> chipAwardList)
    {
        gameObject.SetActive(true);

        GameObject effectTitle = (GameObject)Object.Instantiate(GetEffectTitle());
        effectTitle.transform.parent = transform;
        effectTitle.transform.localPosition = Vector3.zero;
        effectTitle.transform.localScale = Vector3.one;
        // The clone removes itself after EffectDestroyTime seconds, so repeated draws do not pile
        // up title effects.
        Object.Destroy(effectTitle, EffectDestroyTime);

        // Rows from an earlier draw are removed before the new ones are added.
        _gridBuyResult.ClearChilddren();
        foreach (ChipAwardInfo chipAward in chipAwardList)
        {
            GameObject chipItem = (GameObject)Object.Instantiate(_chipAwardItemObj);
            chipItem.transform.parent = _gridBuyResult.transform;
            chipItem.transform.localPosition = Vector3.zero;
            chipItem.transform.localScale = Vector3.one;
            chipItem.transform.Find("LblName").GetComponent<UILabel>().text = chipAward.Chip.Name.Translate();
            // A chip at level 5 shows as "Lv 5".
            chipItem.transform.Find("LblLevel").GetComponent<UILabel>().text = "Lv " + chipAward.Chip.Level;
        }
        _gridBuyResult.BeginReposition();
    }

    /// <summary>
    /// 再抽一次的按钮、价格和提示
    /// </summary>
    public abstract void updateChipAwardUI();

    public virtual void OnBtnCloseBuyResultWindow()
    {
        GameSystem.Instance.UIController.LobbyController.MainMenuController.ChipCoreBuyController.CloseBuyResult();
    }

    /// <summary>
    /// 再抽一次：这次的芯片清掉，由子类决定抽取方式
    /// </summary>
    public virtual void OnBtnAgainBuy()
    {
        // This only clears the rows. A subclass override performs the actual draw and can use
        // OnBtnChipBuy for it.
        _gridBuyResult.ClearChilddren();
    }

    protected void OnBtnChipBuy(enumChipBuyType buyType)
    {
        GameSystem.Instance.UIController.LobbyController.MainMenuController.ChipCoreBuyController.BeginBuyChip(buyType);
    }

    #endregion
}
