/*
 * Tests the team room and matching screens through helpers that build on each other. EnterLobby
 * logs in and builds the lobby, and JoinByInvite or CreateFromModeScreen puts the player in room
 * 9. Refresh fills the member list, and BeginMatch then MatchIntoBattle move from the room to
 * matching and into a loading battle. Each step waits for a request with WaitRequest before
 * answering, and for the screen change with TickUntil. BeginMatch expects the ZaoYu PVP room, so
 * in these tests it follows JoinByInvite.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The team room and matching screens, reached as a user does: a room created from the mode screen,
/// or a friend's invite (306) and Yes. The login reply makes this client's player UID 5.
/// </summary>
public class TeamTests
{
    static GameSystem G => GameSystem.Instance;
    static MainMenuController Menu => G.UIController.LobbyController.MainMenuController;
    static Transform Dialog => G.UIController.GlobalUIWindowController.WindowController.transform.Find("Dialog");
    static TeamBaseController Room => Menu.TeamBaseController;
    static Transform Members => Room.transform.Find("Members/Grid");
    /// <summary>
    /// RoomID and Me must match the ids put into server messages and read back from requests.
    /// </summary>
    const int RoomID = 9;
    const long Me = 5;
    static readonly int ZaoYu = (int)MatchMode.ZaoYuMatch;

    static void Click(Component root, string path) => UIClick.Click(root.transform.Find(path).gameObject);

    static string Text(Component root, string path) => root.transform.Find(path).GetComponent<UILabel>().text;

    static bool Shown(Component root, string path) => root.transform.Find(path).gameObject.activeSelf;

    /// <summary>
    /// Sends login reply 101 for Me and waits for request 107 before building the lobby.
    /// </summary>
    static GameHarness EnterLobby()
    {
        var h = new GameHarness();
        h.Connect();
        h.Server.Send(101, 1, Me, true);
        Assert.NotNull(h.WaitRequest(107));
        LobbyController.Create(Resources.Load("UI/UILobby"));
        return h;
    }

    /// <summary>Bob (6) invites this player to room 9; Yes sends 307 and the server lets the player in.</summary>
    internal static void JoinByInvite(GameHarness h)
    {
        // The invite carries room 9, Bob as uid 6, the ZaoYu mode and PVP.
        // ASecondInviteToTheSameRoomAfterTheBattleJoins calls this twice, so it must work again
        // after a battle.
        h.Server.Send(306, 1, RoomID, 6L, "Bob", ZaoYu, (int)PlayModeType.PVPPlayMode, 0, 1);
        Assert.True(h.TickUntil(() => Dialog.gameObject.activeSelf));
        Click(Dialog, "BtnYes");
        Assert.Equal(RoomID, h.WaitRequest(307).BodyReader().ReadInt());
        h.Server.Send(308, 1, RoomID, (byte)1);
        Assert.True(h.TickUntil(() => Room.gameObject.activeSelf));
    }

    /// <summary>The player (level 10) creates room 9 from the mode screen's Guard Glory row: 329, 330, 301, 302.</summary>
    static void CreateFromModeScreen(GameHarness h)
    {
        // Level 10 is set and awaited before the mode screen opens, and then the sixth mode row is
        // clicked.
        h.Server.Send(108, "Me", 10, 0, 0, 0L, 0, 0, 0, 0, 0, 1, 0, 0, 5, 10, 1, (ushort)40, (byte)0, 0L, (byte)0);
        Assert.True(h.TickUntil(() => G.PlayerInfo.PlayerBaseInfo.Level == 10));
        Click(Menu.StartMenuController, "bottemRightBar/MatchMenu/BtnSelectMode");
        UIClick.Click(Menu.SelectModeWindowController.transform.Find("ModeGrid").GetChild(5).gameObject);
        // 329 is answered with true before 301 is sent. Reply 302 then puts the player in room 9
        // with GuardGlory in PVE mode.
        Assert.NotNull(h.WaitRequest(329));
        h.Server.Send(330, true);
        Assert.NotNull(h.WaitRequest(301));
        h.Server.Send(302, 1, RoomID, (int)MatchMode.GuardGlory, (byte)PlayModeType.PVEPlayMode, (byte)0);
        Assert.True(h.TickUntil(() => Room.gameObject.activeSelf));
    }

    /// <summary>Members: UID, name, leader, ready; each with tank 1, level 9.</summary>
    static void Refresh(GameHarness h, params object[] rows)
    {
        // Rows come in fours, and each becomes one member of seven fields, with tank 1 and level 9
        // fixed and the row index last. For example, Refresh(h, 6L, "Bob", true, true, Me, "Me",
        // false, false) sends room 9 and count 2, then Bob as ready leader at index 0 and Me as
        // neither at index 1. A row count not divisible by four fails on the short row.
        var fields = new List<object> { RoomID, rows.Length / 4 };
        for (int i = 0; i < rows.Length; i += 4)
        {
            UserTeamState state = (bool)rows[i + 3] ? UserTeamState.GetReady : UserTeamState.NotReady;
            fields.AddRange(new object[] { rows[i], 1, (byte)((bool)rows[i + 2] ? 1 : 0), rows[i + 1], 9, (byte)state, i / 4 });
        }
        h.Server.Send(311, fields.ToArray());
        Assert.True(h.TickUntil(() => Members.childCount == rows.Length / 4));
    }

    static void BeginMatch(GameHarness h)
    {
        // Begin match sends 601 with the room, ZaoYu and PVP. Reply 602 repeats the mode and adds
        // 30, which the wait label later shows as its denominator, as in 2/30.
        Click(Room, "BtnBeginMatch");
        var begin = h.WaitRequest(601).BodyReader();
        Assert.Equal(new[] { RoomID, ZaoYu, (int)PlayModeType.PVPPlayMode }, new[] { begin.ReadInt(), begin.ReadInt(), begin.ReadInt() });
        h.Server.Send(602, true, ZaoYu, 30);
        Assert.True(h.TickUntil(() => Menu.TeamMatchingController.gameObject.activeSelf && !Room.gameObject.activeSelf));
    }

    /// <summary>The match puts this player against a robot and the battle starts loading (603).</summary>
    static void MatchIntoBattle(GameHarness h)
    {
        BeginMatch(h);
        // The 605 header is followed by one 16-field row per player, for Me and -6 named P5 and
        // P-6, with the negative uid's flag true. A trailing 0 byte ends the message.
        var fields = new List<object> { 5, 70, (byte)ZaoYu, 0, (byte)2 };
        foreach (long uid in new[] { Me, -6L })
        {
            fields.AddRange(new object[] { uid, 1, 21, "P" + uid, 9, 3, 0, "", (byte)0, uid < 0, (byte)1, 40, (byte)1, "QQ", (byte)0, (byte)0 });
        }
        fields.Add((byte)0);
        h.Server.Send(605, fields.ToArray());
        // On receiving it, the client sends 603 and hides the lobby.
        Assert.NotNull(h.WaitRequest(603));
        Assert.False(G.UIController.LobbyController.gameObject.activeSelf);
    }

    [Fact]
    public void RoomListsItsMembersAndTheInvitablePlayersEachWithAnInvite()
    {
        using (var h = EnterLobby())
        {
            JoinByInvite(h);
            // Bob is the ready leader and the player is neither, so Bob's row shows the player no
            // kick button.
            Refresh(h, 6L, "Bob", true, true, Me, "Me", false, false);
            Assert.Equal(new[] { "Bob", "Me" }, Members.Cast<Transform>().Select(r => Text(r, "LabelName")));
            Transform bob = Members.GetChild(0), me = Members.GetChild(1);
            Assert.True(Shown(bob, "SpriteLeader") && Shown(bob, "SpriteReady") && Text(bob, "LableLevel") == "9");
            Assert.False(Shown(me, "SpriteLeader") || Shown(me, "SpriteReady") || Shown(bob, "BtnKick"));

            // The invite window sends 303, and reply 304 lists one player, Cid with uid 8. Cid's
            // invite button sends 305 with room 9, 1 and uid 8.
            Click(Room, "BtnInvite");
            Assert.NotNull(h.WaitRequest(303));
            h.Server.Send(304, 1, (byte)0, 1, 8L, "Cid", 4, 2, "Iron", (byte)0);
            Transform invitable = Room.transform.Find("InviteWindow/Grid");
            Assert.True(h.TickUntil(() => invitable.childCount == 1));
            Assert.Equal("Cid", Text(invitable.GetChild(0), "LabelName"));
            Click(invitable.GetChild(0), "BtnInvite");
            var invite = h.WaitRequest(305).BodyReader();
            Assert.Equal(new[] { RoomID, 1 }, new[] { invite.ReadInt(), invite.ReadInt() });
            Assert.Equal(8L, invite.ReadLong());
        }
    }

    [Fact]
    public void LeadersButtonsSendTheirRequestsAndTheAnswersChangeTheRoom()
    {
        using (var h = EnterLobby())
        {
            // A player who created the room is its leader, so Bob's row at index 1 has a kick
            // button.
            CreateFromModeScreen(h);
            Refresh(h, Me, "Me", true, false, 6L, "Bob", false, false);
            Click(Members.GetChild(1), "BtnKick");
            var kick = h.WaitRequest(313).BodyReader();
            Assert.Equal(RoomID, kick.ReadInt());
            Assert.Equal(6L, kick.ReadLong());
            h.Server.Send(314, 1, 6L);
            Assert.True(h.TickUntil(() => Members.childCount == 1));

            // Ready sends 309 with room 9 and 1, and the 310 answer swaps the ready button for
            // cancel-ready.
            Click(Room, "BtnReady");
            var ready = h.WaitRequest(309).BodyReader();
            Assert.Equal(RoomID, ready.ReadInt());
            Assert.Equal(1, ready.ReadByte());
            h.Server.Send(310, 1, (byte)1);
            Assert.True(h.TickUntil(() => Shown(Room, "BtnCancelReady") && !Shown(Room, "BtnReady")));

            // Leave sends 317, but the room stays open until 318 arrives. The mode screen then
            // returns, and exactly one 317 must have been sent.
            Click(Room, "BtnLeave");
            Assert.Equal(RoomID, h.WaitRequest(317).BodyReader().ReadInt());
            Assert.True(Room.gameObject.activeSelf);
            h.Server.Send(318, 1);
            Assert.True(h.TickUntil(() => Menu.SelectModeWindowController.gameObject.activeSelf && !Room.gameObject.activeSelf));
            Assert.Single(h.Server.Requests, r => r.Id == 317);
        }
    }

    [Fact]
    public void MatchingCountsTheWaitShowsTheGroupsAndCancelReturnsToTheRoom()
    {
        using (var h = EnterLobby())
        {
            JoinByInvite(h);
            BeginMatch(h);
            TeamMatchingController matching = Menu.TeamMatchingController;
            Assert.True(h.TickUntil(() => Text(matching, "LabelWaitTime") == "2/30"));
            // 606 lists two groups, whose number labels read 3 and 1 in the order sent.
            h.Server.Send(606, 2, 1, 3, 2, 1);
            Transform groups = matching.transform.Find("Grid");
            Assert.True(h.TickUntil(() => groups.childCount == 2));
            Assert.Equal(new[] { "3", "1" }, groups.Cast<Transform>().Select(r => Text(r, "LabelNum")));

            // Cancel sends 613 with the room id, and after 614 the room shows again.
            // WaitForRequest with 0 checks that no leave request 317 was sent.
            Click(matching, "BtnCancel");
            Assert.Equal(RoomID, h.WaitRequest(613).BodyReader().ReadInt());
            h.Server.Send(614, true, RoomID);
            Assert.True(h.TickUntil(() => Room.gameObject.activeSelf && !matching.gameObject.activeSelf));
            Assert.Null(h.Server.WaitForRequest(317, 0));
        }
    }

    [Fact]
    public void LoadingTimeoutDestroysTheBattleAndShowsTheLobby()
    {
        using (var h = EnterLobby())
        {
            JoinByInvite(h);
            MatchIntoBattle(h);
            BattleController battle = G.CurGameLevelInfo.BattleController;
            // The implicit bool of a Unity object is true while it exists and false once it has
            // been destroyed.
            Assert.True(battle);
            // 621 carries the same 70 as the 605 header, and the client drops the loading battle
            // and returns to the lobby's start menu.
            h.Server.Send(621, 70);
            Assert.True(h.TickUntil(() => G.UIController.LobbyController.gameObject.activeSelf && !battle));
            Assert.True(G.CurrentGameState == GameState.Lobby && Menu.StartMenuController.gameObject.activeSelf);
        }
    }

    [Fact]
    public void ASecondInviteToTheSameRoomAfterTheBattleJoins()
    {
        using (var h = EnterLobby())
        {
            JoinByInvite(h);
            MatchIntoBattle(h);
            // 616 for Me with BattleFinishedQuit ends the battle. Once the lobby is back, the same
            // invite to room 9 must join again.
            h.Server.Send(616, Me, (byte)ScApplyExitGame.GameExitMode.BattleFinishedQuit);
            Assert.True(h.TickUntil(() => G.UIController.LobbyController.gameObject.activeSelf));
            JoinByInvite(h);
        }
    }
}
