/*
 * Android platform adapter that reports init complete immediately and sends purchases through a
 * server-created bill. When the shop is clicked, the bill request carries the name, description
 * and a "uid,zone" string. When the bill returns, BeginBuy on the SDK activity gets the bill ID,
 * name, price, uid and zone, and then the base completion runs.
 */
using UnityEngine;

public class TankFeizhiExternalCaller : AndroidExternalCaller
{
    public TankFeizhiExternalCaller()
    {
    }

    public override void InitPlatform()
    {
        // Init completion is signalled before base.InitPlatform, so nothing waits on an SDK init
        // callback.
        GameSystem.Instance.ExternalInteractionController.ExternalListener.OnInitPlatformComplate(string.Empty);
        base.InitPlatform();
    }

    public override void OnUserBuyInShopPage(int shopTemplateID, int price)
    {
        ShopItemTemplate itemTemplate = GameSystem.Instance.ResourseManager.ShopItemTemplateList.Find(p => p.id == shopTemplateID);
        string productName = GetGoodsName(shopTemplateID);
        string uid = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID.ToString();
        string zoneID = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.ServerZoneID.ToString();
        string productDes = GetGoodsDes(shopTemplateID);
        // For uid 42 and zone 3 the extra info is "42,3"; the same string is rebuilt inline as the
        // last CreateBillSpecial argument.
        string extendsInfo = uid + "," + zoneID;
        Logger.Log("OnUserBuyInShopPage:" + productName + "-" + productDes + "-" + extendsInfo);

        GameSystem.Instance.NetworkProxy.CreateBillSpecial(shopTemplateID, price, productName, productDes, uid + "," + zoneID);
    }

    public override void OnCreateBillComplate(string billID, int shopItemID, params string[] extraParams)
    {
        ShopItemTemplate itemTemplate = GameSystem.Instance.ResourseManager.ShopItemTemplateList.Find(p => p.id == shopItemID);
        // The price is read from the local template as an int, not from the price the shop page
        // passed in.
        int productPrice = itemTemplate.goods_price;
        string productName = GetGoodsName(shopItemID);
        long uid = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID;
        int zoneID = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.ServerZoneID;
        string cpUserInfo = uid + "," + zoneID;
        Logger.Log("cpUserInfo:" + cpUserInfo);

        Logger.Log("订单创建成功,调用sdk支付:billID=" + billID);
        this.Try(() =>
        {
            // Argument order is bill ID, name, price, uid, zone, then an empty string as the last
            // value; the Java side reads them by position.
            ActivityObject.Call("BeginBuy", 
                                billID.ToString(),
                                productName,
                                productPrice,
                                uid.ToString(),
                                zoneID.ToString(),
                                string.Empty);
        });

        base.OnCreateBillComplate(billID, shopItemID, extraParams);
    }

}
