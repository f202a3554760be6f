/*
 * Drives the game client from the served start data through the lobby into battles, then checks
 * what the client shows and sends. The constructor copies the repository's www folder into a
 * temporary folder and serves it over HTTP. StartToLobby rewrites the copied server state to point
 * at a fresh GameHarness and runs start.script until the lobby appears with tank 1 equipped.
 * EnterBattle then plays the match, loading and join frames. Each test then sends further server
 * frames or drives the UI, and ticks the harness until the expected label, sound or outgoing
 * request appears. Dispose stops the HTTP server before deleting the copy.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>
/// Battles entered from the README's start: the served folder stubs/GameServer/www (server state,
/// resource list, bundles) and start.script (sign-in, player info with tank 1), then a match.
/// </summary>
public class BattleEntryTests : IDisposable
{
    /// <summary>
    /// UID of the local player, matched by EnterBattle against Bob with UID 6.
    /// </summary>
    private const long Self = 10001;
    /// <summary>
    /// UID of the defense base fighter in the GuardGlory test; SetHp on this UID kills the base.
    /// </summary>
    private const long BaseUid = 900;
    /// <summary>
    /// Found once by walking up from the test binaries' folder.
    /// </summary>
    private static readonly string Repo = FindRepo(AppContext.BaseDirectory);
    /// <summary>
    /// Each test instance gets its own folder, so rewriting ServerState.json never touches the
    /// repository copy or another instance's copy.
    /// </summary>
    private readonly string _www = Path.Combine(Path.GetTempPath(), "www-" + Guid.NewGuid().ToString("N"));
    private readonly HttpFileServer _http = new HttpFileServer();

    private static GameSystem G => GameSystem.Instance;
    /// <summary>
    /// Level, Battle and Hub are read again on every use, so they always follow the level the
    /// client currently holds.
    /// </summary>
    private static GameLevelBaseInfo Level => G.CurGameLevelInfo;
    private static BattleController Battle => Level.BattleController;
    private static Transform Hub => Level.GameBattleHubController.transform;
    private static string Text(Transform t, string path) => t.Find(path).GetComponent<UILabel>().text;
    /// <summary>
    /// Milliseconds from 1970-01-01 08:00 to the server's time plus the given seconds; every
    /// timestamp in these tests uses this base. For example, with server time 1,000 s after that
    /// base, Ms(300) gives 1,300,000.
    /// </summary>
    private static long Ms(double seconds) => (long)(G.SyncTimeManager.ServerTimeNow.AddSeconds(seconds) - new DateTime(1970, 1, 1, 8, 0, 0)).TotalMilliseconds;
    /// <summary>
    /// Sends 1013 setting one fighter's HPCurrent to hp, with source as the other UID. The death
    /// test shows that source 6 with hp 0 puts the skull on Bob's bar.
    /// </summary>
    private static void SetHp(GameHarness h, long uid, int hp, long source) =>
        h.Server.Send(1013, (byte)1, uid, (byte)1, (byte)FighterPropsType.HPCurrent, hp, source);

    private static string FindRepo(string dir) => Directory.Exists(Path.Combine(dir, "stubs/GameServer/www")) ? dir : FindRepo(Path.GetDirectoryName(dir));

    public BattleEntryTests()
    {
        string from = Path.Combine(Repo, "stubs/GameServer/www");
        foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
        {
            // Keeps each file's path relative to www; CreateDirectory is needed per file because
            // File.Copy does not create missing folders.
            string to = Path.Combine(_www, Path.GetRelativePath(from, file));
            Directory.CreateDirectory(Path.GetDirectoryName(to));
            File.Copy(file, to);
        }
        // BaseUrl of this server is read later by StartToLobby to rewrite the state file.
        _http.Start(_www, 0);
    }

    public void Dispose()
    {
        // The server is stopped before the recursive delete, so no file is served from a folder
        // being removed.
        _http.Stop();
        Directory.Delete(_www, true);
    }

    /// <summary>The start against the served folder (its addresses moved to this test's ports) up to the lobby.</summary>
    private GameHarness StartToLobby()
    {
        var h = new GameHarness(false);
        string state = Path.Combine(_www, "ServerState.json");
        // The served state names port 9100 and the base URL on port 9101; both are replaced with
        // this harness's socket port and this test's HTTP server. This happens before h.Start, so
        // the client reads the rewritten file.
        File.WriteAllText(state, File.ReadAllText(state).Replace("9100", h.Server.Port.ToString()).Replace("http://127.0.0.1:9101/", _http.BaseUrl));
        G.UserSettingManager.ServerStateBaseUrl = _http.BaseUrl + "ServerState.json";
        h.Server.LoadScript(Path.Combine(Repo, "stubs/GameServer/start.script"));
        h.Start();
        // Reaching the lobby is not enough: start.script's player info must also have arrived and
        // equipped tank 1.
        Assert.True(h.TickUntil(() => G.UIController.LobbyController && G.PlayerInfo.CurrentEqquipmentTankId == 1));
        return h;
    }

    /// <summary>One fighter of the join (607): tank, position, HP.</summary>
    private static object[] Fighter(long uid, int tank, int res, float x, float z, int hp) =>
        new object[] { uid, (byte)1, tank, res, 0f, x, z, 0f, 1f, 0f, 1f, 0f, 0f, hp, hp, 100 };

    /// <summary>The own tank 1 (team 1) against Bob's tank 2 (team 2), each with his granted skills (count, then id and uses) or none: match (605), loading (603), join (607).</summary>
    private static void EnterBattle(GameHarness h, MatchMode mode, int mapID, object[][] skills = null, params object[][] others)
    {
        // Header of 605: map, 70, mode, 0, and the player count 2, which the two loop passes below
        // must match.
        var match = new List<object> { mapID, 70, (byte)mode, 0, (byte)2 };
        foreach (long uid in new[] { Self, 6L })
        {
            // i is 1 for Self and 2 for Bob. It fills two fields of the entry and picks the
            // resource 1000 + i, giving 1001 or 1002.
            int i = uid == Self ? 1 : 2;
            match.AddRange(new object[] { uid, i, 1000 + i, i == 1 ? "Tester" : "Bob", 9, 3, 0, "", (byte)0, false, (byte)i, 40, (byte)1, "QQ" });
            // A null skills array or slot gives the single byte 0, a skill count of zero.
            // Otherwise, for example, { (byte)1, 3002, (byte)2 } means one skill, 3002, with two
            // uses.
            match.AddRange(skills?[i - 1] ?? new object[] { (byte)0 });
            match.Add((byte)0);
        }
        match.Add((byte)0);
        h.Server.Send(605, match.ToArray());
        // The client must answer the match with 603 before the join is sent.
        Assert.NotNull(h.WaitRequest(603));

        // The own tank stands at the origin and Bob 60 units along z, both with 600 HP; any extra
        // fighters, such as the defense base, follow them.
        var fighters = new List<object[]> { Fighter(Self, 1, 1001, 0f, 0f, 600), Fighter(6, 2, 1002, 0f, 60f, 600) };
        fighters.AddRange(others);
        // 607 carries a timestamp 300 s ahead, the fighter count, then every fighter's fields
        // flattened in order.
        h.Server.Send(607, new object[] { Ms(300), (byte)fighters.Count }.Concat(fighters.SelectMany(f => f)).ToArray());
        // An extra fighter like the defense base is not added to OtherPlayerBattleControllerList;
        // the GuardGlory test reaches this count of 1 with the base joined.
        Assert.True(h.TickUntil(() => Battle.CurrentPlayerBattleController && Battle.OtherPlayerBattleControllerList.Count == 1));
    }

    [Fact]
    public void ServedDataReachesABattleWhoseMapLoadsBeforeTheLoadingIsReported()
    {
        using (var h = StartToLobby())
        {
            EnterBattle(h, MatchMode.ZaoYuMatch, 1);
            ReceivedFrame[] requests = h.Server.Requests.ToArray();
            // The 619 must exist (index 0 or more) and come no later than the 603. Its first byte
            // of 100 shows loading is reported complete only after the map bundle is fetched and
            // loaded.
            int progress = Array.FindIndex(requests, r => r.Id == 619);
            Assert.InRange(progress, 0, Array.FindIndex(requests, r => r.Id == 603));
            Assert.Equal(100, requests[progress].BodyReader().ReadByte());
            Assert.Contains("/Android/ResourseManager/Maps/Scenes/Map1.unity3d", _http.Requested);
            Assert.Equal(AssetLoadState.Loaded, G.ResourseManager.WWWResourceManager.GetResourseItemByName("Map1").CurAssetLoadState);
            Assert.Equal("Tank_Name_1001".Translate(), Text(Hub, "OwnBloodBar/LabelTankName"));
        }
    }

    [Fact]
    public void DeathPutsTheSkullOnTheKillerCountsDownTheReviveSecondsAndTheOwnReviveBringsTheControlsBack()
    {
        using (var h = StartToLobby())
        {
            EnterBattle(h, MatchMode.ZaoYuMatch, 1);
            // The skull sits on Bob's overhead bar and starts hidden.
            GameObject skull = Battle.OtherPlayerBattleControllerList[0].BloodState3D.transform.Find("BloodInfo/SpriteSkull").gameObject;
            Assert.False(skull.activeSelf);
            // Own HP 0 with source 6 makes Bob the killer.
            SetHp(h, Self, 0, 6);
            Assert.True(h.TickUntil(() => skull.activeSelf));
            // After this 1007 the revive countdown must show 10 and then tick to 9, while the
            // attack controls stay hidden.
            h.Server.Send(1007, true, (byte)1, Self, (byte)1, "Tester", 9, "QQ", 0, 600, 0, 1);
            Transform countdown = Hub.Find("BattleRankWindow/WindowShaLU/LabelCountDown");
            Assert.True(h.TickUntil(() => countdown.gameObject.activeSelf && countdown.GetComponent<UILabel>().text == "10"));
            Assert.True(h.TickUntil(() => countdown.GetComponent<UILabel>().text == "9"));
            Assert.False(Hub.Find("AttackControlsUI").gameObject.activeSelf);

            // 1006 carries the own fighter record in the join's layout and brings the tank back.
            h.Server.Send(1006, Fighter(Self, 1, 1001, 0f, 0f, 600));
            Assert.True(h.TickUntil(() => Hub.Find("AttackControlsUI").gameObject.activeSelf));
            // After the revive the battle is not marked over, and the record window is not left
            // open.
            Assert.Equal(BattleOverMode.None, Level.BattleOverMode);
            Assert.False(Level.GameBattleHubController.RecordWindow.IsShowRecordWindow);
        }
    }

    [Fact]
    public void FlagOccupationFillsTheOwnBarAndPlaysItsSound()
    {
        using (var h = StartToLobby())
        {
            EnterBattle(h, MatchMode.GetFlagMatch, 1);
            Transform stats = Hub.Find("BattleStatsUI/ZhanQi");
            Assert.Equal("夺旗战", Text(stats, "LblModelTitle"));
            // 1016 with BeginOccupy, an end time 100 s ahead and 4500 starts the occupation; both
            // the green bar and the centre label must reach 30%.
            h.Server.Send(1016, (byte)1, (byte)1, (byte)OccupyState.BeginOccupy, Ms(100), 4500);
            Assert.True(h.TickUntil(() => Text(stats, "Green/Progress/value") == "30%"));
            Assert.Equal("我方占领:30%", Text(stats, "GreenCenter/Progress/value"));
            Assert.True(h.TickUntil(() => G.SoundManager.GetComponentsInChildren<AudioSource>().Any(a => a.isPlaying && a.clip && a.clip.name == "OccupationFlag")));
            Assert.Empty(EngineLoop.Errors);
        }
    }

    [Fact]
    public void GuardGloryBaseStandsAtTheFlagCountsTheWavesTheAnnouncedMonstersJoinNamedAndTheBaseDiesAtZero()
    {
        using (var h = StartToLobby())
        {
            // The base joins as a third fighter with tank 0, resource 0 and 1000 HP at the origin.
            EnterBattle(h, MatchMode.GuardGlory, 5, null, Fighter(BaseUid, 0, 0, 0f, 0f, 1000));
            DefenseBaseBattleController defenseBase = null;
            Assert.True(h.TickUntil(() => (defenseBase = Battle.DefenseBaseBattleController) != null));
            // Its join record places it at (0, 0), yet it stands at (40, 0, 25.5), so its position
            // does not come from the join.
            Assert.Equal(new Vector3(40f, 0f, 25.5f), defenseBase.PlayerContainer.position);
            Assert.True(defenseBase.transform.Find("Effect_DefenseBase/EffectNormal").gameObject.activeSelf);
            Transform stats = Hub.Find("BattleStatsUI/DefendGlory");
            Assert.Equal("1000/1000", Text(stats, "Basement/Progress/value"));

            // 波次时间（第 2 波 90 秒、第 1 波 30 秒）和下一波的怪物（坦克 2 的 M，坦克 3 的首领 Boss），随后它们进入战场
            h.Server.Send(331, 2, 2, 90, 1, 30);
            // The label shows wave 1 with 30 s, although the 331 frame lists wave 2 first.
            Assert.True(h.TickUntil(() => Text(stats, "LblNextWave") == string.Format("DefenseNextWave".Translate(), 1, 30)));
            h.Server.Send(332, 2, 2, 1002, "M", 5, 0, (byte)2, (byte)PlayerType.Monster, 1, (byte)0, (byte)0,
                3, 1003, "Boss", 5, 0, (byte)2, (byte)PlayerType.MonsterBoss, 1, (byte)0, (byte)0);
            // The join for the monsters is sent only after this bundle has loaded.
            Assert.True(h.TickUntil(() => G.ResourseManager.WWWResourceManager.GetResourseItemByName("Tank_M1A2")?.CurAssetLoadState == AssetLoadState.Loaded));
            // 902 (Boss) precedes 901 (M) in the join; the check below sorts by UserID, so M comes
            // first.
            h.Server.Send(607, new object[] { Ms(300), (byte)2 }.Concat(Fighter(902, 3, 1003, 10f, 10f, 900)).Concat(Fighter(901, 2, 1002, 20f, 20f, 600)).ToArray());
            Assert.True(h.TickUntil(() => Battle.OtherPlayerBattleControllerList.Count == 3));
            // Skip(1) drops Bob, who joined first.
            var monsters = Battle.OtherPlayerBattleControllerList.Skip(1).OrderBy(p => p.UserID).Select(p => p.BloodState3D.transform.Find("BloodInfo"));
            Assert.Equal(new[] { "M", "Boss" }, monsters.Select(b => Text(b, "LabelPlayerName")));
            // Only the MonsterBoss entry shows the skull.
            Assert.Equal(new[] { false, true }, monsters.Select(b => b.Find("SpriteSkull").gameObject.activeSelf));

            SetHp(h, BaseUid, 0, 6);
            // The base's own HP reaching 0 switches its effect from normal to explosion and
            // empties the base bar.
            Assert.True(h.TickUntil(() => !defenseBase.FighterStatus.IsLive));
            Assert.True(defenseBase.transform.Find("Effect_DefenseBase/EffectExplosion").gameObject.activeSelf);
            Assert.Equal("0/1000", Text(stats, "Basement/Progress/value"));
            Assert.Empty(EngineLoop.Errors);
        }
    }

    [Fact]
    public void LowFrameRateInBattleAsksAndYesLowersTheQuality()
    {
        using (var h = StartToLobby())
        {
            // Frames of 0.1 s, ten frames a second, lead to the quality prompt.
            EngineLoop.FrameDelta = 0.1f;
            try
            {
                EnterBattle(h, MatchMode.ZaoYuMatch, 1);
                Transform dialog = G.UIController.GlobalUIWindowController.WindowController.transform.Find("Dialog");
                Assert.True(h.TickUntil(() => dialog.gameObject.activeSelf && Text(dialog, "LabelContent") == "ReduceGameQualityTips".Translate()));
                // Showing the prompt raises the stored tip count to 1.
                Assert.Equal(1, G.UserSettingManager.UserSettingInfo.TipsCountToReduceQuality);
                UIClick.Click(dialog.Find("BtnYes").gameObject);
                Assert.Equal((int)GameQualityLevel.Fast, QualitySettings.GetQualityLevel());
            }
            finally
            {
                // EngineLoop.FrameDelta and the quality level are static, so they are restored for
                // later tests even when an assert fails.
                EngineLoop.FrameDelta = 1f / 30f;
                QualitySettings.SetQualityLevel((int)GameQualityLevel.Good);
            }
        }
    }

    /// <summary>The next 609 on the wire has this action; its nine floats: speed, position x z, hull and turret forward x z, hull turn speed, turret angle.</summary>
    private static float[] NextSync(GameHarness h, TankActionMode mode)
    {
        // Takes the next 609 the client sent, checks its action byte, and returns its nine floats
        // in order.
        FrameReader sync = h.WaitRequest(609).BodyReader();
        Assert.Equal((byte)mode, sync.ReadByte());
        return Enumerable.Range(0, 9).Select(i => sync.ReadFloat()).ToArray();
    }

    [Fact]
    public void TheStickDrivesTheOwnTankInEitherModeAndTheSightTurnsItsTurretEachSyncedWith609()
    {
        using (var h = StartToLobby())
        {
            EnterBattle(h, MatchMode.HunZhanMatch, 1);
            Transform me = Battle.CurrentPlayerBattleController.PlayerContainer;
            GameObject stick = Hub.Find("TankMoveController/Container").gameObject;
            // In the default mode, holding the stick upward drives the tank along +z until z
            // reaches 5.
            Assert.True(h.Hold(stick, new Vector2(0, 40), () => me.position.z >= 5));
            // The first sync is Mode1_Forward with speed 1000. The next is the stop: speed 0, x 0
            // and the reached z.
            Assert.Equal(1000f, NextSync(h, TankActionMode.Mode1_Forward)[0]);
            Assert.Equal(new[] { 0f, 0f, me.position.z }, NextSync(h, TankActionMode.Mode1_Stop).Take(3));

            // 操控模式：坦克朝摇杆的方向走
            UIClick.Click(Hub.Find("BtnControlMode").gameObject);
            // After the mode button, a rightward hold turns and drives the hull toward +x.
            // Directions are sent scaled by 1000, so a hull facing +x reads about 1000 at index 3,
            // compared to one decimal.
            Assert.True(h.Hold(stick, new Vector2(40, 0), () => me.position.x >= 5));
            Assert.Equal(1000f, NextSync(h, TankActionMode.Mode2_Right)[3], 1);
            // The stop after the drive is read here so the turret syncs come next.
            NextSync(h, TankActionMode.Mode1_Stop);

            Transform turret = Battle.CurrentPlayerBattleController.TankTurretContainer;
            // Dragging the sight button 90 to the left turns the turret until it lies within 0.5°
            // of −x.
            Assert.True(h.Hold(Hub.Find("BtnSight").gameObject, new Vector2(-90, 0), () => Vector3.Angle(turret.forward, new Vector3(-1, 0, 0)) < 0.5f));
            // Two stop syncs follow: first the turret angle −90, then the turret's forward x of
            // −1000, compared to zero decimals.
            Assert.Equal(-90f, NextSync(h, TankActionMode.Mode1_Stop)[8]);
            Assert.Equal(-1000f, NextSync(h, TankActionMode.Mode1_Stop)[5], 0);
            Assert.Empty(EngineLoop.Errors);
        }
    }

    [Fact]
    public void TheAttackButtonFiresAtTheEnemyInRangeWhomTheEchoedShotHitsAndTheHitAnswerLowersHisHp()
    {
        using (var h = StartToLobby())
        {
            EnterBattle(h, MatchMode.HunZhanMatch, 1);
            UIClick.Click(Hub.Find("AttackControlsUI/Bg/SkillContainer/BtnCommonAttack").gameObject);
            ReceivedFrame fire = h.WaitRequest(1000);
            FrameReader shot = fire.BodyReader();
            // The shot's six floats are all zero except the last, 60, which is Bob's z.
            Assert.Equal(new[] { 0f, 0f, 0f, 0f, 0f, 60f }, Enumerable.Range(0, 6).Select(i => shot.ReadFloat()));
            // The client's own shot body, echoed back in 1001 from Self, leads the client to send
            // the hit as 1002.
            h.Server.Send(1001, Self, 0, 0, fire.Body);

            FrameReader hit = h.WaitRequest(1002).BodyReader();
            // A string and three floats are skipped; then come the int 1 and Bob's UID 6.
            hit.ReadString();
            Enumerable.Range(0, 3).Select(i => hit.ReadFloat()).ToArray();
            Assert.Equal(new[] { 1L, 6L }, new[] { hit.ReadInt(), hit.ReadLong() });
            // 1003 from Self to Bob with 150 damage; 600 − 150 gives 450/600 on his bar.
            h.Server.Send(1003, Self, (byte)1, 6L, 150, (byte)BloodMessageType.FrontAmor);
            Transform bar = Battle.OtherPlayerBattleControllerList[0].BloodState3D.transform;
            Assert.True(h.TickUntil(() => Text(bar, "BloodInfo/SpriteBlood/LabelBloodValue") == "450/600"));
            Assert.Empty(EngineLoop.Errors);
        }
    }

    [Fact]
    public void TheSkillButtonCountsAndFiresTheGrantedSkillAndAnotherPlayersSkillMissileFliesToThePlayer()
    {
        using (var h = StartToLobby())
        {
            // 胜场够了，从模式选择的混战行开始匹配（601）；605 给自己技能 3002 两次，给 Bob 技能 3003
            h.Server.Send(108, "Tester", 5, 0, 0, 0L, 0, 0, 1000, 50, 100, 1, 0, 0, 5, 10, 1, (ushort)40, (byte)1, (ushort)120, 0L, (byte)0);
            Assert.True(h.TickUntil(() => G.PlayerInfo.PlayerBattleDataInfo.WinCount == 5));
            UIClick.Click(G.UIController.LobbyController.MainMenuController.StartMenuController.transform.Find("bottemRightBar/MatchMenu/BtnSelectMode").gameObject);
            // The first ModeGrid row starts matching, and the client sends 601.
            UIClick.Click(G.UIController.LobbyController.MainMenuController.SelectModeWindowController.transform.Find("ModeGrid").GetChild(0).gameObject);
            Assert.NotNull(h.WaitRequest(601));
            // Self gets skill 3002 with two uses; Bob gets 3003 with one.
            EnterBattle(h, MatchMode.HunZhanMatch, 1, new[] { new object[] { (byte)1, 3002, (byte)2 }, new object[] { (byte)1, 3003, (byte)1 } });
            Transform skill = Hub.Find("AttackControlsUI/Bg/SkillContainer/BtnSkill");
            // The button's count starts at the two granted uses.
            Assert.Equal("2", Text(skill, "LableUpCount"));

            UIClick.Click(skill.gameObject);
            ReceivedFrame fire = h.WaitRequest(1000);
            FrameReader shot = fire.BodyReader();
            // Seven ints are skipped before the skill id, which must be 3002.
            Enumerable.Range(0, 7).Select(i => shot.ReadInt()).ToArray();
            Assert.Equal(3002, shot.ReadInt());
            // The echo with 1 in its second field spends one use, so the count drops from 2 to 1.
            h.Server.Send(1001, Self, 1, 0, fire.Body);
            Assert.True(h.TickUntil(() => Text(skill, "LableUpCount") == "1"));

            // Bob 的技能开火带一枚跟踪自己的导弹
            h.Server.Send(1001, 6L, 0, 0, 0f, 0f, 60f, 0f, 0f, 0f, 1, 3003, "bob", (byte)1, (byte)1, Self, 0, 0, 1);
            Transform missile = null;
            Assert.True(h.TickUntil(() => (missile = Battle.BulletContainer.Find("Missile_3003")) != null));
            Vector3 flown = missile.position;
            // Records the missile's last position while it exists; a destroyed Unity object tests
            // false, which ends the wait.
            Assert.True(h.TickUntil(() => { if (missile) flown = missile.position; return !missile; }));
            // The missile must vanish within 2 units of the own tank.
            Assert.True(Vector3.Distance(flown, Battle.CurrentPlayerBattleController.PlayerContainer.position) < 2f);
            Assert.Empty(EngineLoop.Errors);
        }
    }

    [Fact]
    public void LobbyPlaysItsMusicUntilTheBattlePlaysItsOwn()
    {
        using (var h = StartToLobby())
        {
            Func<Transform, string, bool> playing = (root, clip) => root.GetComponentsInChildren<AudioSource>().Any(a => a.isPlaying && a.clip && a.clip.name == clip);
            Assert.True(h.TickUntil(() => playing(G.SoundManager.transform, "LobbyBGM")));
            EnterBattle(h, MatchMode.ZaoYuMatch, 1);
            Assert.True(h.TickUntil(() => playing(Hub, "BattleBGM")));
            // The lobby track must have stopped once the battle track plays.
            Assert.False(playing(G.SoundManager.transform, "LobbyBGM"));
        }
    }
}
