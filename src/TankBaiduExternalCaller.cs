/*
 * Handles the Baidu channel. Init is reported complete before the shared SDK init, game login
 * notifies the SDK, and a created bill starts the SDK purchase with the price scaled by 100.
 */
using UnityEngine;

// 百度
public class TankBaiduExternalCaller : AndroidExternalCaller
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

    public override void OnGameLoginComplate()
    {
        // The base OnGameLoginComplate is not called here; the Java method receives an empty
        // string.
        this.Try(() =>
        {
            ActivityObject.Call("OnGameLoginComplate",string.Empty);
        });
    }

    public override void OnCreateBillComplate(long billID, int shopItemID)
    {
        var shopItem = GameSystem.Instance.ResourseManager.ShopItemTemplateList.Find(x => x.id == shopItemID);
        // goods_price 6 is sent as 600; customInfo and productDes only appear in the log.
        int price = shopItem.goods_price*100;
        string productName = GetGoodsName(shopItemID);
        string uid = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID.ToString();
        string zoneID = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.ServerZoneID.ToString();
        string productDes = GetGoodsDes(shopItemID);
        string customInfo = uid + "," + zoneID;

        Logger.Log("OnUserBuyInShopPage:" + productName + "-" + productDes + "-" + customInfo);

        Logger.Log("订单创建成功,调用sdk支付:billID=" + billID);
        this.Try(() =>
        {
            ActivityObject.Call("BeginBuy",billID.ToString(), productName, price, uid, zoneID);
        });
        base.OnCreateBillComplate(billID, shopItemID);
    }
}
