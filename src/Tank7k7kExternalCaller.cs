/*
 * Handles the 7k7k channel. Init is reported complete at once, a created bill starts the SDK
 * purchase, and after game login the player's role details are passed to the SDK.
 */
using UnityEngine;

public class Tank7k7kExternalCaller : AndroidExternalCaller
{
    public override void InitPlatform()
    {
        GameSystem.Instance.ExternalInteractionController.ExternalListener.OnInitPlatformComplate(string.Empty);
        base.InitPlatform();
    }

    public override void OnCreateBillComplate(long billID, int shopItemID)
    {
        var shopItem = GameSystem.Instance.ResourseManager.ShopItemTemplateList.Find(x => x.id == shopItemID);

        string orderID = billID.ToString();
        // Sent unscaled as a float, so goods_price 6 reaches BeginBuy as 6.0, unlike the channels
        // that multiply by 100.
        float price = shopItem.goods_price;
        string productName = GetGoodsName(shopItemID);
        string productDes = GetGoodsDes(shopItemID);
        string uid = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID.ToString();
        string zoneID = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.ServerZoneID.ToString();

        Logger.Log("订单创建成功,调用sdk支付:billID=" + billID);
        this.Try(() =>
        {
            ActivityObject.Call("BeginBuy", orderID, productName, price, productDes, uid, zoneID);
        });
        base.OnCreateBillComplate(billID, shopItemID);
    }

    public override void OnGameLoginComplate()
    {
        base.OnGameLoginComplate();
        string roleId = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID.ToString();
        string roleName = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.Nickname;
        string roleLevel = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.Level.ToString();
        string zoneId = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.ServerZoneID.ToString();
        // Zone name and zone ID both carry the numeric ServerZoneID as text.
        string zoneName = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.ServerZoneID.ToString();
        // The game name is the translated text for the key GameName.
        string gameName = "GameName".Translate();

        this.Try(() =>
        {
            ActivityObject.Call("OnGameLoginComplate", roleId, roleName, roleLevel, zoneId, zoneName, gameName);
        });
    }
}
