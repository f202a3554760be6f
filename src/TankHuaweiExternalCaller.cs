/*
 * Android platform adapter that reports init complete immediately. When the server confirms a
 * bill, it calls BeginBuy on the SDK activity with the order ID, goods name, two-decimal price,
 * description, uid and zone, and then runs the base completion.
 */
using System;
using UnityEngine;

//华为外围实现
public class TankHuaweiExternalCaller : AndroidExternalCaller
{

	public TankHuaweiExternalCaller()
	{
        
	}
	
	public override void InitPlatform()
	{
        //华为SDK不需要初始化

        GameSystem.Instance.ExternalInteractionController.ExternalListener.OnInitPlatformComplate(string.Empty);
        base.InitPlatform();
	}
	
	public override void OnCreateBillComplate(long billID, int shopItemID)
	{		

		ShopItemTemplate itemTemplate = GameSystem.Instance.ResourseManager.ShopItemTemplateList.Find(p => p.id == shopItemID);
		string productName = GetGoodsName(shopItemID);
        string productDes = GetGoodsDes(shopItemID);
		
		// For example a goods_price of 6 becomes "6.00", with the decimal separator taken from the
		// current culture.
		string productPrice = String.Format("{0:F2}", itemTemplate.goods_price);
		string uid = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID.ToString();
		string zoneid = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.ServerZoneID.ToString();	
		string orderID = billID.ToString();
		string productID = shopItemID.ToString();
		string roleName = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.Nickname;
		
		Logger.Log("订单创建成功,调用sdk支付:billID=" + billID);
        this.Try( ()=>{
			// Argument order is order ID, name, price, description, uid, zone; the Java side reads
			// them by position.
			ActivityObject.Call("BeginBuy", orderID,productName,productPrice,productDes,uid,zoneid);
			
		});
		
        base.OnCreateBillComplate(billID, shopItemID);        
	}

}
