/*
 * Drives the lobby UI through clicks against a scripted game server, and checks both the screens
 * and the requests those clicks send. Each test builds a connected harness with EnterLobby, clicks
 * named child paths through Click and reads labels through Text. It then answers the client's
 * request ids with Server.Send, so the client's reply handlers fill the model and rebuild the
 * windows. The tests cover the friend list, search, the delete dialog, the mode list, the window
 * router and back navigation.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LobbyTests
{
    /// <summary>
    /// Each accessor is expression-bodied and re-reads GameSystem.Instance, so every test sees the
    /// singleton its own harness set up.
    /// </summary>
    static GameSystem G => GameSystem.Instance;
    internal static MainMenuController Menu => G.UIController.LobbyController.MainMenuController;
    /// <summary>
    /// The shared dialog is looked up by name under the global window on each read; Find returns
    /// null when no child is called Dialog.
    /// </summary>
    static Transform Dialog => G.UIController.GlobalUIWindowController.WindowController.transform.Find("Dialog");

    /// <summary>
    /// Path from the friend window to the row container; its childCount is taken as the number of
    /// friends shown.
    /// </summary>
    internal const string FriendGrid = "TabWindow/TabContent/FriendList/ScrollView/Grid";

    /// <summary>
    /// The harness connects before the lobby prefab loaded from Resources is created; callers
    /// dispose the harness through using.
    /// </summary>
    internal static GameHarness EnterLobby()
    {
        var h = new GameHarness();
        h.Connect();
        LobbyController.Create(Resources.Load("UI/UILobby"));
        return h;
    }

    /// <summary>
    /// Transform.Find returns null for an unknown path, so a mistyped path fails here with a
    /// NullReferenceException rather than a failed assertion.
    /// </summary>
    internal static void Click(Component root, string path) => UIClick.Click(root.transform.Find(path).gameObject);

    /// <summary>
    /// The child at path must carry a UILabel, or GetComponent returns null and reading text
    /// throws.
    /// </summary>
    internal static string Text(Component root, string path) => root.transform.Find(path).GetComponent<UILabel>().text;

    // 人数；每人 UID、名字、等级、状态、军团、坦克
    static object[] Players(params object[] rows) => new object[] { rows.Length / 3 }
        .Concat(Enumerable.Range(0, rows.Length / 3).SelectMany(i => new[] { rows[i * 3], rows[i * 3 + 1], 5, rows[i * 3 + 2], "", 1 })).ToArray();

    /// <summary>
    /// friends is a flat list of triples (uid, name, state) that Players turns into the reply body;
    /// for example (11L, "Amy", 2) becomes {1, 11L, "Amy", 5, 2, "", 1}, and a trailing partial
    /// triple is dropped by the integer division.
    /// </summary>
    internal static FriendWindowController OpenFriends(GameHarness h, params object[] friends)
    {
        Click(Menu.StartMenuController, "LeftMenu/Grid/BtnFriend");
        // The open button must send request 208 before the reply is pushed, so the test blocks
        // until it is seen.
        Assert.NotNull(h.WaitRequest(208));
        h.Server.Send(209, Players(friends));
        Transform grid = Menu.FriendWindowController.transform.Find(FriendGrid);
        // Rows are built on later ticks, so this waits until there is one row per triple.
        Assert.True(h.TickUntil(() => grid.childCount == friends.Length / 3));
        return Menu.FriendWindowController;
    }

    [Fact]
    public void FriendsScreenListsOnlineFriendsFirst()
    {
        using (var h = EnterLobby())
        {
            // Friends arrive as offline, online, battle; the expected order below puts battle
            // before online before offline, so the list is sorted by state rather than by arrival.
            FriendWindowController window = OpenFriends(h, 11L, "Amy", (int)OnlineState.Offline, 12L, "Zed", (int)OnlineState.OnLine, 13L, "Bob", (int)OnlineState.Battle);
            Assert.True(window.gameObject.activeSelf && !Menu.StartMenuController.gameObject.activeSelf);
            Transform grid = window.transform.Find(FriendGrid);
            Assert.Equal(new[] { "Bob", "Zed", "Amy" }, grid.Cast<Transform>().Select(r => Text(r.GetComponent<FriendListItem>(), "LabelName")));
            // Amy sorts last, so child 2 carries the translated offline label.
            Assert.Equal("State_Offline".Translate(), Text(grid.GetChild(2), "LableStats"));
        }
    }

    [Fact]
    public void ReopeningAfterTheRequestsTabShowsTheFriendsThatArrivedWhileClosed()
    {
        using (var h = EnterLobby())
        {
            Click(Menu.StartMenuController, "LeftMenu/Grid/BtnFriend");
            Assert.NotNull(h.WaitRequest(208));
            FriendWindowController window = Menu.FriendWindowController;
            // Switching to the requests tab and then closing means the 209 reply lands while no
            // friend tab is shown.
            Click(window, "TabWindow/Tab/FriendRequest");
            Click(window, "Close");
            // 好友列表在关闭之后才到
            h.Server.Send(209, Players(11L, "Amy", 2));
            // The wait is on the model, not the grid, because the window is closed.
            Assert.True(h.TickUntil(() => G.PlayerInfo.PlayerFriendInfo.FriendsList.Count == 1));

            Click(Menu.StartMenuController, "LeftMenu/Grid/BtnFriend");
            // No ticks run between the click and this check, so reopening must rebuild the grid
            // from FriendsList during the click itself.
            Assert.Equal(1, window.transform.Find(FriendGrid).childCount);
        }
    }

    [Fact]
    public void SearchShowsTheFoundPlayerOrTheNotFoundRow()
    {
        using (var h = EnterLobby())
        {
            FriendWindowController window = OpenFriends(h);
            Click(window, "AddFriendBTN");
            // The query is written straight into the UIInput value; SearchBTN then sends it as the
            // string body of request 200.
            window.transform.Find("AddFriend/background/Search").GetComponent<UIInput>().value = "Zed";
            Click(window, "AddFriend/background/SearchBTN");
            Assert.Equal("Zed", h.WaitRequest(200).BodyReader().ReadString());
            // A one-player reply shows the found row with its name; the later empty reply sends
            // only the count 0.
            h.Server.Send(201, Players(12L, "Zed", 2));
            Transform found = window.transform.Find("AddFriend/background/TipsTure");
            Assert.True(h.TickUntil(() => found.gameObject.activeSelf));
            Assert.Equal("Zed", Text(found, "LabelName"));

            // The input still holds "Zed", so this repeats the query; its empty result must show
            // TipsFalse and hide the found row from the first search.
            Click(window, "AddFriend/background/SearchBTN");
            h.Server.Send(201, 0);
            Assert.True(h.TickUntil(() => window.transform.Find("AddFriend/background/TipsFalse").gameObject.activeSelf));
            Assert.False(found.gameObject.activeSelf);
        }
    }

    [Fact]
    public void DeletingAFriendAsksAndSendsOnlyOnOK()
    {
        using (var h = EnterLobby())
        {
            FriendWindowController window = OpenFriends(h, 11L, "Amy", 2);
            Transform grid = window.transform.Find(FriendGrid);
            Transform popup = Menu.PopupListMenuContoller.transform.Find("Window/Grid");
            // Every delete goes through the row's Poplist button and then the shared popup's
            // DeleteFriend entry, which opens the confirm dialog.
            Click(grid.GetChild(0), "Operation/Poplist");
            Click(popup, "DeleteFriend");
            Assert.True(Dialog.gameObject.activeSelf && Dialog.Find("BtnCancel").gameObject.activeSelf);
            Assert.Equal("Message8".Translate(), Text(Dialog, "LabelContent"));
            Click(Dialog, "BtnCancel");
            // The condition never holds, so this only runs ticks up to the 300 limit, giving a
            // cancelled delete time to send anything.
            h.TickUntil(() => false, 300);
            // A zero wait confirms that request 210 was never sent after Cancel.
            Assert.Null(h.Server.WaitForRequest(210, 0));

            Click(grid.GetChild(0), "Operation/Poplist");
            Click(popup, "DeleteFriend");
            Click(Dialog, "BtnOK");
            // OK sends the friend's uid as a long; the 211 reply carrying 1 and that uid removes
            // the row.
            Assert.Equal(11L, h.WaitRequest(210).BodyReader().ReadLong());
            h.Server.Send(211, 1, 11L);
            Assert.True(h.TickUntil(() => grid.childCount == 0));
        }
    }

    [Fact]
    public void ModeScreenListsTheShownModesInOrder()
    {
        using (var h = EnterLobby())
        {
            // 5 胜：模式选择已开放
            h.Server.Send(108, "Tank", 10, 0, 0, 0L, 0, 0, 0, 0, 0, 1, 0, 0, 5, 5, 1, (ushort)40, (byte)0, 0L, (byte)0);
            // The mode button is clicked only after the win count from reply 108 has reached the
            // player info.
            h.TickUntil(() => G.PlayerInfo.PlayerBattleDataInfo.WinCount == 5);
            Click(Menu.StartMenuController, "bottemRightBar/MatchMenu/BtnSelectMode");
            Transform grid = Menu.SelectModeWindowController.transform.Find("ModeGrid");
            MatchModeBase[] modes = grid.Cast<Transform>().Select(t => t.GetComponent<MatchModeBase>()).ToArray();
            // Rows follow this display order, not id order; the second row has id 3, so its title
            // uses MatchModelTitle3.
            Assert.Equal(new[] { 1, 3, 2, 4, 6, 5 }, modes.Select(m => m.MatchModeTemplete.id));
            Assert.IsType<UIGuardGloryMatchMode>(modes[5]);
            Assert.Equal("MatchModelTitle3".Translate(), Text(modes[1], "LabelTitle"));
        }
    }

    [Fact]
    public void RouterBeginsAMatchOnceTheModeIsOpenToThePlayerOrCreatesARoom()
    {
        using (var h = EnterLobby())
        {
            WindowRelationShipController router = Menu.WindowRelationShipController;
            // This first call runs with the default level and no activity entry; the only check on
            // it is the single 601 asserted below.
            router.RelateWindow(3);
            G.PlayerInfo.PlayerBaseInfo.Level = 20;
            // With this GetFlagMatch activity in state TiaoJianNoReach, window 3 shows the time
            // dialog instead of matching.
            var opening = new ActivityStateInfo { ActivityTempleteID = 7001, ActivityMathchMode = MatchMode.GetFlagMatch, State = ActivityState.TiaoJianNoReach };
            G.PlayerInfo.PlayerActivityInfo.ActivityStateInfoList.Add(opening);
            router.RelateWindow(3);
            Assert.Equal("每天12:00-14:00，18:00-20:30", Text(Dialog, "LabelContent"));
            Click(Dialog, "BtnYes");

            opening.State = ActivityState.TiaoJianReach;
            // Once the state is TiaoJianReach, the same call sends 601 with -1, the mode and PVP.
            router.RelateWindow(3);
            var match = h.WaitRequest(601).BodyReader();
            Assert.Equal(new[] { -1, (int)MatchMode.GetFlagMatch, (int)PlayModeType.PVPPlayMode }, new[] { match.ReadInt(), match.ReadInt(), match.ReadInt() });
            // Single over all requests proves the two earlier calls for window 3 sent no match
            // request.
            Assert.Single(h.Server.Requests, r => r.Id == 601);

            router.RelateWindow(5);
            var room = h.WaitRequest(301).BodyReader();
            // Window 5 creates a room; the body holds the mode as an int, then the play mode and
            // the difficulty as bytes.
            Assert.Equal(new[] { (int)MatchMode.ZaoYuMatch, (int)PlayModeType.PVEPlayMode, (int)PVEDifficultyLevel.Simple }, new[] { room.ReadInt(), room.ReadByte(), room.ReadByte() });

            router.RelateWindow(13);
            Assert.NotNull(h.WaitRequest(329));
            // Window 13 asks with 329, and a false reply opens the reset window.
            h.Server.Send(330, false);
            Assert.True(h.TickUntil(() => Menu.GuardGloryResetController.gameObject.activeSelf));
        }
    }

    [Fact]
    public void GoBackReturnsThroughTheScreensVisited()
    {
        using (var h = EnterLobby())
        {
            FriendWindowController friends = OpenFriends(h);
            // NavigateTo swaps the friend window for the mode window; the back button below must
            // then return to friends.
            Menu.SelectModeWindowController.NavigateTo();
            Assert.True(Menu.SelectModeWindowController.gameObject.activeSelf && !friends.gameObject.activeSelf);

            Click(Menu, "BtnGoBack");
            Assert.True(friends.gameObject.activeSelf && !Menu.SelectModeWindowController.gameObject.activeSelf);
            Click(friends, "Close");
            // Closing the friend window returns to the start menu, where the back button is
            // hidden.
            Assert.True(Menu.StartMenuController.gameObject.activeSelf && !Menu.transform.Find("BtnGoBack").gameObject.activeSelf);
        }
    }
}
