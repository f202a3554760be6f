/*
 * Android platform adapter that reports init complete without SDK setup. On the bill reply it
 * formats the price, calls BeginBuy with the bill ID, goods name, translated goods label, price,
 * uid and zone, and then runs the base completion.
 */
using System;
using UnityEngine;

//虎力外围实现
public class TankHuLiExternalCaller : AndroidExternalCaller
{

	public TankHuLiExternalCaller()
	{
        
	}
	
	public override void InitPlatform()
	{
        //虎力SDK中不需要初始化 为避免罗盘中采集exception
		GameSystem.Instance.ExternalInteractionController.ExternalListener.OnInitPlatformComplate(string.Empty);
        base.InitPlatform();
	}
	
	/// <summary>
	/// This override takes a long bill ID and no extra parameters, unlike the string-ID form used
	/// by other callers.
	/// </summary>
	public override void OnCreateBillComplate(long billID, int shopItemID)
	{
		ShopItemTemplate itemTemplate = GameSystem.Instance.ResourseManager.ShopItemTemplateList.Find(p => p.id == shopItemID);
		// F2 gives two decimals in the current culture, for example 6 becomes "6.00".
		string price = String.Format("{0:F2}", itemTemplate.goods_price);
		string productName = GetGoodsName(shopItemID);
		long uid = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID;
		int zoneID = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.ServerZoneID;

		string cpUserInfo = uid + "," + zoneID;

		Logger.Log("cpUserInfo:" + cpUserInfo);

		this.Try( ()=>{
			// The third argument is the translated "GameGoods" text, not the item description.
			ActivityObject.Call("BeginBuy",billID.ToString(), productName,("GameGoods").Translate(), price, uid.ToString(), zoneID.ToString());			
		});		
        
        base.OnCreateBillComplate(billID, shopItemID);
        
	}
}
