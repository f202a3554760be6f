/*
 * Picks the Android SDK bridge for the running build, then forwards game events to Java methods on
 * the Unity activity. BuildPlatformExternalController asks the activity for its SDK platform ID.
 * It creates the matching caller subclass, adds the matching listener component, and hands both to
 * the callback. The other members here rely on that run having stored the activity in
 * _activityObject. Most overrides call one named Java method through ActivityObject and then the
 * ExternalCaller base, while the device-info getters cache the first answer the Java side gives.
 * Subclasses override single steps such as billing, login or init per channel.
 */
using UnityEngine;
using System;

public class AndroidExternalCaller : ExternalCaller
{
    /// <summary>
    /// Set only by BuildPlatformExternalController after the caller is constructed; until then it
    /// is null and every Java call through ActivityObject has no target.
    /// </summary>
    private AndroidJavaObject _activityObject;
    public AndroidJavaObject ActivityObject
    {
        get
        {
            return _activityObject;
        }
    }

    /// <summary>
    /// Zero means not yet computed; the getter fills it on first read and returns the cached value
    /// after that.
    /// </summary>
    private int _auditNum = 0;
    public override int AuditNum
    {
        get
        {
            if (_auditNum == 0)
            {
                Version curV = GameSystem.Instance.UserSettingManager.CurAppVersion;
                if (curV == new Version("1.4.0.0"))
                    _auditNum = 5;
                else
                    _auditNum = 6;
            }
            return _auditNum;
        }
    }

