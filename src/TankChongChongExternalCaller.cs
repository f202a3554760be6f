/*
 * Handles the ChongChong channel. Init is reported complete before the shared SDK init, and buying
 * creates a special server bill with an empty extra. The bill's completion starts the SDK
 * purchase.
 */
using UnityEngine;
using Servers;

//重重
public class TankChongChongExternalCaller : AndroidExternalCaller
{
    public override void InitPlatform()
    {
        GameSystem.Instance.ExternalInteractionController.ExternalListener.OnInitPlatformComplate(string.Empty);
        base.InitPlatform();
    }

    public override bool IsShowSplashMovie()
    {
        return true;
    }

    public override void OnUserBuyInShopPage(int shopTemplateID, int price)
    {
        GameSystem.Instance.NetworkProxy.CreateBillSpecial(shopTemplateID, price, string.Empty);
    }

    public override void OnCreateBillComplate(string billID, int shopItemID, params string[] extraParams)
    {
        var shopItem = GameSystem.Instance.ResourseManager.ShopItemTemplateList.Find(x => x.id == shopItemID);
        // Formatted with two decimals, so goods_price 6 becomes "6.00".
        string price = string.Format("{0:F2}",(shopItem.goods_price));
        string productName = GetGoodsName(shopItemID);
        string uid = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID.ToString();
        string zoneID = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.ServerZoneID.ToString();
        string productDes = GetGoodsDes(shopItemID);
        // Sent to BeginBuy as the final argument, after the UID and zone ID.
        string ccpid = "YOUR_CCPID";
        Logger.Log("订单创建成功,调用sdk支付:billID=" + billID);
        this.Try(() =>
        {
            ActivityObject.Call("BeginBuy", billID.ToString(), productName, price, uid.ToString(), zoneID.ToString(),ccpid);
        });
        base.OnCreateBillComplate(billID, shopItemID, extraParams);
    }
}
