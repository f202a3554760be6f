/*
 * Android platform adapter that reports init complete, shows the splash movie and starts payment
 * once a bill is confirmed. It also sends the player's zone, name, uid and level to the SDK
 * through ReportRoleInfo. This happens after a rename and after game login, each time once the
 * base handler has run.
 */
using System;
using UnityEngine;

public class TankKaopuExternalCaller : AndroidExternalCaller
{
	public TankKaopuExternalCaller()
	{
        
	}
	
	public override void InitPlatform()
	{
        //靠谱的SDK不需要初始化

        GameSystem.Instance.ExternalInteractionController.ExternalListener.OnInitPlatformComplate(string.Empty);
        base.InitPlatform();
	}

    public override bool IsShowSplashMovie()
    {
        return true;
    }

    /// <summary>
    /// The bill ID arrives as a long and is turned into text for the SDK.
    /// </summary>
    public override void OnCreateBillComplate(long billID, int shopItemID)
	{        
		ShopItemTemplate itemTemplate = GameSystem.Instance.ResourseManager.ShopItemTemplateList.Find(p => p.id == shopItemID);			
		string price = String.Format("{0:F2}", itemTemplate.goods_price);
		string productName = GetGoodsName(shopItemID);		
		string uid = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID.ToString();
		string zoneID = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.ServerZoneID.ToString();	
		string productDes = GetGoodsDes(shopItemID);
		
		Logger.Log("订单创建成功,调用sdk支付:billID=" + billID);
		this.Try( ()=>{
            // The last BeginBuy argument is null, so the Java method must accept a null final
            // string.
            ActivityObject.Call("BeginBuy", billID.ToString(), productName, price, uid.ToString(),zoneID.ToString(), null);			
		});

        base.OnCreateBillComplate(billID, shopItemID);
	}

    public override void OnRoleChangeName()
    {
        Debug.Log ("--------OnRoleChangeName------ReportRoleInfo--------------");
        // The base handler runs first, so the nickname read below is the one in place after it.
        base.OnRoleChangeName ();

		string playerName = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.Nickname;
		string zoneid = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.ServerZoneID.ToString();
		int level = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.Level;		
		string uid = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID.ToString();
		string vip = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.VIPLevel.ToString();
		
		// 一定要在主线程上调用
		this.Try( ()=>{
			// Argument order is zone, name, uid, then level as an int rather than a string.
			ActivityObject.Call("ReportRoleInfo", zoneid, playerName, uid, level);			
		});	
    }  

    /// <summary>
    /// After login it sends the same ReportRoleInfo call as a rename, so the SDK gets role data at
    /// both points.
    /// </summary>
    public override void OnGameLoginComplate()
    {
        base.OnGameLoginComplate();

        Debug.Log("--------OnGameLoginComplate------ReportRoleInfo--------------");
        string playerName = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.Nickname;
        string zoneid = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.ServerZoneID.ToString();
        int level = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.Level;
        string uid = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID.ToString();
        string vip = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.VIPLevel.ToString();

        // 一定要在主线程上调用
        this.Try(() =>
        {                        
            ActivityObject.Call("ReportRoleInfo", zoneid, playerName, uid, level);                        
        });          
    }
}
