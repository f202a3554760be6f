/*
 * Android platform adapter that asks the server for a bill on a buy click. When the bill comes
 * back it runs the base completion first, and then, only if the shop template is found, calls
 * BeginBuy with the item and player details.
 */
using UnityEngine;

public class TankGuoPanExternalCaller : AndroidExternalCaller
{
	public TankGuoPanExternalCaller()
	{
        
	}
	
	public override void OnUserBuyInShopPage(int shopTemplateID, int price)
	{		
		//进入商店点击购买 购买之前向服务器获取价格信息与订单编号		
		GameSystem.Instance.NetworkProxy.CreateBillSpecial(shopTemplateID, price);
	}

	public override void OnCreateBillComplate(string billID, int shopItemID, params string[] extraParams)
	{        
        // The base completion runs before the SDK call and before the template lookup, so it runs
        // even when no payment is started.
        base.OnCreateBillComplate(billID, shopItemID, extraParams); 

		ShopItemTemplate itemTemplate = GameSystem.Instance.ResourseManager.ShopItemTemplateList.Find(p => p.id == shopItemID );
		if( itemTemplate != null)
		{
			string itemName = GetGoodsName(shopItemID);
			string itemDes = GetGoodsDes(shopItemID);
			float price = itemTemplate.goods_price;
			string itemID = itemTemplate.id.ToString();
			string orderID = billID;
			// Reserved data is "uid,zone", for example "42,3", and is passed last after the bill
			// ID.
			string mReserved = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID + "," + GameSystem.Instance.PlayerInfo.PlayerBaseInfo.ServerZoneID;
			
			this.Try( ()=>{
                ActivityObject.Call("BeginBuy",itemName,itemDes,price,itemID,orderID,mReserved); 
			});
		}		
	}
}
