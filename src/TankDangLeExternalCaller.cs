/*
 * Android platform adapter that runs the shop purchase in two steps. A buy click asks the server
 * for a bill carrying the goods name and description. When the bill comes back, the SDK activity's
 * BeginBuy is called with the player's identity and item details, then the base completion runs.
 * The splash movie is also switched on.
 */
using UnityEngine;

public class TankDangLeExternalCaller : AndroidExternalCaller
{
    public TankDangLeExternalCaller()
    {
    }

	public override void InitPlatform()
	{		
        base.InitPlatform();
	} 

    public override bool IsShowSplashMovie()
    {
        return true;
    }

    public override void OnUserBuyInShopPage(int shopTemplateID, int price)
    {        
		string productName = GetGoodsName(shopTemplateID);
        string productDes = GetGoodsDes(shopTemplateID);
        int productPrice = price;        

		GameSystem.Instance.NetworkProxy.CreateBillSpecial(shopTemplateID, price, productName, productDes);    
    }

    public override void OnCreateBillComplate(string billID, int shopItemID, params string[] extraParams)
    {
        // The price sent to the SDK is the local template's goods_price, not the price passed when
        // the bill was requested.
        ShopItemTemplate itemTemplate = GameSystem.Instance.ResourseManager.ShopItemTemplateList.Find(p => p.id == shopItemID);
		string orderID = billID.ToString();
		string productName = GetGoodsName( shopItemID);
		string productDes = itemTemplate.Goods_Des;
		string playername = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.Nickname;
		string uid = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID.ToString();
		string zoneid = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.ServerZoneID.ToString();
        float productPrice = itemTemplate.goods_price;

        Logger.Log("订单创建成功,调用sdk支付:billID=" + billID);
        this.Try(() =>
        {
			// The first argument joins uid, zone and bill ID with commas, for example uid 42, zone
			// 3, bill 900 gives "42,3,900"; the zone ID is also passed again as the last argument.
			ActivityObject.Call("BeginBuy", uid + "," + zoneid + "," +orderID,productName, productPrice, productDes,playername,zoneid);
        });

        base.OnCreateBillComplate(billID, shopItemID, extraParams);
    }

}