    /// <summary>
    /// The result is delivered through onComplate rather than returned. Each call adds another
    /// listener component to targetListener and builds a new caller, so a second call leaves two
    /// listener components on that object.
    /// </summary>
    public static void BuildPlatformExternalController(GameObject targetListener, Action<IExternalCaller, IExternalListener> onComplate)
    {
        AndroidExternalCaller externalCaller = null;
        AndroidExternalListener externalListener = null;

        // Fetches the current Unity activity through UnityPlayer.currentActivity; the same object
        // becomes the caller's ActivityObject at the end.
        AndroidJavaClass utp = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = utp.GetStatic<AndroidJavaObject>("currentActivity");
        // The int returned by the Java method GetSDKPlatformID is cast straight to the enum, so a
        // number with no matching case falls to default and ends up with the empty pair.
        OPPlatformType opPlatform = (OPPlatformType)activity.Call<int>("GetSDKPlatformID");
        Logger.Log("BuildPlatformExternalCaller:" + opPlatform);
        switch (opPlatform)
        {
            case OPPlatformType.None:// 带量包基础
                break;      
            case OPPlatformType.XiaoMi:// 小米
                externalCaller = new TankXiaomiExternalCaller();
                externalListener = targetListener.AddComponent<AndroidXiaomiExternalListener>();
                break;
            case OPPlatformType.Tank360:// 360 
                externalCaller = new Tank360ExternalCaller();
                externalListener = targetListener.AddComponent<Android360ExternalListener>();
                break;
            case OPPlatformType.TankUC://uc
                externalListener = targetListener.AddComponent<AndroidUCExternalListener>();
                externalCaller = new TankUCExternalCaller();
                break;
            case OPPlatformType.TankJL:// JL
                externalListener = targetListener.AddComponent<AndroidJLExternalListener>();
                externalCaller = new TankJLExternalCaller();
                break;
            case OPPlatformType.TankVivo:// vivo
                externalListener = targetListener.AddComponent<AndroidVivoExternalListener>();
                externalCaller = new TankVivoExternalCaller();
                break;
            case OPPlatformType.TankDangleAndroid:// 当乐
                externalListener = targetListener.AddComponent<AndroidDangLeExternalListener>();
                externalCaller = new TankDangLeExternalCaller();
                break;
            case OPPlatformType.TankOPPO:// oppoone
                externalListener = targetListener.AddComponent<AndroidOPPOExternalListener>();
                externalCaller = new TankOPPOExternalCaller();
                break;
            case OPPlatformType.TankKuPai:// 酷派
                externalListener = targetListener.AddComponent<AndroidKuPaiExternalListener>();
                externalCaller = new TankKuPaiExternalCaller();
                break;
            case OPPlatformType.TankDouWan:// 豆玩
                externalListener = targetListener.AddComponent<AndroidDouWanExternalListener>();
                externalCaller = new TankDouWanExternalCaller();
                break;
            case OPPlatformType.TankMuMaYi:// 木蚂蚁
                externalListener = targetListener.AddComponent<AndroidMumayiyExternalListener>();
                externalCaller = new TankMumayiExternalCaller();
                break;
            case OPPlatformType.TankHuli_Android:// 虎力
                externalListener = targetListener.AddComponent<AndroidHuliExternalListener>();
                externalCaller = new TankHuLiExternalCaller();
                break;
            // These six platform types share the TS caller and listener pair.
            case OPPlatformType.TankTS:
            case OPPlatformType.TankOpera:
            case OPPlatformType.Tank2411:
            case OPPlatformType.Tank2412:
            case OPPlatformType.Tank2413:
            case OPPlatformType.TankD1YingYong:// 天舒
                externalListener = targetListener.AddComponent<AndroidTSExternalListener>();
                externalCaller = new TankTSExternalCaller();
                break;
            case OPPlatformType.TankJiFeng:// 机锋
                externalListener = targetListener.AddComponent<AndroidJifengExternalListener>();
                externalCaller = new TankJiFengExternalCaller();
                break;
            case OPPlatformType.TankBaidu:// 百度
                externalListener = targetListener.AddComponent<AndroidBaiduExternalListener>();
                externalCaller = new TankBaiduExternalCaller();
                break;
            case OPPlatformType.TankToutiao:// 九妖
                externalListener = targetListener.AddComponent<AndroidToutiaoExternalListener>();
                externalCaller = new TankToutiaoExternalCaller();
                break;
            case OPPlatformType.TankKaopu:// 靠谱
                externalListener = targetListener.AddComponent<AndroidKaopuExternalListener>();
                externalCaller = new TankKaopuExternalCaller();
                break;
            case OPPlatformType.TankChongchong:// 重重
                externalListener = targetListener.AddComponent<AndroidChongChongExternalListener>();
                externalCaller = new TankChongChongExternalCaller();
                break;
            case OPPlatformType.TankMuZhiWan:// 拇指玩
                externalListener = targetListener.AddComponent<AndroidMuZhiWanExternalListener>();
                externalCaller = new TankMuZhiWanExternalCaller();
                break;
            case OPPlatformType.TankMuZhiWan_SAMSUNG:// 三星拇指玩
                externalListener = targetListener.AddComponent<AndroidMZWSamsungExternalListener>();
                externalCaller = new TankMZWSamsungExternalCaller();
                break;
            case OPPlatformType.TankYingYongBao:// 应用宝
                externalListener = targetListener.AddComponent<AndroidYingyongbaoExternalListener>();
                externalCaller = new TankYingyongbaoExternalCaller();
                break;
            case OPPlatformType.Tankm4399:// 4399
                externalListener = targetListener.AddComponent<Androidm4399ExternalListener>();
                externalCaller = new Tankm4399ExternalCaller();
                break;
            case OPPlatformType.TankYouLong:// 优龙
                externalListener = targetListener.AddComponent<AndroidYoulongExternalListener>();
                externalCaller = new TankyoulongExternalCaller();
                break;
            case OPPlatformType.TankHuaWei:// 华为
                externalListener = targetListener.AddComponent<AndroidHuaweiExternalListener>();
                externalCaller = new TankHuaweiExternalCaller();
                break;
            case OPPlatformType.TankLianXiang:// 联想
                externalListener = targetListener.AddComponent<AndroidLianxiangExternalListener>();
                externalCaller = new TankLianxiangExternalCaller();
                break;
            case OPPlatformType.Tank7k7k:// 7k7k
                externalListener = targetListener.AddComponent<Android7k7KExternalListener>();
                externalCaller = new Tank7k7kExternalCaller();
                break;
            case OPPlatformType.TankAiYouXi:// 爱版本
                externalListener = targetListener.AddComponent<AndroidAiYouXiExternalListener>();
                externalCaller = new TankAiYouXiExternalCaller();
                break;
            case OPPlatformType.TankFeizhi:// 非值
                externalListener = targetListener.AddComponent<AndroidFeizhiExternalListener>();
                externalCaller = new TankFeizhiExternalCaller();
                break;
            case OPPlatformType.TankAndroidGuoPan://果盘
                externalListener = targetListener.AddComponent<AndroidGuoPanExternalListener>();
                externalCaller = new TankGuoPanExternalCaller();
                break;
            case OPPlatformType.TankHaiMaWan:// 海马玩
                externalListener = targetListener.AddComponent<AndroidHaiMaExternalListener>();
                externalCaller = new TankHaiMaExternalCaller();
                break;
            case OPPlatformType.TankAiYingYong:// 爱应用
                externalListener = targetListener.AddComponent<AndroidAiYingYongExternalListener>();
                externalCaller = new TankAiYingYongExternalCaller();
                break;
            case OPPlatformType.Tank_YingYongHui:// 应用汇
                externalListener = targetListener.AddComponent<AndroidYingyonghuiExternalListener>();
                externalCaller = new TankYingyonghuiExternalCaller();
                break;
            case OPPlatformType.TankZhangShang:// 掌上公司
                externalListener = targetListener.AddComponent<AndroidZhangShangExternalListener>();
                externalCaller = new TankZhangShangExternalCaller();
                break;
            case OPPlatformType.TankHuaShuo:// 话说
                externalListener = targetListener.AddComponent<AndroidAsusExternalListener>();
                externalCaller = new TankAsuaExternalCaller();
                break;
            // I4, None and any unlisted value leave both variables null, so the fallback below
            // supplies the empty pair.
            case OPPlatformType.I4:
                break;			                
            default:
                break;
        }

        // 如果没有设置，就全部用基础 带量包的
        if (externalCaller == null)
        {
            externalCaller = new AndroidEmptyExternalCaller();
        }
        // Checked separately from the caller, though every case above sets both or neither.
        if (externalListener == null)
        {
            externalListener = targetListener.AddComponent<AndroidEmptyExternalListener>();
        }

        // Set after construction because the subclasses are built with no arguments. The private
        // field is reachable on the subclass instance because the variable is typed as
        // AndroidExternalCaller.
        externalCaller.CurrentOPPlatformType = opPlatform;
        externalCaller._activityObject = activity;
        onComplate.Execute(externalCaller, externalListener);
    }

