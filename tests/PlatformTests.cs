/*
 * Tests the channel SDK glue: the configured platform id picks the external caller and listener,
 * and a failed game login leads back to the platform sign-in. StartChannel sets the id before the
 * harness starts and points the server state at the harness server. XiaomiSignIn then plays the
 * listener callbacks that end in login request 100.
 */
using System;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>
/// Channel SDK glue. The Java side is played here: the Java stand-in records calls and
/// plays only the sign-in after BeginLoginPlatform, so each SDK callback is the test's own call on the listener.
/// </summary>
public class PlatformTests
{
    static ExternalInteractionController External { get { return GameSystem.Instance.ExternalInteractionController; } }

    static GameHarness StartChannel(int sdkPlatformID)
    {
        var h = new GameHarness(false);
        // The id is read during Start, so it must be set before the call.
        AndroidJavaObject.SDKPlatformID = sdkPlatformID;
        h.Start();
        // the server state names the server stand-in as the game server
        GameSystem.Instance.ResourseManager.ServerStateInfo = ServerStateInfo.Create(new ServerStateModel { resourceVersion = "1.0.0.0", gameAddress = "127.0.0.1", gamePort = h.Server.Port });
        return h;
    }

    /// <summary>Java: XiaoMi uid, session, then login complete; returns the login request (100).</summary>
    static ReceivedFrame XiaomiSignIn(GameHarness h)
    {
        // The cast throws unless the started channel built this listener type.
        var listener = (AndroidXiaomiExternalListener)External.ExternalListener;
        listener.OnGetXiaomiUID("mi-10086");
        listener.OnGetXiaomiSession("sess-abc");
        // Login completion is reported after the uid and the session; the helper then waits for
        // request 100.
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
            // Exactly one listener component sits on the controller's object, and it is the same
            // one the controller exposes.
            Assert.Same(Assert.Single(External.gameObject.GetComponents<AndroidExternalListener>()), External.ExternalListener);
            // For 999 the enum holds the raw value, so the unknown id is kept as given.
            Assert.Equal(sdkPlatformID, (int)External.ExternalCaller.CurrentOPPlatformType);
            Assert.Single(AndroidJavaObject.CallsOf("InitPlatformSDK"));
            Assert.Empty(EngineLoop.Errors);
        }
    }

    [Fact]
    public void AFailedLoginShowsLoginErrorAndOkStartsThePlatformSignInAgain()
    {
        using (var h = StartChannel((int)OPPlatformType.XiaoMi))
        {
            XiaomiSignIn(h);
            // A 101 reply with 5 fails the login.
            h.Server.Send(101, 5);

            Transform dialog = GameSystem.Instance.UIController.GlobalUIWindowController.WindowController.transform.Find("Dialog");
            UILabel content = dialog.Find("LabelContent").GetComponent<UILabel>();
            Assert.True(h.TickUntil(() => dialog.gameObject.activeSelf && content.text == "LoginError".Translate()));
            Assert.Equal(GameState.Login, GameSystem.Instance.CurrentGameState);
            // The error alone does not restart the platform sign-in; only OK does.
            Assert.Empty(AndroidJavaObject.CallsOf("BeginLoginPlatform"));

            UIClick.Click(dialog.Find("BtnOK").gameObject);
            Assert.False(dialog.gameObject.activeSelf);
            Assert.Single(AndroidJavaObject.CallsOf("BeginLoginPlatform"));
            // The connection is already closed when the click returns, so the new request 100
            // below arrives over a new connection.
            Assert.False(GameSystem.Instance.NetworkProxy.IsConnected);
            Assert.NotNull(h.WaitRequest(100));
            Assert.Empty(EngineLoop.Errors);
        }
    }
}
