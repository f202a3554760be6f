/*
 * Handles the AiYouXi channel. Init is reported complete without the Java SDK init, and buying
 * creates a special bill that carries the goods name. Bill completion starts the SDK purchase.
 */
using UnityEngine;

public class TankAiYouXiExternalCaller : AndroidExternalCaller
{
    public override void InitPlatform()
    {
        GameSystem.Instance.ExternalInteractionController.ExternalListener.OnInitPlatformComplate(string.Empty);
    }
    
    public override void OnUserBuyInShopPage(int shopTemplateID, int price)
    {
        GameSystem.Instance.NetworkProxy.CreateBillSpecial(shopTemplateID, price, GetGoodsName(shopTemplateID));
    }

    public override void OnCreateBillComplate(string billID, int shopItemID, params string[] extraParams)
    {
        var shopItem = GameSystem.Instance.ResourseManager.ShopItemTemplateList.Find(x => x.id == shopItemID);

        // Sent unscaled. BeginBuy gets the price as text plus one string joining bill ID, zone ID
        // and UID with underscores, for example "B42_3_1001".
        int price = shopItem.goods_price;

        Logger.Log("billID:" + billID);
        Logger.Log("price:" + price);
        this.Try(() =>
        {
            ActivityObject.Call("BeginBuy", price.ToString(), (billID + "_"+GameSystem.Instance.PlayerInfo.PlayerBaseInfo.ServerZoneID+"_"+ GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID));
        });
        base.OnCreateBillComplate(billID, shopItemID, extraParams);
    }

    public override void OnGameLoginComplate()
    {
        base.OnGameLoginComplate();
    }

    public override bool IsShowSplashMovie()
    {
        return true;
    }
}
