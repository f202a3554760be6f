/*
 * Android platform adapter that reports init complete, requests a bill with a null extra, and on
 * the reply starts payment with a price scaled by 100 and a server-supplied goods ID. Exit goes
 * straight to the Java ExitGame after setting up the offline notification.
 */
using UnityEngine;

public class TankLianxiangExternalCaller : AndroidExternalCaller
{
	private string price;
	private string productName;
	private string productDes;
	private string uid;
	private string zoneID;

	public TankLianxiangExternalCaller()
	{
        
	}

	public override void ExitGame()
	{
		// Inside Try the offline notification is set before the Java ExitGame call, so it is in
		// place before the app closes.
		this.Try( ()=> {
			Debug.Log ("Andriod ExitGame!");
			this.SetOutLineNotification();
			ActivityObject.Call("ExitGame");
		});	
	}
	
	public override void InitPlatform()
	{
		GameSystem.Instance.ExternalInteractionController.ExternalListener.OnInitPlatformComplate(string.Empty);
        base.InitPlatform();
	} 
	
	public override void OnUserBuyInShopPage(int shopTemplateID, int price)
	{
		// A null is passed in the extra slot of the bill request.
		GameSystem.Instance.NetworkProxy.CreateBillSpecial(shopTemplateID, price, null);
	}
	
	public override void OnCreateBillComplate(string billID, int shopItemID,params string[] extraParams)
	{
		Debug.Log("订单创建成功,调用sdk支付:billID=" + billID);
		Logger.Log("订单创建成功,调用sdk支付:联想商品号=" + extraParams[0]);
		Debug.Log("订单创建成功,调用sdk支付:联想商品号=" + extraParams[0]);
        
        ShopItemTemplate itemTemplate = GameSystem.Instance.ResourseManager.ShopItemTemplateList.Find( p => p.id == shopItemID);
        string productName = GetGoodsName(shopItemID);
		string productDes = GetGoodsDes(shopItemID);

		// The template price is multiplied by 100, for example 6 becomes 600.
		int productPrice = itemTemplate.goods_price * 100;
		string uid = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID.ToString();
		string zoneid = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.ServerZoneID.ToString();	
		string orderID = billID.ToString();
		string ProductID = shopItemID.ToString();
		string roleName = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.Nickname;		
		// extraParams[0] is the platform goods ID returned with the bill; the reply must include
		// it.
		string lenovolwaresid = extraParams[0];

		this.Try( ()=>{
			// Argument order is order ID, scaled price, uid, zone, shop item ID, goods ID.
			ActivityObject.Call("BeginBuy", orderID, productPrice, uid, zoneid, ProductID, lenovolwaresid);			
			
		});
		
        base.OnCreateBillComplate(billID, shopItemID, extraParams);
       
	}
}