    public override void InitPlatform()
    {
        // Asks the Java activity to initialise the SDK before the base class runs its own init
        // step. Several subclasses report init completion to the listener first and then call
        // this.
        this.Try(()=> 
        {
            ActivityObject.Call("InitPlatformSDK");
        });

        base.InitPlatform();
    }

    public override void LoginType(string type)
    {
        base.LoginType(type);
    }

    public override void BeginLoginPlatform()
    {
        this.Try(() =>
        {
            Logger.Log("BeginLoginPlatform");
            // The Java login starts before base.BeginLoginPlatform runs.
            ActivityObject.Call("BeginLoginPlatform");
        });
        base.BeginLoginPlatform();
    }

    public override void DisallowLockScreen()
    {
        this.Try(() =>
        {
            ActivityObject.Call("DisallowLockScreen");
        });

    }

    /// <summary>
    /// The SDK floating icon is shown while the player is in the lobby: entering calls SDKFlowShow
    /// after the base step, leaving calls SDKFlowHide.
    /// </summary>
    public override void OnEnterLobby()
    {
        base.OnEnterLobby();
        ShowSDKFlowIcon();
    }

    public override void OnExitLobby()
    {
        base.OnExitLobby();
        HideSDKFlowIcon();
    }

    public override void ShowSDKFlowIcon()
    {
        this.Try(() =>
        {
            ActivityObject.Call("SDKFlowShow");
        });
    }

    public override void HideSDKFlowIcon()
    {
        this.Try(() =>
        {
            ActivityObject.Call("SDKFlowHide");
        });
    }

    /// <summary>
    /// 开始获取并上报用户设备信息
    /// </summary>
    public override void BeginGetAndReportUserDeviceInfo()
    {
        // Collects the Unity device ID, the OS type from CommonService, and the cached OS version
        // and model from the getters below, then sends all four to the server in one report. A
        // failed Java query leaves its field empty, so an empty string is sent in its place.
        var uid = SystemInfo.deviceUniqueIdentifier;
        var osType = GameSystem.Instance.CommonService.DeviceOSType;
        var osVersion = GetOSVersion();
        var mobileType = GetMobileType();
        GameSystem.Instance.NetworkProxy.ReportUserDeviceInfo(uid,osType,osVersion,mobileType);
        base.BeginGetAndReportUserDeviceInfo();
    }

    /// <summary>
    /// Empty means not yet read. A value is stored only when the Java call succeeds, so after a
    /// failure or an empty reply the next call asks Java again.
    /// </summary>
    string _osVersion = string.Empty;
    public override string GetOSVersion()
    {
        if(string.IsNullOrEmpty(_osVersion))
        {
            try
            {
                _osVersion = ActivityObject.Call<string>("GetAndroidOSVersion");
            }
            catch { }
        }
        return _osVersion;
    }

    string _mobileType = string.Empty;
    public override string GetMobileType()
    {
        if (string.IsNullOrEmpty(_mobileType))
        {
            try
            {
                _mobileType = ActivityObject.Call<string>("GetMobileType");
            }
            catch { }
        }
        return _mobileType;
    }

