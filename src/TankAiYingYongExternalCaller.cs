/*
 * Bridges the AiYingYong channel through a native helper library as well as the shared Java
 * activity. Native calls take the raw JNI activity pointer. Login and payment calls also take the
 * name of a GameObject and a method for the native side to report to. Login registers that
 * listener, leaves a role-data closure on the listener and starts the SDK login.
 * OnGameLoginComplate later runs the closure once player info exists.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using System;

public class TankAiYingYongExternalCaller : AndroidExternalCaller
{
    /// <summary>
    /// Looked up lazily from UnityPlayer.currentActivity on first use, separately from the
    /// inherited ActivityObject.
    /// </summary>
    AndroidJavaObject _curActivity;
    public AndroidJavaObject CurActivity
    {
        get
        {
            if (_curActivity == null)
            {
                AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                _curActivity = up.GetStatic<AndroidJavaObject>("currentActivity");
            }
            return _curActivity;
        }
    }

    string _listenerObjectName;
    /// <summary>
    /// Read fresh on each access from the ExternalInteractionController's GameObject, so the native
    /// side is given whatever that object is named at call time.
    /// </summary>
    public string ListenerObjectName
    {
        get
        {
            return GameSystem.Instance.ExternalInteractionController.gameObject.name;
        }
    }

    /// <summary>
    /// Every native entry point below lives in the gangaOnlineUnityHelper library and receives the
    /// activity as an IntPtr from GetRawObject.
    /// </summary>
    [DllImport("gangaOnlineUnityHelper")]
    private static extern void exit(IntPtr context, string gameObject, string listener);

    [DllImport("gangaOnlineUnityHelper")]
    private static extern void login(IntPtr context, string customParams);

    [DllImport("gangaOnlineUnityHelper")]
    private static extern void logout(IntPtr context, string customParams);

    [DllImport("gangaOnlineUnityHelper")]
    private static extern void charge(IntPtr context, string gameObject, string itemName, int unitPrice, int count, string callBackInfo, string callBackUrl, string payResultListener);

    [DllImport("gangaOnlineUnityHelper")]
    private static extern void pay(IntPtr context, string gameObject, int unitPrice, string unitName, int count, string callBackInfo, string callBackUrl, string payResultListener);

    [DllImport("gangaOnlineUnityHelper")]
    private static extern void payExtend(IntPtr context, string gameObject, int unitPrice, string unitName, string itemCode, string remain, int count, string callBackInfo, string callBackUrl, string payResultListener);

    [DllImport("gangaOnlineUnityHelper")]
    private static extern void setRoleData(IntPtr context, string roleId, string roleName, string roleLevel, string zoneId, string zoneName);

    [DllImport("gangaOnlineUnityHelper")]
    private static extern void setData(IntPtr context, string key, string value);

    [DllImport("gangaOnlineUnityHelper")]
    private static extern void setLoginListener(IntPtr context, string gameObject, string listener);

    [DllImport("gangaOnlineUnityHelper")]
    private static extern bool isMusicEnabled(IntPtr context);

    public override void InitPlatform()
    {
        // Reports init complete without calling the base, so the Java InitPlatformSDK call is
        // never made for this channel.
        GameSystem.Instance.ExternalInteractionController.ExternalListener.OnInitPlatformComplate(string.Empty);
    }

    public override void ExitGame()
    {
        // base.ExitGame is AndroidExternalCaller's version, which calls Java ExitGame and
        // Application.Quit. The native exit then runs with no GameObject or listener.
        base.ExitGame();
        exit(CurActivity.GetRawObject(), null, null);
    }

    public override void BeginLoginPlatform()
    {
        // The inherited Java BeginLoginPlatform runs first; the native listener and login follow.
        base.BeginLoginPlatform();
        // 设置登陆回调
        setLoginListener(CurActivity.GetRawObject(), ListenerObjectName, "OnLoginPlatformComplete");
        // 设置角色更新方法
        AndroidAiYingYongExternalListener listener = (AndroidAiYingYongExternalListener)GameSystem.Instance.ExternalInteractionController.ExternalListener;
        // The cast needs the active listener to be AndroidAiYingYongExternalListener, which the
        // builder adds for this platform. The closure reads player data when it runs, not when it
        // is stored, so it sends the values current after game login.
        listener.SetRoleDataOnGameServerLoginComplete = () =>
        {
            string roleId = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID.ToString();
            string roleName = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.Nickname;
            string roleLevel = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.Level.ToString();
            string zoneId = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.ServerZoneID.ToString();
            string zoneName = "AiYingYongZoneName".Translate();
            setRoleData(CurActivity.GetRawObject(), roleId, roleName, roleLevel, zoneId, zoneName);
        };
        // 调用sdk登陆
        Logger.Log("开始登陆！");
        login(CurActivity.GetRawObject(), "Login");
    }

    /// <summary>
    /// The player info has arrived, so the listener now sets the role data that BeginLoginPlatform
    /// left with it.
    /// </summary>
    public override void OnGameLoginComplate()
    {
        base.OnGameLoginComplate();
        ((AndroidAiYingYongExternalListener)GameSystem.Instance.ExternalInteractionController.ExternalListener).SetRoleDataOnGameServerLoginComplete.Execute();
    }

    public override void OnUserBuyInShopPage(int shopTemplateID, int price)
    {
        // Does not call the base, so no plain CreateBill is sent.
        GameSystem.Instance.NetworkProxy.CreateBillSpecial(shopTemplateID, price, string.Empty);
    }

    public override void OnCreateBillComplate(string billID, int shopItemID, params string[] extraParams)
    {
        // The base runs first here. If no template matches shopItemID, the payment below is
        // skipped without a message.
        base.OnCreateBillComplate(billID, shopItemID, extraParams);
        ShopItemTemplate shopItem = GameSystem.Instance.ResourseManager.ShopItemTemplateList.Find(x => x.id == shopItemID);
        if (shopItem != null)
        {
            // Unit price multiplied by 100, so goods_price 6 becomes 600, sold with a count of 1.
            int price = shopItem.goods_price * 100;
            string goodsName = GetGoodsName(shopItemID);
            // Callback info joins UID, zone ID and bill ID with commas, for example "1001,3,B42".
            string goodsDes = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID + "," + GameSystem.Instance.PlayerInfo.PlayerBaseInfo.ServerZoneID + "," + billID;
            string callBackURL = string.Empty;
            Logger.Log("price: " + price);
            Logger.Log("goodsName: " + goodsName);
            Logger.Log("goodsDes: " + goodsDes);
            Logger.Log("callBackURL: " + callBackURL);
            // The result is reported to the method OnPayComplete on the listener GameObject; the
            // callback URL is empty.
            pay(CurActivity.GetRawObject(), ListenerObjectName, price, goodsName, 1, goodsDes, callBackURL, "OnPayComplete");
        }
    }

    public override void OnCreateBillComplate(long billID, int shopItemID)
    {
        Logger.Log("订单创建成功,调用sdk支付:billID=" + billID);
        ShopItemTemplate shopItem = GameSystem.Instance.ResourseManager.ShopItemTemplateList.Find(x => x.id == shopItemID);
        // This overload uses the Java BeginBuy instead of the native pay, with the price as a
        // two-decimal string: 6 becomes "6.00".
        string price = string.Format("{0:F2}",shopItem.goods_price);
        string productName = GetGoodsName(shopItemID);
        string uid = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID.ToString();
        string zoneID = GameSystem.Instance.PlayerInfo.PlayerBaseInfo.ServerZoneID.ToString();
        string productDes = GetGoodsDes(shopItemID);
        string customInfo = uid + "," + zoneID;
        Logger.Log("OnUserBuyInShopPage:" + productName + "-" + productDes + "-" + customInfo);
        this.Try(() =>
        {
            ActivityObject.Call("BeginBuy", billID.ToString(), productName, price, uid.ToString(), zoneID.ToString(), productDes);
        });
        base.OnCreateBillComplate(billID, shopItemID);
    }

    public override void ChangePlatformAccount()
    {
        Logger.Log("ChangePlatformAccount logout");
        // Logs out through the native helper instead of the Java ChangeAccount call.
        logout(CurActivity.GetRawObject(), "logout");
    }
}
