/*
 * Checks how the client's network replies land in the data model: rooms, joining, matching,
 * loading states, garage and tech data, and raw TCP framing. Most tests register scripted replies
 * with AddScriptLine, so the server answers a request id with a fixed body as soon as the client
 * sends it. They then call NetworkProxy or model methods directly and tick until PlayerInfo
 * reflects the reply. The last test bypasses the harness server and feeds bytes over a real
 * loopback socket.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using GameServer;
using UnityEngine;
using Xunit;

public class NetTests
{
    static GameSystem G => GameSystem.Instance;
    static PlayerTeamBaseInfo Team => G.PlayerInfo.PlayerTeamBaseInfo;
    static MainMenuController Menu => G.UIController.LobbyController.MainMenuController;
    /// <summary>
    /// The mode id, written as an int in script lines and as a byte in SendMatchComplete.
    /// </summary>
    static readonly int ZaoYu = (int)MatchMode.ZaoYuMatch;

    static GameHarness EnterLobby()
    {
        var h = new GameHarness();
        h.Connect();
        // The lobby is built from an empty GameObject flagged isPrefabNode rather than the
        // UI/UILobby resource, so these tests check state, not screens.
        LobbyController.Create(new GameObject("UILobby") { isPrefabNode = true });
        return h;
    }

    // ZaoYu mode: one title int per player; negative uids are robots
    static void SendMatchComplete(GameHarness h, params long[] uids)
    {
        // The body is a header ending in the player count as a byte, then one 19-field record per
        // uid, then a closing byte 0; for (5, -6) the count is 2 and the second record carries uid
        // -6, name "P-6" and true for uid < 0.
        var fields = new List<object> { 5, 70, (byte)ZaoYu, 0, (byte)uids.Length };
        foreach (long uid in uids)
        {
            fields.AddRange(new object[] { uid, 11, 21, "P" + uid, 9, 3, 0, "", (byte)0, uid < 0, (byte)1, 40, (byte)1, "QQ", (byte)1, 101, (byte)2, (byte)1, 301 });
        }
        fields.Add((byte)0);
        h.Server.Send(605, fields.ToArray());
    }

    [Fact]
    public void CreateRoomHoldsTheRoomAndTheRefreshListsTheMembers()
    {
        using (var h = EnterLobby())
        {
            // Two scripted replies to 301: 302 holds room 7 with the mode, and 311 lists two
            // members, Ann with uid 5 and Bob with uid 6.
            h.Server.AddScriptLine("on 301 send " + 302 + " int:1 int:7 int:" + ZaoYu + " byte:2 byte:1");
            h.Server.AddScriptLine("on 301 send " + 311 + " int:7 int:2 long:5 int:11 byte:1 string:Ann int:9 byte:1 int:0 long:6 int:12 byte:0 string:Bob int:8 byte:2 int:1");
            G.NetworkProxy.CreateRoom(MatchMode.ZaoYuMatch, PlayModeType.PVEPlayMode, PVEDifficultyLevel.Simple);

            Assert.Equal(ZaoYu, h.WaitRequest(301).BodyReader().ReadInt());
            // The member list is filled by 311, so waiting on its count covers both replies.
            Assert.True(h.TickUntil(() => Team.TeamUserList.Count == 2));
            Assert.True(Team.CurRoomID == 7 && Team.CurDifficultyLevel == PVEDifficultyLevel.Simple);
            TeamUserItem ann = Team.TeamUserList[0], bob = Team.TeamUserList[1];
            Assert.True(ann.IsTeamLeader && ann.UserNickName == "Ann" && ann.State == UserTeamState.GetReady);
            Assert.True(!bob.IsTeamLeader && bob.TeamIndex == 1 && bob.State == UserTeamState.NotReady);
        }
    }

    [Fact]
    public void FailedJoinEndsTheWaitingAndReportsIt()
    {
        using (var h = EnterLobby())
        {
            h.Server.AddScriptLine("on 307 send " + 308 + " int:0");
            GameObject waiting = G.UIController.GlobalUIWindowController.UIWaitLoadingController.gameObject;
            // CheckJoinTeam shows the waiting overlay before any reply arrives, so it is visible
            // without a tick.
            Team.CheckJoinTeam(9);
            Assert.True(waiting.activeSelf);

            Assert.Equal(9, h.WaitRequest(307).BodyReader().ReadInt());
            // The 308 reply with 0 is a failure: it hides the overlay, shows the JoinTeamFailed
            // dialog and leaves IsInTeam false.
            Assert.True(h.TickUntil(() => !waiting.activeSelf));
            Transform dialog = G.UIController.GlobalUIWindowController.WindowController.transform.Find("Dialog");
            Assert.Equal("JoinTeamFailed".Translate(), dialog.Find("LabelContent").GetComponent<UILabel>().text);
            Assert.False(Team.IsInTeam);
        }
    }

    [Fact]
    public void MatchBeginsAndItsCompletionHandsTheRosterToTheBattle()
    {
        using (var h = EnterLobby())
        {
            h.Server.AddScriptLine("on 601 send " + 602 + " bool:true int:" + ZaoYu + " int:30");
            // The 602 reply (true, mode, 30) starts the matching controller with a wait time of
            // 30.
            G.NetworkProxy.BeginTeamMatch(-1, MatchMode.ZaoYuMatch, PlayModeType.PVPPlayMode, PVEDifficultyLevel.None);
            Assert.True(h.TickUntil(() => Menu.TeamMatchingController.IsMatching));
            Assert.Equal(30, Menu.TeamMatchingController.MatchWaitTime);

            // One player and one robot; the robot is the record with the negative uid.
            SendMatchComplete(h, 5, -6);
            Assert.True(h.TickUntil(() => Team.TeamMatchedUserItemList.Count == 2));
            var robot = Team.TeamMatchedUserItemList[1];
            Assert.True(robot.PlayerType == PlayerType.Monster && robot.UserNickName == "P-6" && robot.MilitrayTemplateID == 3);
            Assert.True(robot.StrPlatformName == "QQ" && robot.MatchedUserSkillInfoList.Single().CanUsedCount == 2 && robot.TechIDList.Single() == 301);
            Assert.False(Menu.TeamMatchingController.IsMatching);
            // Same, not Equal: the battle level info holds the very list the team info filled.
            Assert.Same(Team.TeamMatchedUserItemList, G.CurGameLevelInfo.TeamMatchedUserItemList);
            // Once the roster is stored, the client answers with 603, whose first int is 5.
            Assert.Equal(5, h.WaitRequest(603).BodyReader().ReadInt());
        }
    }

    [Fact]
    public void BattleEntryUpdatesTheLoadingStates()
    {
        using (var h = EnterLobby())
        {
            // Both uids are positive, so both entries are players.
            SendMatchComplete(h, 5, 6);
            Assert.True(h.TickUntil(() => Team.TeamMatchedUserItemList.Count == 2));
            // 620 names uid 6 with 100, which marks only that entry Complate; the first entry
            // stays Loading.
            h.Server.Send(620, 6L, (byte)100);
            Assert.True(h.TickUntil(() => Team.TeamMatchedUserItemList[1].LoadingState == PlayerLoadingState.Complate));
            Assert.Equal(new[] { PlayerLoadingState.Loading, PlayerLoadingState.Complate }, Team.TeamMatchedUserItemList.Select(u => u.LoadingState));
        }
    }

    [Fact]
    public void GarageAndTechRepliesKeepThePlayersData()
    {
        using (var h = EnterLobby())
        {
            TechDataInfo tech = G.PlayerInfo.TechDataInfo;
            // Unscripted pushes: garage data with one part of id 31 under key 1001, then tech data
            // with one shield item, 501, equipped.
            h.Server.Send(401, 1, 1001, 1, 31, (byte)TankPartStateType.EnableUpdate, 0L);
            h.Server.Send(807, 1, 1, (int)TechItemType.Shield, 1, 501, (byte)TechEquipState.Equiped);
            h.Server.AddScriptLine("on 801 send " + 802 + " int:1 int:1 int:" + (int)TechItemType.Accelerate + " int:601 byte:1");
            h.Server.AddScriptLine("on 805 send " + 806 + " int:1 int:501 int:502 bool:true int:503");
            // isUnlockTech becomes true only after 807 has been handled, so the two requests below
            // start from that state.
            Assert.True(h.TickUntil(() => tech.isUnlockTech()));
            Assert.Equal(31, G.PlayerInfo.TankPartList[1001].Single().ID);
            G.NetworkProxy.UnlockTechCell(new List<TechItemType> { TechItemType.Accelerate });
            // Through 806, item 501 is replaced by 502 and 503; the result shows 502 keeps Equiped
            // and 503 is added as NotEquiped, while 802 adds a second item holding tech 601.
            G.NetworkProxy.UpgradeTechItem(501);

            Assert.True(h.TickUntil(() => tech.TechDataItemList.Count == 2 && tech.TechDataItemList[0].TechItemEquipInfoList.Count == 2));
            var shield = tech.TechDataItemList[0].TechItemEquipInfoList;
            Assert.Equal(new[] { 502, 503 }, shield.Select(t => t.TechID));
            Assert.Equal(new[] { TechEquipState.Equiped, TechEquipState.NotEquiped }, shield.Select(t => t.TechEquipState));
            Assert.Equal(601, tech.TechDataItemList[1].TechItemEquipInfoList.Single().TechID);
        }
    }

    [Fact]
    public void ClientSplitsFramesAcrossReadsAndDropsUnknownIds()
    {
        using (var h = new GameHarness())
        {
            // Port 0 lets the system pick a free port, which is read back from LocalEndpoint.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            bool connected = false;
            G.NetworkProxy.ConnectServer("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port, () => connected = true);
            using (TcpClient server = listener.AcceptTcpClient())
            {
                Assert.True(h.TickUntil(() => connected) && G.NetworkProxy.IsConnected);
                // A frame with the unknown id 9999, followed by a 101 frame whose body sets the
                // uid to 5.
                byte[] frames = TcpGameServer.BuildFrame(1, 9999, 0, 1)
                    .Concat(TcpGameServer.BuildFrame(1, 101, 0, 1, 5L, true)).ToArray();
                // Everything except the last 5 bytes is written, so the second frame is cut off
                // inside its body.
                server.GetStream().Write(frames, 0, frames.Length - 5);
                // The sleep lets the bytes arrive before a single tick; the incomplete frame must
                // not be handled yet, and the unknown frame must not stop the parser.
                System.Threading.Thread.Sleep(100);
                EngineLoop.Tick();
                Assert.NotEqual(5L, G.PlayerInfo.PlayerBaseInfo.UID);

                // The remaining bytes complete the frame, which is then handled and sets UID.
                server.GetStream().Write(frames, frames.Length - 5, 5);
                Assert.True(h.TickUntil(() => G.PlayerInfo.PlayerBaseInfo.UID == 5L));
            }
            listener.Stop();
        }
    }
}
