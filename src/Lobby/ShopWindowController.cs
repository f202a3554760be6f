/*
 * Shop screen that rebuilds one row per ShopItemTemplate on every visit, showing its name and
 * price. A click on a row's buy button is handed to the external caller with that item's id and
 * price.
 */
using UnityEngine;

/// <summary>
/// 商城界面：按商城商品模板列出商品和价格，购买交给渠道（向服务器创建订单，再由 SDK 支付）
/// </summary>
public class ShopWindowController : LobbyMenuBase
{
    #region field attribute

    private UIGrid _gridShopItem;
    private Object _shopItemObj;

    #endregion

    #region override

    public override void OnInitMenu()
    {
        base.OnInitMenu();

        _gridShopItem = transform.Find("Window/Grid").GetComponent<UIGrid>();
        _shopItemObj = this.GetGameParam("ShopItem");
    }

    public override void OnNavigatedTo(NavigationEventArgs navigateFromArgs)
    {
        base.OnNavigatedTo(navigateFromArgs);
        GameSystem.Instance.UIController.LobbyController.MainMenuController.SetGoBackButtonVisualization(true);

        _gridShopItem.ClearChilddren();
        foreach (ShopItemTemplate shopItem in GameSystem.Instance.ResourseManager.ShopItemTemplateList)
        {
            GameObject shopItemObj = (GameObject)Object.Instantiate(_shopItemObj);
            shopItemObj.transform.parent = _gridShopItem.transform;
            shopItemObj.transform.localPosition = Vector3.zero;
            shopItemObj.transform.localScale = Vector3.one;
            shopItemObj.transform.Find("LabelName").GetComponent<UILabel>().text = shopItem.goods_name;
            shopItemObj.transform.Find("LabelPrice").GetComponent<UILabel>().text = shopItem.goods_price.ToString();

            // The copy gives each lambda its own item. Older C# compilers share one foreach
            // variable across iterations.
            ShopItemTemplate item = shopItem;
            // The listener's onClick is assigned with =, which replaces any earlier handler.
            UIEventListener.Get(shopItemObj.transform.Find("BtnBuy").gameObject).onClick = go =>
            {
                GameSystem.Instance.ExternalInteractionController.ExternalCaller.OnUserBuyInShopPage(item.id, item.goods_price);
            };
        }
        _gridShopItem.BeginReposition();
    }

    #endregion
}
