using System;
using UnityEngine;

public class TankMZWSamsungExternalCaller : AndroidExternalCaller
{

	public TankMZWSamsungExternalCaller()
	{
        
	}
	
	public override void InitPlatform()
	{
        //MZW-SAMSUNG SDK不需要初始化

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
        string extendsInfo = uid + "," + zoneID;
        Logger.Log("OnUserBuyInShopPage:" + productName + "-" + productDes + "-" + extendsInfo);
		
		// The bill request carries "uid,zone", e.g. "1001,3", as its extra field.
		GameSystem.Instance.NetworkProxy.CreateBillSpecial(shopTemplateID, price, productName,productDes,uid + "," + zoneID);    
    }
    
	public override void OnCreateBillComplate(string billID, int shopItemID, params string[] extraParams)
	{
		ShopItemTemplate itemTemplate = GameSystem.Instance.ResourseManager.ShopItemTemplateList.Find(p => p.id == shopItemID);
		// Two decimals, e.g. 6 becomes "6.00".
		string price = String.Format("{0:F2}", itemTemplate.goods_price);
		string productName = GetGoodsName(shopItemID);
		long uid = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID;
		int zoneID = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.ServerZoneID;

		string cpUserInfo = uid + "," + zoneID;

		Logger.Log("cpUserInfo:" + cpUserInfo);
						
		Logger.Log("订单创建成功,调用sdk支付:billID=" + billID);
		this.Try( ()=>{			
			// Argument order is bill, name, price, uid, zone, then an empty trailing field.
			ActivityObject.Call("BeginBuy", billID.ToString(), productName, price, uid.ToString(),zoneID.ToString(), string.Empty);
			
		});
		
        // Base handling runs after checkout is requested.
        base.OnCreateBillComplate(billID, shopItemID, extraParams);
	}

}
