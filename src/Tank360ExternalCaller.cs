/*
 * Handles the 360 channel. Init is reported complete to the listener before the shared SDK init
 * runs. Buying goes through a special server bill, and its completion starts the SDK payment.
 */
using UnityEngine;

// 360
public class Tank360ExternalCaller : AndroidExternalCaller
{
    public override void InitPlatform()
    {
        GameSystem.Instance.ExternalInteractionController.ExternalListener.OnInitPlatformComplate(string.Empty);
        base.InitPlatform();
    }

    public override void OnUserBuyInShopPage(int shopTemplateID, int price)
    {
        // Replaces the default CreateBill path and does not call the base, so only the special
        // bill is created.
        GameSystem.Instance.NetworkProxy.CreateBillSpecial(shopTemplateID, price, null);
    }

    public override void OnCreateBillComplate(string billID, int shopItemID, params string[] extraParams)
    {
        Logger.Log("订单创建成功,调用sdk支付:billID=" + billID);
        if (extraParams != null && extraParams.Length > 0) {
            Logger.Log("extraParams=" + extraParams[0]);
        }

        // shopItemID must match a loaded template; if Find returns null, reading goods_price
        // throws before BeginBuy is called.
        ShopItemTemplate shopItem = GameSystem.Instance.ResourseManager.ShopItemTemplateList.Find(x => x.id == shopItemID);

        string productName = GetGoodsName(shopItemID);
        string productDes = GetGoodsDes(shopItemID);
        // The price goes to the SDK multiplied by 100 as a string, so goods_price 6 becomes "600".
        string productPrice = (shopItem.goods_price * 100).ToString();
        string uid = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID.ToString();
        string zoneid = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.ServerZoneID.ToString();
        string orderID = billID.ToString();
        string ProductID = shopItemID.ToString();
        string PlayerName = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.Nickname;
        // The server's first extra parameter is handed to the SDK as the payment callback URL;
        // without one the URL is empty.
        string callbackurl = extraParams != null && extraParams.Length > 0 ? extraParams[0] : string.Empty;

        
        this.Try(() => 
        {
            ActivityObject.Call("BeginBuy",orderID, productName, productPrice, ProductID,uid, PlayerName, zoneid, callbackurl);
        });
        base.OnCreateBillComplate(billID, shopItemID, extraParams);
    }
}
