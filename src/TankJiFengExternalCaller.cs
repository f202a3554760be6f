/*
 * Android platform adapter that reports init complete. On a confirmed bill it calls BeginBuy with
 * the bill ID, goods name, two-decimal price, uid, zone and description, then runs the base
 * completion.
 */
using System;
using UnityEngine;

public class TankJiFengExternalCaller : AndroidExternalCaller
{

    public TankJiFengExternalCaller()
    {
    }

	public override void InitPlatform()
	{
        //集峰平台不需要初始化
		GameSystem.Instance.ExternalInteractionController.ExternalListener.OnInitPlatformComplate(string.Empty);
        base.InitPlatform();
	}
	
	public override void OnCreateBillComplate(long billID, int shopItemID)
	{	
		ShopItemTemplate itemTemplate = GameSystem.Instance.ResourseManager.ShopItemTemplateList.Find(p => p.id == shopItemID);
		// Price as two-decimal text, for example 12 becomes "12.00" in cultures that use a dot.
		string price = String.Format("{0:F2}", itemTemplate.goods_price);
		string productName = GetGoodsName(shopItemID);
		string uid = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID.ToString();
		string zoneID = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.ServerZoneID.ToString();	
		string productDes = GetGoodsDes(shopItemID);
		// This "uid,zone" string is only written to the log and is not sent to the SDK.
		string cpUserInfo = uid + "," + zoneID;

		Logger.Log("OnUserBuyInShopPage:" + productName + "-" + productDes + "-" + cpUserInfo);
		
		//调用java代码弹出购买界面
		Logger.Log("订单创建成功,调用sdk支付:billID=" + billID);
		this.Try( ()=>{
			// Argument order is bill ID, name, price, uid, zone, description.
			ActivityObject.Call("BeginBuy", billID.ToString(), productName, price, uid.ToString(),zoneID.ToString(), productDes);			
		});

        base.OnCreateBillComplate(billID, shopItemID);
	}
}
