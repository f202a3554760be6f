/*
 * A modal window for buying one prop. ShowPropBuyWindow stores the prop and sets the amount to one
 * lot. The plus and minus buttons move by the template's sell_num, and setBuyNum clamps the amount
 * and redraws it with the price. On OK it shows the waiting overlay and sends the prop ID and
 * amount. Closing hides the window and clears the pending equip action on DaoJvWindowController.
 */
using Net.Model;
using UnityEngine;

/// <summary>
/// 购买道具的窗口：按每份 sell_num 个增减数量（不超过 MaxBuyNum），确定后向服务器购买（1604）
/// </summary>
public class DaoJvBuyWindowController : MonoBehaviour
{
    #region field attribute

    private UILabel _lblTitle;
    private UISprite _spritePropIcon;
    private UILabel _lblBuyNum;
    private UISprite _spriteMoney;
    private UILabel _lblMoney;
    private UIButton _btnAdd;
    private UIButton _btnReduce;
    private UIButton _btnOK;
    private UIButton _btnClose;
    private IProp _propInfo;
    /// <summary>
    /// The current amount is always within the range that setBuyNum enforces.
    /// </summary>
    private int _buyNum;

    /// <summary>
    /// 正在购买的道具
    /// </summary>
    public IProp PropInfo
    {
        get { return _propInfo; }
    }

    #endregion

    #region method

    public void Init()
    {
        _lblTitle = transform.Find("Window/LabelTitle").GetComponent<UILabel>();
        _spritePropIcon = transform.Find("Window/SpritePropIcon").GetComponent<UISprite>();
        _lblBuyNum = transform.Find("Window/LblBuyNum").GetComponent<UILabel>();
        _spriteMoney = transform.Find("Window/Money/SpriteMoney").GetComponent<UISprite>();
        _lblMoney = transform.Find("Window/Money/LabelMoney").GetComponent<UILabel>();
        _btnAdd = transform.Find("Window/BtnAdd").GetComponent<UIButton>();
        _btnReduce = transform.Find("Window/BtnReduce").GetComponent<UIButton>();
        _btnOK = transform.Find("Window/BtnOK").GetComponent<UIButton>();
        _btnClose = transform.Find("Window/BtnClose").GetComponent<UIButton>();

        // The step is one lot of sell_num, and setBuyNum clamps a step that goes past either end.
        EventDelegate.Set(_btnAdd.onClick, () => { setBuyNum(_buyNum + _propInfo.GetPropTemplete().sell_num); });
        EventDelegate.Set(_btnReduce.onClick, () => { setBuyNum(_buyNum - _propInfo.GetPropTemplete().sell_num); });
        EventDelegate.Set(_btnOK.onClick, onBtnBuy);
        EventDelegate.Set(_btnClose.onClick, onBtnClose);
        _btnAdd.AddTankUIPlaySound(TankUIPlaySound.PlayTrigger.OnClick);
        _btnReduce.AddTankUIPlaySound(TankUIPlaySound.PlayTrigger.OnClick);
        _btnOK.AddTankUIPlaySound(TankUIPlaySound.PlayTrigger.OnClick);
        _btnClose.AddTankUIPlaySound(TankUIPlaySound.PlayTrigger.OnClick);

        // The window starts hidden and is shown only by ShowPropBuyWindow, which must run before
        // any button, because the handlers read _propInfo.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 打开窗口，数量为一份
    /// </summary>
    public void ShowPropBuyWindow(IProp propInfo)
    {
        _propInfo = propInfo;
        gameObject.SetActive(true);

        _lblTitle.text = propInfo.GetPropTemplete().name.Translate();
        _spritePropIcon.spriteName = propInfo.PropIcon;
        // The amount starts at one lot, which setBuyNum accepts as its lower bound.
        setBuyNum(propInfo.GetPropTemplete().sell_num);
    }

    /// <summary>
    /// 数量在一份和 MaxBuyNum 之间；价格用金币或钻石中较高的一种（与军需官一致）
    /// </summary>
    private void setBuyNum(int buyNum)
    {
        t_item_templete templete = _propInfo.GetPropTemplete();
        // With sell_num 5 and MaxBuyNum 12, adding from 10 gives 15, which is clamped to 12.
        // Reducing from 5 gives 0, which is clamped to 5. Taking the larger of the two as the
        // upper bound means a MaxBuyNum below sell_num still allows one lot.
        _buyNum = Mathf.Clamp(buyNum, templete.sell_num, Mathf.Max(templete.sell_num, _propInfo.MaxBuyNum));

        _lblBuyNum.text = _buyNum.ToString();
        // On a tie, such as both prices 0, the diamond icon and price are shown.
        if (templete.coin > templete.diamond)
        {
            _spriteMoney.spriteName = "IconGold";
            // The total is the unit price times the amount, so a coin price of 20 at 12 items
            // shows 240.
            _lblMoney.text = (templete.coin * _buyNum).ToString();
        }
        else
        {
            _spriteMoney.spriteName = "IconDrill";
            _lblMoney.text = (templete.diamond * _buyNum).ToString();
        }
    }

    private void onBtnBuy()
    {
        // The window stays open while the request is pending, and the overlay on
        // DaoJvWindowController blocks further input.
        GameSystem.Instance.UIController.LobbyController.MainMenuController.DaoJvWindowController.WaitLoadingTask.BeginLoading(true);
        GameSystem.Instance.NetworkProxy.SendDaoJvBuy(_propInfo.PropID, _buyNum);
    }

    /// <summary>
    /// 不买了：拖动购买设置的装备也不再执行
    /// </summary>
    private void onBtnClose()
    {
        gameObject.SetActive(false);
        // onBtnBuy does not clear this action, only closing does.
        GameSystem.Instance.UIController.LobbyController.MainMenuController.DaoJvWindowController.OnBuyPropCompleteEquip = null;
    }

    #endregion
}
