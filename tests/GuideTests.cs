using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using GameServer;
using Net.Model;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test gets its own temporary site and HTTP server, which Dispose stops and deletes.
/// </summary>
public class GuideTests : System.IDisposable
{
    static GameSystem G => GameSystem.Instance;
    static BattleController BC => G.CurGameLevelInfo.BattleController;
    static CurrentPlayerBattleController Me => BC.CurrentPlayerBattleController;
    static int MyHP => Me.FighterStatus.UserPropsInfo.CurrentHP;
    /// <summary>
    /// Player 6 is the robot in the guide match set up below.
    /// </summary>
    static RobotPlayerBattleController Robot => (RobotPlayerBattleController)BC.GetPlayer(6);
    static NewbieGuideBattleController Guide => G.NewbieGuideManager.NewbieGuideBattleController;
    static int Step => G.NewbieGuideManager.LogController.CurStep;
    static Transform Dialog => G.UIController.GlobalUIWindowController.WindowController.transform.Find("Dialog");
    static void Click(Component c) => UIClick.Click(c.gameObject);

    /// <summary>
    /// A GUID in the folder name keeps repeated runs from sharing files.
    /// </summary>
    readonly string _site = Path.Combine(Path.GetTempPath(), "guide-site-" + System.Guid.NewGuid().ToString("N"));
    readonly HttpFileServer _http = new HttpFileServer();

    public GuideTests()
    {
        Directory.CreateDirectory(_site);
        // Port 0 lets the system pick a free port, and BaseUrl then carries it.
        _http.Start(_site, 0);
    }

    public void Dispose()
    {
        _http.Stop();
        Directory.Delete(_site, true);
    }

    /// <summary>
    /// The game's start for player 5 with this guide status: the served server state names the server
    /// stand-in, whose script answers the sign-in (100) and the player info (107).
    /// </summary>
    GameHarness SignIn(int guideStatus)
    {
        var h = new GameHarness(false);
        string version = G.UserSettingManager.CurAppVersion.ToString();
        // The local version, the served resourceVersion and the app version are all the same
        // value.
        PlayerPrefs.SetString("CurrentLocalResourceVersion", version);
        var list = new ResourseListInfo();
        Directory.CreateDirectory(Path.Combine(h.DataPath, "ResourseManager/Config"));
        // Each bundle holds only its name as bytes and is listed so the loader can find it.
        foreach (string name in new[] { "UILobby", "GameBattleHub", "NewbieGuideBattle", "Tank_T34", "Tank_Tiger" })
        {
            File.WriteAllBytes(Path.Combine(h.DataPath, "ResourseManager", name + ".unity3d"), Encoding.UTF8.GetBytes(name));
            list.ResourceItemList.Add(new ResourceItem { ID = name, ResourceName = name, Path = name + ".unity3d" });
        }
        File.WriteAllText(Path.Combine(h.DataPath, "ResourseManager/Config/ResourseListInfo.json"), SerializeUtil.JsonSerialize(list));
        // gameAddress and gamePort point the game at the harness server.
        File.WriteAllText(Path.Combine(_site, "ServerState.json"), "{\"resourceVersion\":\"" + version + "\",\"resourceServerState\":1,\"gameServerState\":1,\"gameAddress\":\"127.0.0.1\",\"gamePort\":" + h.Server.Port + "}");
        G.UserSettingManager.ServerStateBaseUrl = _http.BaseUrl + "ServerState.json";
        h.Server.AddScriptLine("on 100 send 101 int:1 long:5 bool:true");
        // The guide status goes into the ushort field. 0 means a player who has not done the
        // guide.
        h.Server.AddScriptLine("on 107 send 108 string:P5 int:1 int:0 int:0 long:0 int:0 int:0 int:0 int:0 int:0 int:1 int:0 int:0 int:0 int:0 int:1 ushort:" + guideStatus + " byte:0 long:0 byte:0");
        h.Start();
        return h;
    }