    /// <summary>
    /// Same caching rule, with zero as the unread marker: a failing call or a reply of 0 is retried
    /// on every call.
    /// </summary>
    long _totalMem = 0;
    public override long GetTotalMemK()
    {
        if (_totalMem == 0)
        {
            try
            {
                _totalMem = ActivityObject.Call<long>("GetMobileMemTotal");
            }
            catch { }
        }
        return _totalMem;
    }

    /// <summary>
    /// Cached like the others, so repeated calls return the first non-empty reply rather than a
    /// fresh reading, and only that first read is logged.
    /// </summary>
    string avaialbeMemorySize = string.Empty;
    public override string GetSystemAvaialbeMemorySize()
    {
        if (string.IsNullOrEmpty(avaialbeMemorySize))
        {
            try
            {
                avaialbeMemorySize = ActivityObject.Call<string>("getSystemAvaialbeMemorySize");
                Logger.Log("当前系统可用内存： "+ avaialbeMemorySize);
            }
            catch { }
        }
        return avaialbeMemorySize;
    }

    /// <summary>
    /// The low-memory threshold is read once and cached with the same empty-means-retry rule.
    /// </summary>
    string thresholdDes = string.Empty;
    public override string GetSystemMemoryNotEnoughThreshold()
    {
        if (string.IsNullOrEmpty(thresholdDes))
        {
            try
            {
                thresholdDes = ActivityObject.Call<string>("getSystemMemoryNotEnoughThreshold");
                Logger.Log("当前系统内存不足的临界值： " + thresholdDes);
            }
            catch { }
        }
        return thresholdDes;
    }

    /// <summary>
    /// Zero marks the core count as unread; the first non-zero reply is kept.
    /// </summary>
    int _cpuCoresNum = 0;
    public override int GetCPUCoresNum()
    {
        if (_cpuCoresNum == 0)
        {
            try
            {
                _cpuCoresNum = ActivityObject.Call<int>("GetCPUCoresNum");
            }
            catch { }
        }
        return _cpuCoresNum;
    }
    
    public override void ChangePlatformAccount()
    {
        this.Try(() => 
        {
            ActivityObject.Call("ChangeAccount");
        });
    }

    /// <summary>
    /// Default billing path: the server creates a bill for the template and price. Many channel
    /// subclasses replace this with CreateBillSpecial and do not call it.
    /// </summary>
    public override void OnUserBuyInShopPage(int shopTemplateID, int price)
    {
        GameSystem.Instance.NetworkProxy.CreateBill(shopTemplateID, price);
        base.OnUserBuyInShopPage(shopTemplateID, price);
    }

    public override void ExitGame()
    {
        // base.ExitGame runs inside the lambda before the Java ExitGame call, and Application.Quit
        // is called after Try returns.
        this.Try(() =>
        {
            UnityEngine.Debug.Log("Andriod ExitGame!");
            base.ExitGame();
            ActivityObject.Call("ExitGame");
        });
        Application.Quit();
    }

    public override void SetOutLineNotification()
    {
        base.SetOutLineNotification();
    }

    public override void SendNotification(string title, string description, long delayTime, 
        NotificationType notificationType)
    {
        // Nothing is scheduled unless the player has allowed local push notifications.
        if (GameSystem.Instance.PlayerInfo.isAdmitPushLocalNotification)
        {
            try
            {
                // The enum is passed as its int value and the int the Java method returns is
                // discarded. Any exception is logged by its stack trace only.
                ActivityObject.Call<int>("PushASimpleLocalMessage", title, description, delayTime, (int)notificationType);
            }
            catch (Exception exc)
            {
                Logger.LogError(exc.StackTrace);
            }
        }
    }
    
    /// <summary>
    /// The base receives the three callbacks before Java listening starts. StopListening and
    /// CancelListening reverse this order, calling Java first and the base afterwards.
    /// </summary>
    public override void StartListening(Action<string> onGetYuyinWord, Action<bool> onGetIsFinalState, Action<float> onRms)
    {
        base.StartListening(onGetYuyinWord, onGetIsFinalState, onRms);
        this.Try(() => 
        {
            ActivityObject.Call("StartListening");
        });
    }

    public override void StopListening()
    {
        this.Try(() => 
        {
            ActivityObject.Call("StopListening");
        });
        base.StopListening();
    }

    public override void CancelListening()
    {
        this.Try(() => 
        {
            ActivityObject.Call("CancelListening");
        });
        base.CancelListening();
    }
}
