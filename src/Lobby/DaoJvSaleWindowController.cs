/*
 * A modal window for selling a prop. ShowPropSaleWindow stores the prop and sets the amount to 1.
 * The buttons step by one, and setSaleNum clamps the amount to what the player owns. OK shows the
 * waiting overlay on DaoJvWindowController and sends the prop ID and amount.
 */
using UnityEngine;

/// <summary>
/// 出售道具的窗口：数量在 1 和拥有的数量之间，确定后向服务器出售（1606）
/// </summary>
public class DaoJvSaleWindowController : MonoBehaviour
{
    #region field attribute

    private UILabel _lblTitle;
    private UISprite _spritePropIcon;
    private UILabel _lblSaleNum;
    private UIButton _btnAdd;
    private UIButton _btnReduce;
    private UIButton _btnOK;
    private UIButton _btnClose;
    private IProp _propInfo;
    /// <summary>
    /// The amount is kept between 1 and the owned count by setSaleNum.
    /// </summary>
    private int _saleNum;

    #endregion

    #region method

    public void Init()
    {
        _lblTitle = transform.Find("Window/LabelTitle").GetComponent<UILabel>();
        _spritePropIcon = transform.Find("Window/SpritePropIcon").GetComponent<UISprite>();
        _lblSaleNum = transform.Find("Window/LblSaleNum").GetComponent<UILabel>();
        _btnAdd = transform.Find("Window/BtnAdd").GetComponent<UIButton>();
        _btnReduce = transform.Find("Window/BtnReduce").GetComponent<UIButton>();
        _btnOK = transform.Find("Window/BtnOK").GetComponent<UIButton>();
        _btnClose = transform.Find("Window/BtnClose").GetComponent<UIButton>();

        // The step is always 1, unlike the buy window, which steps by sell_num.
        EventDelegate.Set(_btnAdd.onClick, () => { setSaleNum(_saleNum + 1); });
        EventDelegate.Set(_btnReduce.onClick, () => { setSaleNum(_saleNum - 1); });
        EventDelegate.Set(_btnOK.onClick, onBtnSale);
        // Closing only hides the window, and no pending action is cleared.
        EventDelegate.Set(_btnClose.onClick, () => { gameObject.SetActive(false); });
        _btnAdd.AddTankUIPlaySound(TankUIPlaySound.PlayTrigger.OnClick);
        _btnReduce.AddTankUIPlaySound(TankUIPlaySound.PlayTrigger.OnClick);
        _btnOK.AddTankUIPlaySound(TankUIPlaySound.PlayTrigger.OnClick);
        _btnClose.AddTankUIPlaySound(TankUIPlaySound.PlayTrigger.OnClick);

        // The window starts hidden, and ShowPropSaleWindow has to set _propInfo before the buttons
        // can be used.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 打开窗口，数量为 1
    /// </summary>
    public void ShowPropSaleWindow(IProp propInfo)
    {
        _propInfo = propInfo;
        gameObject.SetActive(true);

        _lblTitle.text = propInfo.GetPropTemplete().name.Translate();
        _spritePropIcon.spriteName = propInfo.PropIcon;
        setSaleNum(1);
    }

    private void setSaleNum(int saleNum)
    {
        // With 3 owned, pressing plus at 3 stays at 3 and minus at 1 stays at 1. With 0 owned,
        // Max(1, 0) keeps the range at exactly 1.
        _saleNum = Mathf.Clamp(saleNum, 1, Mathf.Max(1, _propInfo.PropCount));
        _lblSaleNum.text = _saleNum.ToString();
    }

    private void onBtnSale()
    {
        GameSystem.Instance.UIController.LobbyController.MainMenuController.DaoJvWindowController.WaitLoadingTask.BeginLoading(true);
        // The request carries the prop ID and the clamped amount. The window itself is left open.
        GameSystem.Instance.NetworkProxy.SendDaoJvSale(_propInfo.PropID, _saleNum);
    }

    #endregion
}