    /// <summary>A new player (after a change of account if asked) is matched into the guide battle: player 5 at (48, -40), robot 6 at (48, -100).</summary>
    GameHarness EnterGuide(bool changeAccount = false)
    {
        var h = SignIn(0);
        if (changeAccount)
        {
            // After a change of account the first 601 is answered by nobody. The second 601 is the
            // one checked.
            Assert.NotNull(h.WaitRequest(601));
            StartTests.ClickChangeAccount();
        }
        FrameReader request = h.WaitRequest(601).BodyReader();
        Assert.Equal(new[] { -1, (int)MatchMode.VirtualNewMatch }, new[] { request.ReadInt(), request.ReadInt() });

        var match = new List<object> { 1, 70, (byte)MatchMode.VirtualNewMatch, 0, (byte)2 };
        var join = new List<object> { 1700000000000L, (byte)2 };
        foreach (long uid in new long[] { 5, 6 })
        {
            // Only player 6 gets true in the bool field, and player 6 is the robot.
            match.AddRange(new object[] { uid, (int)uid - 4, 1001, "P" + uid, 1, 0, "", (byte)0, uid == 6, (byte)(uid - 4), 40, (byte)0, "", (byte)1, 3001, (byte)3, (byte)0 });
            // The 600s are the HP that later checks count from: one robot hit leaves 599.
            join.AddRange(new object[] { uid, (byte)1, (int)uid - 4, 1001, 0f, 48f, uid == 5 ? -40f : -100f, 0f, 1f, 0f, 1f, 0f, 0f, 600, 600, 100 });
        }
        match.Add((byte)0);
        h.Server.Send(605, match.ToArray());
        // The game answers the match with 603 and must show the battle loading screen under the
        // harness root before 607.
        Assert.NotNull(h.WaitRequest(603));
        Transform loading = G.UIController.UILoadingController.UIBattleLoadingController.transform;
        Assert.True(loading.gameObject.activeInHierarchy && loading.root == h.Root.transform);
        h.Server.Send(607, join.ToArray());
        // Wait for both players and the first guide step before driving input.
        Assert.True(h.TickUntil(() => Me && BC.GetPlayer(6) && Guide && Guide.CurrentGuideStep != null));
        return h;
    }

    static GameObject Sight => G.CurGameLevelInfo.GameBattleHubController.TankAimController.gameObject;

    /// <summary>The first tip shows; the player drags the sight to turn the turret, then the stick to drive off.</summary>
    static void TurnAndWalk(GameHarness h)
    {
        Assert.True(h.TickUntil(() => Guide.ProgressBarDes.text == "Newbie_ProgressBar1".Translate()));
        Assert.True(h.Hold(Sight, new Vector2(45, 0), () => Step == 2));
        Assert.True(h.Hold(G.CurGameLevelInfo.GameBattleHubController.TankMoveController.gameObject, new Vector2(0, 40), () => Step == 3));
    }

    /// <summary>The player drags the sight (a degree a pixel) until the turret points at the point.</summary>
    static void AimAt(GameHarness h, Vector3 point)
    {
        Transform turret = Me.TankTurretContainer;
        Vector3 to = point - turret.position;
        // Height is dropped so only the turret's yaw is compared.
        to.y = 0;
        // Shifting by 540 and taking modulo 360 gives the shortest turn in [-180, 180). Target 10,
        // turret 350: (10-350+540)%360-180 = 20.
        float turn = (Quaternion.LookRotation(to).eulerAngles.y - turret.eulerAngles.y + 540f) % 360f - 180f;
        Assert.True(h.Hold(Sight, new Vector2(turn, 0), () => Vector3.Angle(turret.forward, to) < 1f));
    }

    [Fact]
    public void RobotDrivesItsPathStopsWithinReachAimsAndFiresAtThePlayer()
    {
        using (var h = EnterGuide())
        {
            // The robot stays hidden until the player has turned and driven.
            Assert.False(Robot.TransformTankMeshRender.gameObject.activeSelf);
            TurnAndWalk(h);
            Assert.True(Robot.TransformTankMeshRender.gameObject.activeSelf);
            Assert.True(h.TickUntil(() => Robot.RobotAIManager.RobotMoving is RobotMoveList));
            var path = (RobotMoveList)Robot.RobotAIManager.RobotMoving;
            Assert.True(h.TickUntil(() => Robot.PlayerContainer.position.z > -90));
            Assert.Equal(48f, Robot.PlayerContainer.position.x, 3);
            Assert.True(h.TickUntil(() => Step == 4));

            // 4 秒后停下（停在原地，路径走完），1 秒后炮塔转向玩家，2 秒后开火，再 1 秒玩家掉 1 点生命
            Assert.True(h.TickUntil(() => path.IsComplate && !Robot.IsDraging));
            Assert.True(h.TickUntil(() => Robot.RobotAIManager.RobotMoving is RobotFollowAimUser));
            Vector3 stop = Robot.PlayerContainer.position;
            // The robot stops 30 to 50 units from the player.
            Assert.InRange(Vector3.Distance(stop, Me.PlayerContainer.position), 30f, 50f);
            Assert.True(h.TickUntil(() => MyHP == 599));
            // It fires from where it stopped, without moving again.
            Assert.Equal(stop, Robot.PlayerContainer.position);
            Assert.True(Robot.GetTurretAimRemainAngle(Me.PlayerContainer.position) <= 1f);
            Assert.Single(G.CurGameLevelInfo.GameBattleHubController.transform.Find("WindowAttackEffect").Cast<Transform>(), t => t.gameObject.activeSelf);
            Assert.Empty(EngineLoop.Errors);
        }
    }

    [Fact]
    public void AfterAChangeOfAccountANewPlayersGuideShowsTheBattleLoadingScreen()
    {
        using (var h = EnterGuide(true))
        {
            Assert.Empty(EngineLoop.Errors);
        }
    }

