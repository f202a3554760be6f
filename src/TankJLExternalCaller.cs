/*
 * Android platform adapter that reports init complete. It requests a bill with only the goods
 * name, and starts payment with two values that the server returns alongside the bill.
 */
using UnityEngine;

public class TankJLExternalCaller : AndroidExternalCaller
{
	public TankJLExternalCaller()
	{
        
	}

	public override void InitPlatform()
	{
        //JL平台不需要初始化
		GameSystem.Instance.ExternalInteractionController.ExternalListener.OnInitPlatformComplate(string.Empty);
		base.InitPlatform();
	}
	
	public override void OnUserBuyInShopPage(int shopTemplateID, int price)
	{
		string productName = GetGoodsName(shopTemplateID);        

        GameSystem.Instance.NetworkProxy.CreateBillSpecial(shopTemplateID, price, productName);    
    }

    public override void OnCreateBillComplate(string billID, int shopItemID, params string[] extraParams)
	{
		// The server reply must carry at least two extra values: the submit time at index 0 and
		// the order ID at index 1.
		string submitTime = extraParams[0];
		string myOrderId = extraParams[1];

		Logger.Log("billID:" + billID);
		Logger.Log("submitTime:" + submitTime);

		this.Try( ()=>{
			// Only the server's order ID and submit time reach the SDK; billID is logged but not
			// passed.
			ActivityObject.Call("BeginBuy", myOrderId,submitTime);
		});

        base.OnCreateBillComplate(billID, shopItemID, extraParams);
	}

    public override void OnGameLoginComplate()
    {     
        base.OnGameLoginComplate();
    }

}
