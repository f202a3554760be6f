/*
 * Tests the lobby chat window opened from a friend's private chat entry, reusing LobbyTests for
 * entering the lobby, the friends list and clicks. Server 1703 frames become lines shown by the
 * selected channel tab, and each line's popup options and link button send requests carrying the
 * speaker's UID. The send button writes 1702 with the channel, an int, the text, the link type and
 * then the friend's UID or the team's room. Typing gm.showfps instead shows an FPS line and sends
 * no chat frame.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ChatTests
{
    static ChatWindow Chat => LobbyTests.Menu.ChatWindow;

    // 1703：频道；说话的人、私聊的对象（UID、名字、VIP、军团名）；链接类型；内容；房间号
    static object[] Message(ChatChannelType channel, long uid, string name, ChatHyperlinkType link, string content) =>
        new object[] { (byte)channel, uid, name, 0, "", 0L, "", 0, "", (byte)link, content, 0 };

    /// <summary>进大厅，从好友 Zed 那一行的“私聊”打开聊天界面</summary>
    static GameHarness OpenPrivateChat()
    {
        GameHarness h = LobbyTests.EnterLobby();
        // Zed, UID 12 and online, becomes the first friend row.
        FriendWindowController friends = LobbyTests.OpenFriends(h, 12L, "Zed", (int)OnlineState.OnLine);
        LobbyTests.Click(friends.transform.Find(LobbyTests.FriendGrid).GetChild(0), "Operation/Poplist");
        LobbyTests.Click(LobbyTests.Menu.PopupListMenuContoller, "Window/Grid/Label_Chat");
        Assert.True(Chat.gameObject.activeSelf);
        return h;
    }

    static void Type(string text)
    {
        // Setting the UIInput value and then clicking BtnSend stands in for typing; an empty value
        // goes through the same path.
        Chat.transform.Find("Input").GetComponent<UIInput>().value = text;
        LobbyTests.Click(Chat, "BtnSend");
    }

    [Fact]
    public void ServerMessagesShowAsLinesOfTheirChannelWhoseMenuAndTankLinkAskTheServer()
    {
        using (var h = OpenPrivateChat())
        {
            // 玩家信息：军团 77 的理事
            h.Server.Send(108, "Me", 10, 0, 0, 0L, 0, 0, 0, 0, 0, 1, 0, 0, 5, 10, 1, (ushort)40, (byte)0, 77L, (byte)LegionJobType.Director);
            Transform grid = Chat.transform.Find("ScrollView/Grid");
            h.Server.Send(1703, Message(ChatChannelType.World, 42L, "Amy", ChatHyperlinkType.None, "hi all"));
            h.Server.Send(1703, Message(ChatChannelType.World, 43L, "Bob", ChatHyperlinkType.TankShowInfo, "my tank"));
            h.Server.Send(1703, Message(ChatChannelType.Private, 12L, "Zed", ChatHyperlinkType.None, "psst"));
            // The friend entry selected the private tab, so only Zed's line shows.
            Assert.True(h.TickUntil(() => grid.childCount == 1));
            Assert.Contains("Label_SiLiao".Translate(), LobbyTests.Text(grid.GetChild(0), "Layout/InTable/SpriteType"));
            Assert.Equal("psst", LobbyTests.Text(grid.GetChild(0), "Layout/LableContent"));

            LobbyTests.Click(Chat, "ChannelTab/World");
            // The world tab lists Amy and Bob in arrival order, each name followed by a full-width
            // colon.
            Assert.Equal(new[] { "Amy：", "Bob：" }, grid.Cast<Transform>().Select(l => LobbyTests.Text(l, "Layout/InTable/LabelName")));
            Assert.Contains("Label_World".Translate(), LobbyTests.Text(grid.GetChild(0), "Layout/InTable/SpriteType"));
            Assert.Equal("hi all", LobbyTests.Text(grid.GetChild(0), "Layout/LableContent"));
            // Lets 100 ms of ticks pass before the popup clicks; the condition never holds.
            h.TickUntil(() => false, 100);

            LobbyTests.Click(grid.GetChild(0), "PopupOption");
            LobbyTests.Click(LobbyTests.Menu.PopupListMenuContoller, "Window/Grid/PersonalInfo");
            // PersonalInfo asks with Amy's UID 42, and so does the army group invite.
            Assert.Equal(42L, h.WaitRequest(2001).BodyReader().ReadLong());
            LobbyTests.Click(grid.GetChild(0), "PopupOption");
            LobbyTests.Click(LobbyTests.Menu.PopupListMenuContoller, "Window/Grid/" + "ArmyGroupInvite".Translate());
            Assert.Equal(42L, h.WaitRequest(1140).BodyReader().ReadLong());
            // Bob's tank link line has the join button, which asks with his UID 43.
            LobbyTests.Click(grid.GetChild(1), "Layout/BtnJoinTeam");
            Assert.Equal(43L, h.WaitRequest(3307).BodyReader().ReadLong());
            Assert.Empty(EngineLoop.Errors);
        }
    }

    [Fact]
    public void SendPutsTheTypedTextOnTheWireAnEmptyInputSendsNothingAndTheTeamChannelCarriesTheRoom()
    {
        using (var h = OpenPrivateChat())
        {
            // The empty input goes first; the Single assert shows that only "hello" produced a
            // 1702.
            Type("");
            Type("hello");
            var chat = h.WaitRequest(1702).BodyReader();
            Assert.Equal((byte)ChatChannelType.Private, chat.ReadByte());
            // The private frame carries int 1, the text, link None and Zed's UID 12.
            Assert.Equal(1, chat.ReadInt());
            Assert.Equal("hello", chat.ReadString());
            Assert.Equal((byte)ChatHyperlinkType.None, chat.ReadByte());
            Assert.Equal(12L, chat.ReadLong());
            Assert.Single(h.Server.Requests, r => r.Id == 1702);

            // 进了房间 9，返回聊天（退出队伍的应答还没到）在队伍频道发言
            TeamTests.JoinByInvite(h);
            // Going back reopens the chat while the player is still in room 9.
            LobbyTests.Click(LobbyTests.Menu, "BtnGoBack");
            Assert.True(Chat.gameObject.activeSelf && GameSystem.Instance.PlayerInfo.PlayerTeamBaseInfo.IsInTeam);
            LobbyTests.Click(Chat, "ChannelTab/Team");
            Type("team");
            chat = h.WaitRequest(1702).BodyReader();
            Assert.Equal((byte)ChatChannelType.Team, chat.ReadByte());
            // The team frame carries int 2 and room 9 where the private frame had the friend's
            // UID.
            Assert.Equal(new object[] { 2, "team", (byte)ChatHyperlinkType.None, 9L }, new object[] { chat.ReadInt(), chat.ReadString(), chat.ReadByte(), chat.ReadLong() });
            Assert.Empty(EngineLoop.Errors);
        }
    }

    [Fact]
    public void TypedGMCommandRunsAndIsNotSent()
    {
        using (var h = OpenPrivateChat())
        {
            Type("gm.showfps");
            Assert.True(h.TickUntil(() => GUI.LastFrame.Any(l => l.StartsWith("FPS:"))));
            h.TickUntil(() => false, 300);
            // Even after 300 ms of ticks, no 1702 has been sent.
            Assert.Null(h.Server.WaitForRequest(1702, 0));
        }
    }
}