    [Fact]
    public void ANewPlayerGoesThroughTheGuideStepsReportsThemDoneAndIsNotTakenThereAgain()
    {
        using (var h = EnterGuide())
        {
            TurnAndWalk(h);
            Assert.True(h.TickUntil(() => Step == 4, 30000));
            AimAt(h, Robot.PlayerContainer.position);
            Click(Guide.BtnAttack);
            FrameReader fire = h.WaitRequest(1000).BodyReader();
            float[] shot = Enumerable.Range(0, 6).Select(i => fire.ReadFloat()).ToArray();
            // Floats 3 to 5 of the fire request are the target point, which must be within 5 units
            // of the robot.
            Assert.True(Vector3.Distance(new Vector3(shot[3], shot[4], shot[5]), Robot.PlayerContainer.position) < 5f);
            Assert.True(h.TickUntil(() => Guide.TipsWindow.gameObject.activeSelf));
            Assert.Equal("Newbie_TipsWindow10".Translate(), Guide.TipWindowDes.text);
            Assert.InRange(MyHP, 99, 100);
            Click(Guide.TipsWindowNextStep);
            Click(Guide.DaoJvContainer.Find("DaojvItem"));
            Assert.True(h.TickUntil(() => MyHP >= 399));
            Assert.True(h.TickUntil(() => Step == 6));
            // Four skill clicks move the guide from step 6 to 7.
            for (int i = 0; i < 4; i++) Click(Guide.BtnSkillAttack);
            Assert.Equal(7, Step);
            Assert.True(h.TickUntil(() => MyHP == 600));

            Click(G.CurGameLevelInfo.GameBattleHubController.transform.Find("BtnControlMode"));
            foreach (string side in new[] { "ModeOperationLeft", "ModeOperationRight" })
            {
                Transform point = G.NewbieGuideManager.NewbieGuideBattleMapController.transform.Find(side);
                Assert.True(h.TickUntil(() => point.gameObject.activeSelf));
                AimAt(h, point.position);
            }
            Assert.True(h.TickUntil(() => Guide.BattleComplete.gameObject.activeSelf));
            Assert.Empty(Guide.NewbieGuideStepList);
            Click(Guide.transform.Find("BattleNewbie3"));
            Assert.Equal(GameState.Lobby, G.CurrentGameState);
            FrameReader done = h.WaitRequest(2009).BodyReader();
            Assert.Equal(4, h.Server.Requests.Count(r => r.Id == 1000));
            // The completion report is a byte state followed by a ushort status.
            Assert.Equal(new[] { (int)GuideState.Complate, (int)GuideStatus.BattleGuideComplated }, new int[] { done.ReadByte(), done.ReadUShort() });
            Assert.Empty(EngineLoop.Errors);
        }
        using (var h = SignIn((int)GuideStatus.BattleGuideComplated))
        {
            Assert.True(h.TickUntil(() => G.NewbieGuideManager.HasCompletedStatus == (int)GuideStatus.BattleGuideComplated));
            // A player whose guide is complete must not be matched again: no 601 within the wait.
            Assert.Null(h.Server.WaitForRequest(601, 500));
        }
    }

    [Fact]
    public void LadderAwardsQueueThePromotionThatRunsOnReturnToTheLobbyAndAsksForTheLadderInfo()
    {
        using (var h = BattleTests.EnterBattle(MatchMode.TianTiMatch))
        {
            h.Server.Send(1008, true, (byte)2,
                5L, (byte)1, "Ann", 9, "QQ", 900, 100, 3, 1,
                6L, (byte)2, "Bob", 8, "QQ", 400, 500, 1, 3);
            h.Server.Send(1010, true, true, (byte)0, (byte)TiantiPromotionState.CanPromotion, 0);
            Assert.True(h.TickUntil(() => G.CurGameLevelInfo.GameBattleHubController.RecordWindow.RecordState == OpenRecordState.Awards));
            // Extra ticks show the promotion dialog does not appear during battle.
            EngineLoop.Tick(10);
            Assert.False(Dialog.gameObject.activeSelf);

            G.CurGameLevelInfo.DestroyBattleAndGotoLobby();
            // The queued promotion dialog appears only once the game returns to the lobby.
            Assert.Equal("activateTips".Translate(), Dialog.Find("LabelContent").GetComponent<UILabel>().text);
            Click(Dialog.Find("BtnOK"));
            // Accepting asks 3303 for the player's own UID, 5.
            Assert.Equal(5L, h.WaitRequest(3303).BodyReader().ReadLong());
            GameObject overlay = G.UIController.GlobalUIWindowController.UIWaitLoadingController.gameObject;
            Assert.True(overlay.activeSelf);
            h.Server.Send(3304);
            // The wait overlay stays until the 3304 reply arrives.
            Assert.True(h.TickUntil(() => !overlay.activeSelf));
            Assert.Empty(EngineLoop.Errors);
        }
    }
}
