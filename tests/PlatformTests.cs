using System;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>
/// Channel SDK glue (C1–C5). The Java side is played here: the Java stand-in records calls and
/// plays only the sign-in after BeginLoginPlatform, so each SDK callback is the test's own call on the listener.
/// </summary>
public class PlatformTests
{
    static ExternalInteractionController External { get { return GameSystem.Instance.ExternalInteractionController; } }

    static GameHarness StartChannel(int sdkPlatformID)
    {
        var h = new GameHarness(false);
        AndroidJavaObject.SDKPlatformID = sdkPlatformID;
        h.Start();
        // the server state names the server stand-in as the game server
        GameSystem.Instance.ResourseManager.ServerStateInfo = ServerStateInfo.Create(new ServerStateModel { resourceVersion = "1.0.0.0", gameAddress = "127.0.0.1", gamePort = h.Server.Port });
        return h;
    }

    /// <summary>Java: XiaoMi uid, session, then login complete; returns the login request (100).</summary>
    static ReceivedFrame XiaomiSignIn(GameHarness h)
    {
        var listener = (AndroidXiaomiExternalListener)External.ExternalListener;
        listener.OnGetXiaomiUID("mi-10086");
        listener.OnGetXiaomiSession("sess-abc");
        listener.OnPlatformLoginComplate(string.Empty);
        return h.WaitRequest(100);
    }

    [Theory]
    [InlineData((int)OPPlatformType.XiaoMi, typeof(TankXiaomiExternalCaller), typeof(AndroidXiaomiExternalListener))]
    [InlineData(999, typeof(AndroidEmptyExternalCaller), typeof(AndroidEmptyExternalListener))]
    public void TheChannelSettingBuildsItsCallerAndListenerAndInitsTheSdk(int sdkPlatformID, Type callerType, Type listenerType)
    {
        using (var h = StartChannel(sdkPlatformID))
        {
            Assert.IsType(callerType, External.ExternalCaller);
            Assert.IsType(listenerType, External.ExternalListener);
            Assert.Same(Assert.Single(External.gameObject.GetComponents<AndroidExternalListener>()), External.ExternalListener);
            Assert.Equal(sdkPlatformID, (int)External.ExternalCaller.CurrentOPPlatformType);
            Assert.Single(AndroidJavaObject.CallsOf("InitPlatformSDK"));
            Assert.Empty(EngineLoop.Errors);
        }
    }

    [Fact]
    public void XiaomiSignInLogsInWithUidAndSessionThenAsksForThePlayerAndReportsTheDevice()
    {
        using (var h = StartChannel((int)OPPlatformType.XiaoMi))
        {
            ReceivedFrame login = XiaomiSignIn(h);
            Assert.Equal(3, login.StartFlag);
            FrameReader body = login.BodyReader();
            Assert.Equal((int)OPPlatformType.XiaoMi, body.ReadInt());
            Assert.Equal(2, body.ReadInt());
            Assert.Equal("mi-10086", body.ReadString());
            Assert.Equal("sess-abc", body.ReadString());
            Assert.Equal(1, body.ReadInt());
            Assert.Equal(External.ExternalCaller.GetCountryCode(), body.ReadString());
            Assert.Equal(1, body.ReadInt());

            h.Server.Send(101, 1, 7001L, true);
            Assert.Equal(7001L, h.WaitRequest(107).Uid);
            Assert.Equal(GameState.Lobby, GameSystem.Instance.CurrentGameState);
            Assert.True(GameSystem.Instance.PlayerInfo.PlayerBaseInfo.HasRole);
            FrameReader device = h.WaitRequest(3400).BodyReader();
            Assert.Equal(SystemInfo.deviceUniqueIdentifier, device.ReadString());
            Assert.Equal((byte)GameSystem.Instance.CommonService.DeviceOSType, device.ReadByte());
            Assert.Empty(EngineLoop.Errors);
        }
    }

    [Fact]
    public void AFailedLoginShowsLoginErrorAndOkStartsThePlatformSignInAgain()
    {
        using (var h = StartChannel((int)OPPlatformType.XiaoMi))
        {
            XiaomiSignIn(h);
            h.Server.Send(101, 5);

            Transform dialog = GameSystem.Instance.UIController.GlobalUIWindowController.WindowController.transform.Find("Dialog");
            UILabel content = dialog.Find("LabelContent").GetComponent<UILabel>();
            Assert.True(h.TickUntil(() => dialog.gameObject.activeSelf && content.text == "LoginError".Translate()));
            Assert.Equal(GameState.Login, GameSystem.Instance.CurrentGameState);
            Assert.Empty(AndroidJavaObject.CallsOf("BeginLoginPlatform"));

            UIClick.Click(dialog.Find("BtnOK").gameObject);
            Assert.Single(AndroidJavaObject.CallsOf("BeginLoginPlatform"));
            Assert.False(GameSystem.Instance.NetworkProxy.IsConnected);
            Assert.Empty(EngineLoop.Errors);
        }
    }

    [Fact]
    public void ABuyThroughTheSpecialBillReachesJavaBeginBuyAndNothingPays()
    {
        using (var h = StartChannel((int)OPPlatformType.TankMuZhiWan_SAMSUNG))
        {
            h.Connect();
            External.ExternalCaller.OnUserBuyInShopPage(1, 6);
            FrameReader bill = h.WaitRequest(2916).BodyReader();
            Assert.Equal(new[] { 1, 6, 1, 3 }, new[] { bill.ReadInt(), bill.ReadInt(), bill.ReadInt(), bill.ReadInt() });
            ShopItemTemplate item = GameSystem.Instance.ResourseManager.ShopItemTemplateList.Find(p => p.id == 1);
            Assert.Equal(new[] { item.goods_name, item.Goods_Des, "-1,0" }, new[] { bill.ReadString(), bill.ReadString(), bill.ReadString() });

            h.Server.Send(2917, "B-778", 1, 0);
            Assert.True(h.TickUntil(() => AndroidJavaObject.CallsOf("BeginBuy").Count == 1));
            Assert.Equal(new object[] { "B-778", item.goods_name, item.goods_price.ToString("F2"), "-1", "0", string.Empty }, AndroidJavaObject.CallsOf("BeginBuy")[0].Args);

            EngineLoop.Tick(10);
            Assert.Equal(2916, h.Server.Requests.Last().Id);
            Assert.Single(AndroidJavaObject.CallsOf("BeginBuy"));
            Assert.Empty(EngineLoop.Errors);
        }
    }

    [Fact]
    public void TheAppstoreAccountScreenClosesBackToThePreviousMenu()
    {
        using (var h = new GameHarness())
        {
            LobbyController.Create(new GameObject("UILobby") { isPrefabNode = true });
            MainMenuController menu = GameSystem.Instance.UIController.LobbyController.MainMenuController;
            AppstoreAccountManagerController screen = menu.AppstoreAccountManagerController;
            screen.NavigateTo();
            Assert.True(screen.gameObject.activeSelf);

            UIClick.Click(screen.transform.Find("BtnClose").gameObject);
            Assert.False(screen.gameObject.activeSelf);
            Assert.True(menu.StartMenuController.gameObject.activeSelf);
            Assert.Empty(EngineLoop.Errors);
        }
    }
}
