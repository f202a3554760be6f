/*
 * Boots the game from its start with GameHarness(false) and a scripted game server. One HTTP
 * server serves a rewritten ServerState.json from a temporary site, and a second serves the stubs
 * www folder. Each test calls Start, which picks the channel and platform, points the server state
 * at the harness port and the www server, writes it into the site and then starts the harness.
 * xUnit builds a new instance per test, so every test gets its own site folder and servers, and
 * Dispose stops and deletes them and clears Resources.RootPath.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>
/// The start and sign-in from the boot root: server state, channels, account switch. The served
/// site is stubs/GameServer/www with a server state naming this test's servers.
/// </summary>
public class StartTests : IDisposable
{
    /// <summary>
    /// Resolved once for all tests by walking up from the test binaries.
    /// </summary>
    static readonly string Stubs = FindStubs(AppContext.BaseDirectory);
    /// <summary>
    /// A unique temporary folder per instance. _state serves it, so anything written here can be
    /// reached under _state.BaseUrl.
    /// </summary>
    readonly string _site = Path.Combine(Path.GetTempPath(), "start-site-" + Guid.NewGuid().ToString("N"));
    readonly HttpFileServer _state = new HttpFileServer();
    readonly HttpFileServer _www = new HttpFileServer();

    static GameSystem G => GameSystem.Instance;
    static Transform Dialog => G.UIController.GlobalUIWindowController.WindowController.transform.Find("Dialog");

    public StartTests()
    {
        Directory.CreateDirectory(_site);
        _state.Start(_site, 0);
        _www.Start(Path.Combine(Stubs, "GameServer/www"), 0);
    }

    public void Dispose()
    {
        _state.Stop();
        _www.Stop();
        // RootPath is reset because ADebugModeAppUpgradeOpensTheFullDownloadAddress points it at a
        // copy inside the site being deleted.
        Resources.RootPath = null;
        Directory.Delete(_site, true);
    }

    /// <summary>
    /// Checks dir and then its parents, recursively. The trailing slash is trimmed first so
    /// GetDirectoryName climbs one level: /a/b/ becomes /a/b and then /a.
    /// </summary>
    static string FindStubs(string dir) => Directory.Exists(Path.Combine(dir, "stubs")) ? Path.Combine(dir, "stubs") : FindStubs(Path.GetDirectoryName(dir.TrimEnd('/')));

    /// <summary>Starts the game on this channel and platform; the served state is the stand-in's, with these replacements.</summary>
    GameHarness Start(int channel = 0, RuntimePlatform platform = RuntimePlatform.Android, params string[] replace)
    {
        // The harness is created with false and started only at the end, after the script,
        // channel, platform and state file are set, so the start sees them.
        var h = new GameHarness(false);
        h.Server.LoadScript(Path.Combine(Stubs, "GameServer/start.script"));
        AndroidJavaObject.SDKPlatformID = channel;
        Application.platform = platform;
        // The state file names port 9100 and the www address, and both are replaced with this
        // run's harness port and _www.BaseUrl. The trailing quote keeps the match to the exact
        // JSON value.
        string state = File.ReadAllText(Path.Combine(Stubs, "GameServer/www/ServerState.json"))
            .Replace("9100", h.Server.Port.ToString()).Replace("http://127.0.0.1:9101/\"", _www.BaseUrl + "\"");
        // replace is read in pairs, old then new, applied in order after the port and address. An
        // odd count fails on the missing partner.
        for (int i = 0; i < replace.Length; i += 2) state = state.Replace(replace[i], replace[i + 1]);
        File.WriteAllText(Path.Combine(_site, "ServerState.json"), state);
        G.UserSettingManager.ServerStateBaseUrl = _state.BaseUrl + "ServerState.json";
        h.Start();
        return h;
    }

    /// <summary>
    /// Reads the first two ints of login request 100, the channel and the sign-in kind. It returns
    /// the reader positioned after them for the caller's further reads.
    /// </summary>
    static FrameReader Login(GameHarness h, OPPlatformType channel, int kind)
    {
        FrameReader login = h.WaitRequest(100).BodyReader();
        Assert.Equal((int)channel, login.ReadInt());
        Assert.Equal(kind, login.ReadInt());
        return login;
    }

    /// <summary>
    /// Passes only once a lobby exists and is active and the game state is Lobby.
    /// </summary>
    static void InLobby(GameHarness h)
    {
        Assert.True(h.TickUntil(() => G.UIController.LobbyController != null && G.UIController.LobbyController.gameObject.activeSelf));
        Assert.Equal(GameState.Lobby, G.CurrentGameState);
    }

    static void Click(Component root, string path) => UIClick.Click(root.transform.Find(path).gameObject);

    internal static void ClickChangeAccount()
    {
        MainMenuController menu = G.UIController.LobbyController.MainMenuController;
        Click(menu.StartMenuController, "HuoDongMenu/GridUp/BtnSetting");
        Click(menu.SettingWindowController, "Window/BtnChangeAccount");
    }

    [Fact]
    public void AClosedGameServerShowsItsNoticeAndSendsNoLogin()
    {
        // Each pair must match the state file's text exactly, spacing included, or Replace changes
        // nothing and the server stays open.
        using (var h = Start(replace: new[] { "\"gameServerState\": 1", "\"gameServerState\": 0", "\"gameNotice\": \"\"", "\"gameNotice\": \"维护中\"" }))
        {
            UILabel content = Dialog.Find("LabelContent").GetComponent<UILabel>();
            Assert.True(h.TickUntil(() => Dialog.gameObject.activeSelf));
            Assert.Equal("维护中", content.text);
            // Thirty frames pass with no client connection, and the www server must have served no
            // .json file, so neither a connection nor a JSON download follows the notice.
            EngineLoop.Tick(30);
            Assert.False(h.Server.WaitForClient(0));
            Assert.DoesNotContain(_www.Requested, p => p.EndsWith(".json"));
        }
    }

    [Theory]
    [InlineData(OPPlatformType.XiaoMi, "Window/BtnChangeAccount", "Window/Language")]
    [InlineData(OPPlatformType.TankUC, "Window/Language", "Window/BtnChangeAccount")]
    public void TheSettingsHideWhatTheChannelTurnsOff(OPPlatformType channel, string hidden, string shown)
    {
        // The channel number becomes the SDK platform id that the start reads.
        using (var h = Start((int)channel))
        {
            InLobby(h);
            SettingWindowController setting = G.UIController.LobbyController.MainMenuController.SettingWindowController;
            Click(G.UIController.LobbyController.MainMenuController.StartMenuController, "HuoDongMenu/GridUp/BtnSetting");
            Assert.True(setting.gameObject.activeSelf && setting.transform.Find(shown).gameObject.activeSelf);
            Assert.False(setting.transform.Find(hidden).gameObject.activeSelf);
            Assert.Empty(EngineLoop.Errors);
        }
    }

    [Fact]
    public void ADebugModeAppUpgradeOpensTheFullDownloadAddress()
    {
        // Copies every file of the current resource root into the site. The copies can then be
        // reached over _state and edited without touching the originals.
        string resources = Path.Combine(_site, "Resources");
        foreach (string file in Directory.GetFiles(Resources.RootPath, "*", SearchOption.AllDirectories))
        {
            string copy = Path.Combine(resources, Path.GetRelativePath(Resources.RootPath, file));
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(file, copy);
        }
        string setting = Path.Combine(resources, "Setting/GameSetting.json");
        // Every false in GameSetting.json becomes true, and the download host becomes
        // _state.BaseUrl. The game then runs in debug mode and finds ResourseState.html under the
        // site.
        File.WriteAllText(setting, File.ReadAllText(setting).Replace("false", "true").Replace("http://127.0.0.1:9101/", _state.BaseUrl));
        Directory.CreateDirectory(Path.Combine(_site, "Android/ResourseManager/Config"));
        File.WriteAllText(Path.Combine(_site, "Android/ResourseManager/Config/ResourseState.html"),
            "ResourseVersion:1.1.0.0\nResouseServerState:1\nGameServerState:1\nDownloadAddress:http://127.0.0.1:9101/game.apk\n");
        // Set only after the copy loop, which still reads the original root.
        Resources.RootPath = resources;

        using (var h = Start())
        {
            Assert.True(G.UserSettingManager.IsDebugMode);
            Assert.True(h.TickUntil(() => Application.OpenedUrls.Contains("http://127.0.0.1:9101/game.apk")));
        }
    }

    [Fact]
    public void OnIPhoneTheEmptyChannelReachesTheLobbyAndChangeAccountOpensTheAppStoreAccountScreen()
    {
        using (var h = Start(platform: RuntimePlatform.IPhonePlayer))
        {
            // On iPhone with the empty channel, the login kind is 1 and the next string is the
            // device identifier.
            Assert.Equal(SystemInfo.deviceUniqueIdentifier, Login(h, OPPlatformType.None, 1).ReadString());
            InLobby(h);

            ClickChangeAccount();
            MainMenuController menu = G.UIController.LobbyController.MainMenuController;
            Assert.True(menu.AppstoreAccountManagerController.gameObject.activeSelf);
            // Closing the account screen leaves the settings window open beneath it.
            Click(menu.AppstoreAccountManagerController, "BtnClose");
            Assert.False(menu.AppstoreAccountManagerController.gameObject.activeSelf);
            Assert.True(menu.SettingWindowController.gameObject.activeSelf);
            Assert.Empty(EngineLoop.Errors);
        }
    }

    [Fact]
    public void TheStartsActivityButtonOpensTheCentreWithBothOilSlotsOfTheStatesPushedAtLogin()
    {
        using (var h = Start())
        {
            InLobby(h);
            // The start script pushes the activity states at login, and both are awaited before
            // the button is pressed.
            Assert.True(h.TickUntil(() => G.PlayerInfo.PlayerActivityInfo.ActivityStateInfoList.Count == 2));
            MainMenuController menu = G.UIController.LobbyController.MainMenuController;
            Click(menu.StartMenuController, "HuoDongMenu/GridUp/BtnActivity");
            Transform centre = menu.ActivityCenterWindowController.transform;
            Assert.Equal("每日加油站", centre.Find("Window/LeftMenu/Scroll View/TabGrid").GetChild(0).Find("Label").GetComponent<UILabel>().text);
            Transform oil = centre.Find("Window/ActivityDetails/Details/OilStyle");
            Assert.Equal(new[] { "12:00-14:00可领取", "18:00-20:30可领取" }, new[] { "MoonOil", "NightOil" }.Select(s => oil.Find(s + "/lblOilTips").GetComponent<UILabel>().text));
            Assert.Empty(EngineLoop.Errors);
        }
    }

    [Theory]
    [InlineData(OPPlatformType.XiaoMi, "sdk-XiaomiUID", "sdk-XiaomiSession")]
    [InlineData(OPPlatformType.Tank360, "sdk-Uid", "sdk-Token")]
    public void AChannelSignsInOnTheFrameAfterBeginLoginPlatformAndReachesTheLobby(OPPlatformType channel, string uid, string token)
    {
        using (var h = Start((int)channel))
        {
            // Channel logins use kind 2, followed by the uid and token strings the SDK returned
            // for the channel. Then come 1, the country code from the external caller, and 1.
            FrameReader login = Login(h, channel, 2);
            Assert.Equal(new[] { uid, token }, new[] { login.ReadString(), login.ReadString() });
            Assert.Equal(1, login.ReadInt());
            Assert.Equal(G.ExternalInteractionController.ExternalCaller.GetCountryCode(), login.ReadString());
            Assert.Equal(1, login.ReadInt());
            // The login request is expected with start flag 3, and BeginLoginPlatform must have
            // been called exactly once.
            Assert.Equal(3, h.Server.Requests.First(r => r.Id == 100).StartFlag);
            Assert.Single(AndroidJavaObject.CallsOf("BeginLoginPlatform"));
            InLobby(h);
            // After the lobby, request 107 carries uid 10001 and request 3400 sends the device
            // identifier and the OS type byte.
            Assert.Equal(10001L, h.WaitRequest(107).Uid);
            FrameReader device = h.WaitRequest(3400).BodyReader();
            Assert.Equal(SystemInfo.deviceUniqueIdentifier, device.ReadString());
            Assert.Equal((byte)G.CommonService.DeviceOSType, device.ReadByte());
            Assert.Empty(EngineLoop.Errors);
        }
    }

    /// <summary>
    /// libc dup and dup2 copy and replace file descriptor 1, the process's standard output.
    /// </summary>
    [DllImport("libc")] static extern int dup(int fd);
    [DllImport("libc")] static extern int dup2(int fd, int to);

    /// <summary>The native helper's stand-in writes its calls on the standard output: the role data is set from the player info (108).</summary>
    [Fact]
    public void AiYingYongReachesTheLobbyAndSetsTheRoleDataFromThePlayerInfo()
    {
        string output = Path.Combine(_site, "stdout.txt");
        // dup(1) keeps a copy of the standard output so the finally block can restore it.
        int stdout = dup(1);
        using (FileStream file = File.Create(output))
        using (var h = Start((int)OPPlatformType.TankAiYingYong))
        {
            // From here until the restore, anything written to standard output goes into
            // stdout.txt. The redirect starts only after Start returns.
            dup2((int)file.SafeFileHandle.DangerousGetHandle(), 1);
            try
            {
                Login(h, OPPlatformType.TankAiYingYong, 2);
                InLobby(h);
                Assert.True(h.TickUntil(() => G.PlayerInfo.PlayerBaseInfo.Nickname == "Tester"));
            }
            finally
            {
                // Restored even when an assertion fails, so later tests keep their console output.
                dup2(stdout, 1);
            }
            Assert.Empty(EngineLoop.Errors);
        }
        // Read after both using blocks have closed the file and the harness. The line holds uid
        // 10001 and the nickname Tester.
        Assert.Contains("setRoleData 10001 Tester 5 1 ", File.ReadAllText(output));
    }

    [Theory]
    [InlineData(OPPlatformType.None, 1)]
    [InlineData(OPPlatformType.Tank360, 2)]
    public void ChangeAccountSignsInAgainAndLeavesOneLobby(OPPlatformType channel, int kind)
    {
        using (var h = Start((int)channel))
        {
            Login(h, channel, kind);
            InLobby(h);
            // The first lobby is kept so it can be told apart from the one built after the second
            // login.
            LobbyController first = G.UIController.LobbyController;

            ClickChangeAccount();
            // Change account must send a second login with the same channel and kind.
            Login(h, channel, kind);
            Assert.True(h.TickUntil(() => G.UIController.LobbyController != first && G.CurrentGameState == GameState.Lobby));
            // One more frame lets the old lobby leave the scene before the roots are counted, and
            // exactly one UILobby(Clone) must remain.
            EngineLoop.Tick();
            Assert.Single(EngineLoop.SceneRoots(), r => r.name == "UILobby(Clone)");
            Assert.Empty(EngineLoop.Errors);
        }
    }
}
