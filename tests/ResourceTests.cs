/*
 * Runs the game start against a local HTTP file server and the harness game server, and checks the
 * resource side: server state, version checks, hot update of changed bundles, deferred map
 * bundles, dependency loading and the object pool. Each test gets its own served folder and
 * persistent data folder. The constructor registers the bundles, and Run writes the resource list
 * and ServerState.json from them and then starts the game. Tests that call Run twice share the
 * data folder, so the second start sees what the first one saved.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using FileEncodingLib;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>
/// The start against the stand-ins: server state, hot update, deferred maps, bundles, pools.
/// </summary>
public class ResourceTests : IDisposable
{
    /// <summary>
    /// Prefix under the served root for the resource list and bundle files; ServerState.json sits
    /// at the root itself.
    /// </summary>
    private const string Site = "Android/ResourseManager/";
    /// <summary>
    /// Both folders are fresh for each instance, and xUnit creates one instance per test, so no
    /// test sees another test's files.
    /// </summary>
    private readonly string _folder = Path.Combine(Path.GetTempPath(), "res-site-" + Guid.NewGuid().ToString("N"));
    private readonly string _data = Path.Combine(Path.GetTempPath(), "res-data-" + Guid.NewGuid().ToString("N"));
    private readonly HttpFileServer _http = new HttpFileServer();
    /// <summary>
    /// Run reads these items on every call, so changing an item between runs changes what the next
    /// run serves.
    /// </summary>
    private readonly List<ResourceItem> _items = new List<ResourceItem>();

    public ResourceTests()
    {
        Directory.CreateDirectory(Path.Combine(_folder, Site + "Config"));
        _http.Start(_folder, 0);
        // UILobby and BloodMessageAdd depend on bundles under Common/, which Run lists separately
        // as dependencies.
        Bundle("UILobby", "UI/UILobby.unity3d", "Common/Atlas.unity3d");
        Bundle("Atlas", "Common/Atlas.unity3d");
        Bundle("AudioSoursePref2", "Sound/AudioSoursePref2.unity3d");
        Bundle("BloodMessageAdd", "Effect/BloodMessageAdd.unity3d", "Common/Font.unity3d");
        Bundle("Font", "Common/Font.unity3d");
        Bundle("fuhuo", "Effect/fuhuo.unity3d");
        Bundle("Map2", "Maps/ScenesDuoqi/Map2.unity3d");
        Bundle("Map5", "Maps/ScenesDefense/Map5.unity3d");
    }

    public void Dispose()
    {
        _http.Stop();
        Directory.Delete(_folder, true);
        // The data folder is checked first, since it exists only if a run wrote to it.
        if (Directory.Exists(_data)) Directory.Delete(_data, true);
    }

    /// <summary>A served bundle whose bytes are its main asset's name (text).</summary>
    private void Bundle(string name, string path, params string[] deps)
    {
        // The bytes are the name as text, so "Font" gives four bytes, and Length and MD5 are
        // derived from them.
        byte[] bytes = Encoding.UTF8.GetBytes(name);
        string file = Path.Combine(_folder, Site + path);
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllBytes(file, bytes);
        // Registering a path again replaces its item instead of listing it twice.
        _items.RemoveAll(p => p.Path == path);
        _items.Add(new ResourceItem { ID = path, ResourceName = name, Path = path, Length = bytes.Length, MD5 = MD5Lib.GetMD5FromBytes(bytes), SubAsset = deps.ToList() });
    }

    /// <summary>Serves the list and a server state naming this game server, then starts the game.</summary>
    private GameHarness Run(string version, bool waitConnect = true)
    {
        var list = new ResourseListInfo();
        // Items outside Common/ go to ResourceItemList, and those under Common/ go to
        // DependenceResourceItemList.
        list.ResourceItemList.AddRange(_items.Where(p => p.Path.StartsWith("Common/") == false));
        list.DependenceResourceItemList.AddRange(_items.Where(p => p.Path.StartsWith("Common/")));
        File.WriteAllText(Path.Combine(_folder, Site + "Config/ResourseListInfo.json"), SerializeUtil.JsonSerialize(list));
        var h = new GameHarness(false);
        // Set before the harness starts, so saved resources land in this test's data folder.
        Application.persistentDataPath = _data;
        // The server state supplies the version, the harness game port, the HTTP base as the
        // resource address and a download URL.
        File.WriteAllText(Path.Combine(_folder, "ServerState.json"), "{\"resourceVersion\":\"" + version + "\",\"resourceServerState\":1,\"gameServerState\":1,\"gameAddress\":\"127.0.0.1\",\"gamePort\":"
            + h.Server.Port + ",\"resouseAddress\":\"" + _http.BaseUrl + "\",\"downloadAddress\":\"http://127.0.0.1/game.apk\"}");
        UserSettingManager settings = GameSystem.Instance.UserSettingManager;
        settings.ServerStateBaseUrl = _http.BaseUrl + "ServerState.json";
        // The settings point at port 1, so any request that reaches either test server can only
        // have followed the addresses in ServerState.json.
        settings.ResourseServerBaseAddress = "http://127.0.0.1:1/";
        settings.GameServerPort = 1;
        h.Start();
        // With waitConnect set, Run returns only after the client has connected to the game
        // server.
        if (waitConnect) Assert.True(h.TickUntil(() => h.Server.WaitForClient(0)));
        return h;
    }

    private static ResourseItemInfo Local(string name)
    {
        List<ResourseItemInfo> list = null;
        // Relies on the callback running before the call returns; otherwise list is still null and
        // Find throws.
        GameSystem.Instance.ResourseManager.LoadLocalResourceList((ok, err, l) => list = l);
        return list.Find(p => p.ResourceName == name);
    }

    private string[] RequestedSince(int count)
    {
        return _http.Requested.Skip(count).ToArray();
    }

    [Fact]
    public void StartReadsTheServerStateLoadsTheLobbyAndConnectsToTheGameServerItNames()
    {
        using (GameHarness h = Run("1.0.1.0"))
        {
            // The server state is the first thing fetched.
            Assert.Equal("/ServerState.json", RequestedSince(0)[0]);
            Assert.NotNull(h.WaitRequest(100));
            // Atlas is a dependency of UILobby, so loading the lobby left it loaded.
            Assert.Equal(AssetLoadState.Loaded, Local("Atlas").CurAssetLoadState);
        }
    }

    [Fact]
    public void NewMinorVersionOpensTheAppDownloadInsteadOfUpdating()
    {
        // A change in the second version part ends in opening the download URL, so this run does
        // not wait for a connection.
        using (GameHarness h = Run("1.1.0.0", false))
        {
            Assert.True(h.TickUntil(() => Application.OpenedUrls.Contains("http://127.0.0.1/game.apk")));
            // Only the server state is fetched; neither the list nor any bundle is requested.
            Assert.Equal(new[] { "/ServerState.json" }, RequestedSince(0));
        }
    }

    [Fact]
    public void ChangedBundleIsDownloadedSavedAndListedAndASecondRunDownloadsNothing()
    {
        using (Run("1.0.1.0")) { }
        // _items[0] is UILobby, the first bundle registered; changing its listed MD5 and deleting
        // the local copy makes the next run treat it as changed.
        _items[0].MD5 = "changed";
        File.Delete(Path.Combine(_data, "ResourseManager/UI/UILobby.unity3d"));
        int before = _http.Requested.Count;
        using (Run("1.0.2.0"))
        {
            // Under a new version the client fetches the state, then the list, then only the
            // changed bundle, in that order.
            Assert.Equal(new[] { "/ServerState.json", "/" + Site + "Config/ResourseListInfo.json", "/" + Site + "UI/UILobby.unity3d" }, RequestedSince(before));
            Assert.True(File.Exists(Path.Combine(_data, "ResourseManager/UI/UILobby.unity3d")));
            var saved = SerializeUtil.JsonDeserialize<ResourseListInfo>(File.ReadAllText(Path.Combine(_data, "ResourseManager/Config/ResourseListInfo.json")));
            Assert.Equal("changed", saved.ResourceItemList.Find(p => p.ResourceName == "UILobby").MD5);
            Assert.Equal(new Version(1, 0, 2, 0), GameSystem.Instance.UserSettingManager.CurrentLocalResourceVersion);
        }
        before = _http.Requested.Count;
        using (Run("1.0.2.0"))
        {
            // The version matches the saved one, so only the server state is read.
            Assert.Equal(new[] { "/ServerState.json" }, RequestedSince(before));
        }
    }

    [Fact]
    public void DeferredMapBundlesAreKeptEncodedReadBackEqualAndNotDownloaded()
    {
        using (Run("1.0.1.0"))
        {
            byte[] raw = File.ReadAllBytes(Path.Combine(_data, "Setting/DelayDownloadResourceInfo.bin"));
            // The saved file does not start with '{', so it is not stored as plain JSON text.
            Assert.NotEqual((byte)'{', raw[0]);
            DelayDownloadResourceManager saved = GameSystem.Instance.ResourseManager.UpdateManager.DelayDownloadResourceManager;
            // A new UpdateManager reads the file back, and comparing both as JSON checks the round
            // trip.
            DelayDownloadResourceManager read = new UpdateManager().DelayDownloadResourceManager;
            Assert.Equal(SerializeUtil.JsonSerialize(saved), SerializeUtil.JsonSerialize(read));
            Assert.Equal("Maps/ScenesDuoqi/Map2.unity3d", read.DuoqiResourceItemList.Single().Path);
            // Map2 is listed but not downloaded, and no path containing Scenes was requested, Map5
            // included.
            Assert.False(read.IsDupqiResourceFully());
            Assert.DoesNotContain(_http.Requested, p => p.Contains("Scenes"));
        }
    }

    [Fact]
    public void BundleWithADependencyLoadsItFirstCallbacksKeepRequestOrderAndReloadAfterUnload()
    {
        using (GameHarness h = Run("1.0.1.0"))
        {
            var order = new List<string>();
            WWWResourceManager manager = GameSystem.Instance.ResourseManager.WWWResourceManager;
            manager.LoadResource("BloodMessageAdd", null, (ok, asset) => order.Add(asset.name));
            // Right after the call, the Font dependency is Loading while BloodMessageAdd itself
            // has not started.
            Assert.Equal(AssetLoadState.Loading, Local("Font").CurAssetLoadState);
            Assert.Equal(AssetLoadState.NotLoad, Local("BloodMessageAdd").CurAssetLoadState);
            manager.LoadResource("fuhuo", null, (ok, asset) => order.Add(asset.name));
            Assert.True(h.TickUntil(() => order.Count == 2));
            // fuhuo was requested second and has no dependency, yet its callback follows
            // BloodMessageAdd's, so callbacks keep request order.
            Assert.Equal(new[] { "BloodMessageAdd", "fuhuo" }, order);

            manager.UnloadResource("Effect/BloodMessageAdd.unity3d");
            // Unloading the bundle also drops its dependency's AssetBundle, so the reload below
            // must load both again.
            Assert.Null(Local("Font").AssetBundle);
            manager.LoadResource("BloodMessageAdd", null, (ok, asset) => order.Add(asset.name));
            Assert.True(h.TickUntil(() => order.Count == 3));
        }
    }

    [Fact]
    public void PooledObjectIsTakenAndGivenBack()
    {
        using (GameHarness h = Run("1.0.1.0"))
        {
            ObjectPoolManager pool = GameSystem.Instance.ObjectPoolManager;
            GameObject taken = null;
            pool.TakeObjByResName("AudioSoursePref2", go => taken = go);
            Assert.True(h.TickUntil(() => taken != null));
            // The first take builds a pool for the bundle's asset.
            Assert.True(Local("AudioSoursePref2").IsInObjectPool);
            taken.SetActive(true);
            taken.transform.parent = null;
            pool.GiveBackObj(taken);
            Assert.False(taken.activeSelf);
            // Giving the object back deactivates it and moves it under the pool's transform.
            Assert.Same(pool.transform, taken.transform.parent);
            GameObject again = null;
            pool.TakeObjByResName("AudioSoursePref2", go => again = go);
            // The next take returns that same instance rather than a new one.
            Assert.Same(taken, again);
        }
    }

    [Fact]
    public void ALobbyBundleMissingOnDiskFailsItsLoadAndTheStartStillSignsIn()
    {
        // The first run saves the bundles, and the second uses the same version, so the deleted
        // file is not fetched again.
        using (Run("1.0.1.0")) { }
        File.Delete(Path.Combine(_data, "ResourseManager/UI/UILobby.unity3d"));
        using (GameHarness h = Run("1.0.1.0", false))
        {
            Assert.NotNull(h.WaitRequest(100));
            var results = new List<bool>();
            // ok || asset != null is false only when both report failure; no ticks run before the
            // check, so the callback runs during the call.
            GameSystem.Instance.ResourseManager.WWWResourceManager.LoadResource("UILobby", null, (ok, asset) => results.Add(ok || asset != null));
            Assert.Equal(new[] { false }, results);
        }
    }

    [Fact]
    public void TwoPooledObjectsAskedAtOnceFromABundleMissingOnDiskThrowNothing()
    {
        using (GameHarness h = Run("1.0.1.0"))
        {
            File.Delete(Path.Combine(_data, "ResourseManager/Effect/BloodMessageAdd.unity3d"));
            var log = new List<string>();
            // The callback may run on other threads, so every read and write of log is locked.
            Application.RegisterLogCallbackThreaded((text, stack, type) => { lock (log) log.Add(text); });
            GameSystem.Instance.ObjectPoolManager.TakeObjByResName("BloodMessageAdd", go => { });
            GameSystem.Instance.ObjectPoolManager.TakeObjByResName("BloodMessageAdd", go => { });
            // Each of the two takes must fail on its own, logging InitPoolWithResourceID faild
            // once.
            Assert.True(h.TickUntil(() => { lock (log) return log.Count(p => p.StartsWith("InitPoolWithResourceID faild")) == 2; }));
            Assert.DoesNotContain(log, p => p.Contains("NullReferenceException"));
            // Unregistered so the callback does not outlive this test.
            Application.RegisterLogCallbackThreaded(null);
        }
    }

    [Fact]
    public void ADeferredMapModeDownloadsItsMapsFromItsRowThenTellsTheServer()
    {
        using (GameHarness h = Run("1.0.1.0"))
        {
            Assert.NotNull(h.WaitRequest(100));
            // The 101 reply and the 107 request bring the client to the point where the 108 player
            // info is pushed.
            h.Server.Send(101, 1, 7001L, true);
            Assert.NotNull(h.WaitRequest(107));
            // 玩家信息：10 级，5 胜，模式选择已开放
            h.Server.Send(108, "Tank", 10, 0, 0, 0L, 0, 0, 0, 0, 0, 1, 0, 0, 5, 5, 1, (ushort)40, (byte)0, 0L, (byte)0);
            Assert.True(h.TickUntil(() => GameSystem.Instance.UIController.LobbyController != null && GameSystem.Instance.PlayerInfo.PlayerBattleDataInfo.WinCount == 5));
            MainMenuController menu = GameSystem.Instance.UIController.LobbyController.MainMenuController;
            UIClick.Click(menu.StartMenuController.transform.Find("bottemRightBar/MatchMenu/BtnSelectMode").gameObject);
            // The third row in the lobby's mode order; its component must be the GetFlag mode.
            Transform getFlag = menu.SelectModeWindowController.transform.Find("ModeGrid").GetChild(2);
            Assert.IsType<UIPVPGetFlagMatchMode>(getFlag.GetComponent<MatchModeBase>());

            // A first click on a mode whose maps are not downloaded starts the download and shows
            // Downloading.
            UIClick.Click(getFlag.gameObject);
            Assert.True(getFlag.Find("Downloading").gameObject.activeSelf);
            // This second click comes while the download runs; the checks below show it starts
            // neither a second download nor a match.
            UIClick.Click(getFlag.gameObject);
            // Once Map2 is saved, the client sends 4001 with the mode and the play mode.
            FrameReader complete = h.WaitRequest(4001).BodyReader();
            Assert.Equal(new[] { (int)MatchMode.GetFlagMatch, (int)PlayModeType.PVPPlayMode }, new[] { complete.ReadInt(), complete.ReadInt() });
            Assert.True(File.Exists(Path.Combine(_data, "ResourseManager/Maps/ScenesDuoqi/Map2.unity3d")));
            Assert.True(GameSystem.Instance.ResourseManager.UpdateManager.DelayDownloadResourceManager.IsDupqiResourceFully());
            Assert.False(getFlag.Find("BtnDownload").gameObject.activeSelf || getFlag.Find("Downloading").gameObject.activeSelf);
            // The download did not begin a match, so no 601 has been sent yet.
            Assert.Null(h.Server.WaitForRequest(601, 0));
            // Map2 was downloaded only once, despite the two clicks.
            Assert.Single(_http.Requested, r => r.EndsWith("Map2.unity3d"));
            // With the maps present, the click now begins the match with -1 and the mode.
            UIClick.Click(getFlag.gameObject);
            FrameReader match = h.WaitRequest(601).BodyReader();
            Assert.Equal(new[] { -1, (int)MatchMode.GetFlagMatch }, new[] { match.ReadInt(), match.ReadInt() });
            Assert.Empty(EngineLoop.Errors);
        }
    }
}
