/*
 * Android platform adapter that only reports init as complete and runs purchases in two steps. A
 * buy click asks the server for a bill; on the reply the base completion runs first, and then, if
 * the template exists, BeginBuy receives the goods name, a translated game name, the price as a
 * string, the bill ID and a user parameter. It also enables the splash movie.
 */
using UnityEngine;

public class TankHaiMaExternalCaller : AndroidExternalCaller
{
	public TankHaiMaExternalCaller()
	{
        
	}
	
	/// <summary>
	/// Unlike most callers here, base.InitPlatform is not called; only the completion event is
	/// raised.
	/// </summary>
	public override void InitPlatform ()
	{
		//海马的平台不需初始化，否则会发生java.lang.IllegalStateException异常
		GameSystem.Instance.ExternalInteractionController.ExternalListener.OnInitPlatformComplate(string.Empty);
	}
	
	public override void BeginLoginPlatform()
	{
		base.BeginLoginPlatform();
	}

	public override void OnUserBuyInShopPage(int shopTemplateID, int price)
	{ 
		//进入商店点击购买 购买之前向服务器获取价格信息与订单编号		
		GameSystem.Instance.NetworkProxy.CreateBillSpecial(shopTemplateID, price);
	}
	
	public override void OnCreateBillComplate(string billID, int shopItemID, params string[] extraParams)
	{	
		base.OnCreateBillComplate(billID, shopItemID, extraParams);
		
		ShopItemTemplate itemTemplate = GameSystem.Instance.ResourseManager.ShopItemTemplateList.Find(p => p.id == shopItemID );
		if( itemTemplate != null)
		{
			string goodsName = GetGoodsName(shopItemID);
			// The game name is the translation of the "GameName" key, not a fixed value.
			string gameName = ("GameName").Translate();
			string goodsPrice = itemTemplate.goods_price.ToString();
			string orderID = billID; 
			// The user parameter joins uid, zone and bill ID, for example "42,3,900", so the bill
			// ID travels both alone and inside this string.
			string userParam = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID + ","
				+ GameSystem.Instance.PlayerInfo.PlayerBaseInfo.ServerZoneID + ","
					+ billID;
			Logger.Log("goodsName: " + goodsName);
			Logger.Log("gameName: " + gameName);
			Logger.Log("goodsPrice: " + goodsPrice);
			Logger.Log("orderID: " + orderID);
			Logger.Log("userParam: " + userParam);
            Logger.Log("ActivityObject: " + ActivityObject);
			
			this.Try( ()=>{
                // Argument order is name, game name, price string, order ID, user parameter.
                ActivityObject.Call("BeginBuy", goodsName, gameName, goodsPrice, orderID, userParam);
			});
		}		
	}

    public override bool IsShowSplashMovie()
    {
        return true;
    }
    
}
