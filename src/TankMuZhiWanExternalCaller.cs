/*
 * Android platform adapter that reports init complete and then reads a platform mode from the SDK
 * activity. That mode decides how exit is handled. The adapter turns the change-account button
 * into a user-center button and starts payment on a confirmed bill. It also reports role creation,
 * renames, login and level-ups to the SDK, each with uid, name, zone and level.
 */
using System;
using UnityEngine;

public class TankMuZhiWanExternalCaller : AndroidExternalCaller
{
	/// <summary>
	/// Until InitPlatform assigns it from the Java side, this keeps the default 2, which sends
	/// exits straight to ExitGame.
	/// </summary>
	private int plat = 2; // 1:微信 2:手机卡
	public TankMuZhiWanExternalCaller()
	{
        
	}
	
	public override void InitPlatform ()
	{
        //木之玩SDK不需要初始化

        GameSystem.Instance.ExternalInteractionController.ExternalListener.OnInitPlatformComplate(string.Empty);
        base.InitPlatform();
		this.Try(() =>
		{
			// The mode is read after base.InitPlatform, so it is only known once init has run.
			plat = ActivityObject.Call<int>("GetMZWPlat");
		});
	}

	/// <summary>
	/// The button is shown and relabelled, and a click is routed to ChangePlatformAccount on the
	/// global caller; returning true reports that the button was handled here.
	/// </summary>
	public override bool UpdateChangeAccountButton(UIButton btnChangeAccount)
	{
		btnChangeAccount.gameObject.SetActive(true);
		// The UILocalize component is removed so it cannot overwrite the label text set below with
		// its own localized value.
		UILocalize loclocal = btnChangeAccount.transform.Find("Label").GetComponent<UILocalize>();
		if(loclocal)
			UnityEngine.Object.Destroy(loclocal);
		UILabel l = btnChangeAccount.transform.Find("Label").GetComponent<UILabel>();
		l.text = "UserCenter".Translate();
		
		EventDelegate.Set(btnChangeAccount.onClick, () => {
			GameSystem.Instance.ExternalInteractionController.ExternalCaller.ChangePlatformAccount();	
		});
		
		
		return true;
	}
	
	public override void OnExitGameNotice()
	{
		// In mode 1 the base exit notice is shown; any other value exits at once through ExitGame.
		if(plat == 1)
			base.OnExitGameNotice();
		else
			this.ExitGame();
	}
	
	public override void ExitGame()
	{
		// The offline notification is set before the Java ExitGame call, so it is in place before
		// the app closes.
		this.Try( ()=> {
			Debug.Log ("Andriod ExitGame!");
			this.SetOutLineNotification();
			ActivityObject.Call("ExitGame");
		});	
	} 

	public override void OnCreateBillComplate(long billID, int shopItemID)
	{
		ShopItemTemplate itemTemplate = GameSystem.Instance.ResourseManager.ShopItemTemplateList.Find(p => p.id == shopItemID);
		// The price is the template's int goods_price, passed as an int.
		int price = itemTemplate.goods_price;
		string productName = GetGoodsName(shopItemID);
		string uid = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID.ToString();
		string zoneID = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.ServerZoneID.ToString();
		string productDes = GetGoodsDes(shopItemID);
		string extendsInfo = uid + "," + zoneID;
		Logger.Log("OnUserBuyInShopPage:" + productName + "-" + productDes + "-" + extendsInfo);
		
		Logger.Log("订单创建成功,调用sdk支付:billID=" + billID);
		this.Try( ()=>{
			// Argument order is bill ID, name, price, uid, zone, and the shop item ID as text at
			// the end.
			ActivityObject.Call("BeginBuy", billID.ToString(), productName, price, uid.ToString(),zoneID.ToString(), shopItemID.ToString());			
		});
		
        base.OnCreateBillComplate(billID, shopItemID);
	}
	
	public override void OnRoleCreateComplete()
	{
		// The base handler runs first, then creation is reported with uid, name, zone and level,
		// all as strings.
		base.OnRoleCreateComplete();
		string playerName = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.Nickname;
		string zoneid = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.ServerZoneID.ToString();
		string level = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.Level.ToString();
		string uid = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID.ToString();
		this.Try( ()=>{				
				ActivityObject.Call("ReportOnRoleCreate", uid, playerName, zoneid, level);			
		});	
	}
	
	public override void OnRoleChangeName()
	{
		base.OnRoleChangeName();
		
		bool hasRole = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.HasRole;		
		string playerName = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.Nickname;
		string zoneid = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.ServerZoneID.ToString();
		string level = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.Level.ToString();
		string uid = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID.ToString();
		this.Try( ()=>{				
			// Argument order here is uid, name, zone, level; it differs from the ReportOnGameLogin
			// call only in that VIP is left out.
			ActivityObject.Call("OnRoleChangeName", uid, playerName, zoneid, level);			
		});
	}
	
	public override void OnGameLoginComplate()
	{
		base.OnGameLoginComplate();
		
		bool hasRole = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.HasRole;		
		string playerName = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.Nickname;
		string zoneid = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.ServerZoneID.ToString();
		string level = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.Level.ToString();
		string uid = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID.ToString();
			
		string vip = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.VIPLevel.ToString();
		// Reporting is skipped when there is no role yet or the nickname still equals the
		// translated "Newbie_Name" placeholder, so the SDK only sees named roles.
		if (!hasRole || playerName.Equals(("Newbie_Name").Translate())){
			return;
		}
		this.Try( ()=>{
			UnityEngine.Debug.LogError("拇指玩,ReportOnGameLogin");
			// VIP level is sent as a fifth argument, unlike the other role reports.
			ActivityObject.Call("ReportOnGameLogin", uid, playerName, zoneid, level, vip);				
		});
	}
	
	/// <summary>
	/// This override does not call base.OnRoleLevelUP; it only logs and sends the new level to the
	/// SDK.
	/// </summary>
	public override void OnRoleLevelUP()
	{
		UnityEngine.Debug.LogError("拇指玩,OnRoleLevelUP");
		Logger.Log("OnRoleLevelUP()");

		string playerName = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.Nickname;
		string zoneid = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.ServerZoneID.ToString();
		string level = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.Level.ToString();
		string uid = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID.ToString();
		this.Try( ()=>{			
			ActivityObject.Call("OnRoleLevelUP", uid, playerName, zoneid, level);
		});
		
	}
	
	
}
