/*
 * Android platform adapter that reports init complete and shows the splash movie. It requests a
 * bill with an empty product name. From the reply it takes three values, and passes them with the
 * uid, price and bill ID to BeginBuy before running the base completion.
 */
using UnityEngine;

public class TankKuPaiExternalCaller : AndroidExternalCaller
{

	public TankKuPaiExternalCaller()
	{
        
	}
	
	public override void InitPlatform()
	{
		GameSystem.Instance.ExternalInteractionController.ExternalListener.OnInitPlatformComplate(string.Empty);		
        base.InitPlatform();
	}

    public override bool IsShowSplashMovie()
    {
        return true;
    }

    public override void OnUserBuyInShopPage(int shopTemplateID, int price)
    {
		// The empty string fills the product-name slot of the bill request.
		GameSystem.Instance.NetworkProxy.CreateBillSpecial(shopTemplateID, price, string.Empty);
		Logger.Log("OnUserBuyInShopPage:send CreateBillSpecial ");
    }
	
	public override void OnCreateBillComplate(string billID, int shopItemID, params string[] extraParams)
	{        		
		ShopItemTemplate itemTemplate = GameSystem.Instance.ResourseManager.ShopItemTemplateList.Find(p => p.id == shopItemID);			
		
        // The template price is widened to double for the SDK call.
        double price = itemTemplate.goods_price;
     	string productName = GetGoodsName(shopItemID);
		string uid = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID.ToString();
		string zoneID = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.ServerZoneID.ToString();			
        string cporderid = billID;
        string cpprivateinfo = string.Empty;

        // The reply must carry at least three extra values, in order: the platform order number,
        // open ID and auth token.
        string kupaiNO = extraParams[0];
        string openId = extraParams[1];
        string authtoken = extraParams[2];

        Logger.Log("OnCreateBillComplate:kupaiNO=" + extraParams[0] + ",openId=" + extraParams[1]);

        this.Try(() =>
        {
            // Argument order is uid, order number, open ID, price, bill ID, auth token, then an
            // empty private-info string.
            ActivityObject.Call("BeginBuy", uid, kupaiNO, openId, price, cporderid, authtoken, cpprivateinfo);
        });
        base.OnCreateBillComplate(billID, shopItemID,extraParams);

    }

}
