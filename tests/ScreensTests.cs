/*
 * Drives lobby screens end to end. Each test connects a GameHarness, builds the lobby and feeds
 * server messages through Send. It then clicks or drags through UIClick and UIDrag and checks
 * labels, active objects and the requests the harness captured. After each push, TickUntil waits
 * for the player data it fills, so a screen opens only after the data it renders has arrived. A
 * reply is sent only after WaitRequest has seen the matching request, which keeps each request and
 * answer in order.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ScreensTests
{
    private static GameSystem G => GameSystem.Instance;

    private static PlayerInfo P => G.PlayerInfo;

    /// <summary>
    /// Connects first, then instantiates the lobby prefab. The main menu is returned through the
    /// game system's UI controller, not through the object that was created.
    /// </summary>
    private static MainMenuController Lobby(GameHarness h)
    {
        h.Connect();
        LobbyController.Create(Resources.Load("UI/UILobby"));
        return G.UIController.LobbyController.MainMenuController;
    }

    /// <summary>
    /// Flattens one level: a field that is an object[] is spliced in place and every other field
    /// stays whole. For example, Send(h, 3203, 3, new object[] { 7001, (byte)1 }) sends 3, 7001,
    /// (byte)1 as one list. An int[] is not an object[], so it would go as a single field, and
    /// arrays nested two deep stay nested.
    /// </summary>
    private static void Send(GameHarness h, ushort id, params object[] fields)
    {
        h.Server.Send(id, fields.SelectMany(f => f as object[] ?? new[] { f }).ToArray());
    }

    /// <summary>
    /// Transform.Find returns null for a missing path, so a wrong path ends the test with a
    /// NullReferenceException rather than a failed assertion.
    /// </summary>
    private static GameObject Go(Component c, string path) => c.transform.Find(path).gameObject;

    private static string Text(Component c, string path) => c.transform.Find(path).GetComponent<UILabel>().text;

    [Fact]
    public void ActivityCentreShowsATabPerGroupAndAClaimShowsItsAwards()
    {
        using (var h = new GameHarness())
        {
            var menu = Lobby(h);
            // 活动：模板、组、状态、内容、模式、时间模板、公告模板、任务进度
            Send(h, 3203, 3, new object[] { 7001, (byte)1, (byte)1, "", (byte)0, 9001, 0, 0 },
                new object[] { 7002, (byte)1, (byte)2, "", (byte)0, 9002, 0, 0 }, new object[] { 7101, (byte)2, (byte)1, "", (byte)0, 0, 0, 1, 10, 4 });
            // Waits for all three states before the window opens, so the tabs are built from
            // complete data.
            h.TickUntil(() => P.PlayerActivityInfo.ActivityStateInfoList.Count == 3);
            var window = menu.ActivityCenterWindowController;
            window.NavigateTo();

            Transform tabs = window.transform.Find("Window/LeftMenu/Scroll View/TabGrid");
            // The rows carry groups 1, 1 and 2, and two tabs are expected.
            Assert.Equal(2, tabs.childCount);
            // The second tab holds 7101, whose task is the first row of the table.
            UIClick.Click(tabs.GetChild(1).gameObject);
            Transform row = window.transform.Find("Window/ActivityDetails/Details/TaskStyle/ActivityTask/Scroll View/Table").GetChild(0);
            Assert.Equal("完成4场战斗", Text(row, "CurState/lblCurTaskState"));

            // The row's button sends 3201, whose body starts with the activity id. The reply 3202
            // with true and the same id opens the awards window, and its grid is expected to hold
            // three entries.
            UIClick.Click(Go(row, "Button"));
            Assert.Equal(7101, h.WaitRequest(3201).BodyReader().ReadInt());
            h.Server.Send(3202, true, 7101);
            Assert.True(h.TickUntil(() => menu.AwardsWindowLobbyController.gameObject.activeSelf));
            Assert.Equal(3, menu.AwardsWindowLobbyController.transform.Find("Window/Grid").childCount);
        }
    }

    [Fact]
    public void ATaskGroupWhoseTaskHasNoStateShowsNoRowAndKeepsTheTableInPlace()
    {
        using (var h = new GameHarness())
        {
            var menu = Lobby(h);
            // Only 7001 and 7002 are sent, both with group 1, so the task behind the second tab
            // gets no state from the server.
            Send(h, 3203, 2, new object[] { 7001, (byte)1, (byte)1, "", (byte)0, 9001, 0, 0 }, new object[] { 7002, (byte)1, (byte)2, "", (byte)0, 9002, 0, 0 });
            h.TickUntil(() => P.PlayerActivityInfo.ActivityStateInfoList.Count == 2);
            var window = menu.ActivityCenterWindowController;
            window.NavigateTo();
            Transform table = window.transform.Find("Window/ActivityDetails/Details/TaskStyle/ActivityTask/Scroll View/Table");
            // The position is captured before the click so the check below can show that the empty
            // table was not moved.
            Vector3 position = table.position;

            UIClick.Click(window.transform.Find("Window/LeftMenu/Scroll View/TabGrid").GetChild(1).gameObject);
            // Five frames let layout run before the count and position are checked, and Errors
            // collects anything logged meanwhile.
            EngineLoop.Tick(5);
            Assert.Equal(0, table.childCount);
            Assert.Equal(position, table.position);
            Assert.Empty(EngineLoop.Errors);
        }
    }

    [Fact]
    public void DailyTaskRowGoesToItsModeAndClaimsWhenDone()
    {
        using (var h = new GameHarness())
        {
            var menu = Lobby(h);
            Send(h, 108, "Tank", 10, 0, 0, 0L, 0, 0, 0, 0, 0, 1, 0, 0, 10, 10, 1, (ushort)40, (byte)0, 0L, (byte)0);
            // 9999 的模板不在：不进列表
            Send(h, 1901, true, 0, 2, 5001, 2, (byte)DailyTaskState.Unfinished, 9999, 0, (byte)DailyTaskState.Unfinished);
            // Two tasks are sent, so waiting for a count of 1 is what shows the unknown template
            // was dropped before the screen opens.
            h.TickUntil(() => P.PlayerTaskInfo.ListDailyTaskInfo.Count == 1);
            menu.DailyTaskController.NavigateTo();
            Transform grid = menu.DailyTaskController.transform.Find("Window/TaskList/Grid");

            // Task 5001 was sent with progress 2, and the label shows it against a target of 3.
            Assert.Equal("2/3", Text(grid.GetChild(0), "Progresss/ProgressBar/LabelCount"));
            // While the task is unfinished, the same button does not claim. It asks to match
            // instead, sending 601 with -1 and the ZaoYu mode.
            UIClick.Click(Go(grid.GetChild(0), "Progresss/BtnReceive"));
            var match = h.WaitRequest(601).BodyReader();
            Assert.Equal(new[] { -1, (int)MatchMode.ZaoYuMatch }, new[] { match.ReadInt(), match.ReadInt() });

            // Update 1902 moves 5001 to progress 3 in state NoReceive. The label then reads 3/3
            // and the button claims, sending 1905 with the task id.
            Send(h, 1902, true, 5001, 3, (byte)DailyTaskState.NoReceive, 1);
            h.TickUntil(() => Text(grid.GetChild(0), "Progresss/ProgressBar/LabelCount") == "3/3");
            UIClick.Click(Go(grid.GetChild(0), "Progresss/BtnReceive"));
            Assert.Equal(5001, h.WaitRequest(1905).BodyReader().ReadInt());
            // Reply 1906 with the id confirms the claim and opens the awards window.
            h.Server.Send(1906, true, 5001);
            Assert.True(h.TickUntil(() => menu.AwardsWindowLobbyController.gameObject.activeSelf));

            // An update for 9999, the template left out of the list, still sets the completed
            // count from its last field (2 here, 1 in the earlier update) and must log no error.
            Send(h, 1902, true, 9999, 1, (byte)DailyTaskState.NoReceive, 2);
            Assert.True(h.TickUntil(() => P.PlayerTaskInfo.CompleteNumber == 2));
            Assert.Empty(EngineLoop.Errors);
        }
    }

    [Fact]
    public void ChipScreenCountsDownToTheFreeDrawAndBuysCapacityWhenFull()
    {
        using (var h = new GameHarness())
        {
            var menu = Lobby(h);
            // Chip template data is pushed first. Message 4200 then carries the next free draw
            // time in milliseconds, 2000 ms ahead of the synced server clock.
            Send(h, 4100, 1, 41, 1, 1, 1, "Chip_1", 1, "Chip_Dis_1", "Chip_DisAdd_1", 1, "1");
            long freeTime = G.SyncTimeManager.ServerTimeNow.GetTimestampMilliseconds() + 2000;
            Send(h, 4200, freeTime, 5);
            // Waiting for the exact timestamp ensures the screen opens with this free time.
            h.TickUntil(() => P.PlayerBuyChipCoreInfo.NextFreeBuyTime == freeTime);
            var chip = menu.ChipCoreBuyController;
            chip.NavigateTo();

            string remain = "Window/TransChipBuy/ChipBUyOnce/LblReaminFreeTime";
            // With the free time 2000 ms ahead, the countdown is expected to read 00:00:01 in the
            // LongTimeAfterFree format. TickUntil then runs frames until the time passes and the
            // label turns to the ThisTimeFree text.
            Assert.Equal(string.Format("LongTimeAfterFree".Translate(), "00:00:01"), Text(chip, remain));
            Assert.True(h.TickUntil(() => Text(chip, remain) == "ThisTimeFree".Translate()));

            // Here the buy press leads to the tips window rather than a draw. The add-limit window
            // is opened from it, its amount raised once and confirmed, which sends 4122 whose
            // first int is expected to be 2.
            UIClick.Click(Go(chip, "Window/TransChipBuy/ChipBUyOnce/BtnBuy"));
            UIClick.Click(Go(chip, "TipsWindow/Window/BtnAddLimit"));
            UIClick.Click(Go(chip, "AddLimitWindow/Window/transInfo/BtnAdd"));
            UIClick.Click(Go(chip, "AddLimitWindow/Window/BtnOK"));
            Assert.Equal(2, h.WaitRequest(4122).BodyReader().ReadInt());
        }
    }

    [Fact]
    public void DraggingAShopPropOntoASlotBuysThenEquipsAndOntoTheShopSells()
    {
        using (var h = new GameHarness())
        {
            var menu = Lobby(h);
            // 玩家信息里已完成仓库道具引导（120）
            Send(h, 108, "Tank", 10, 0, 0, 0L, 0, 0, 0, 0, 0, 1, 0, 0, 10, 10, 1, (ushort)40, (byte)1, (ushort)120, 0L, (byte)0);
            // One owned row: prop 2002, then 2, false and 255, in the same layout the 1605 replies
            // use.
            Send(h, 1600, 3, 1, 2002, 2, false, (byte)255);
            h.TickUntil(() => P.PlayerPropInfo.PlayerOwnedPropList.Count == 1);
            var daoJv = menu.DaoJvWindowController;
            daoJv.NavigateTo();

            Transform shop = daoJv.transform.Find("Window/JunXuGuan/Scrollview/JunXuGuanGrid");
            // Dropping a shop icon on slot 0 first asks to buy. Confirming sends 1604 with prop
            // 2001 and 3.
            UIDrag.Drag(Go(shop.GetChild(0), "SpritePropIcon"), Go(daoJv, "PropContainer/EquipmentGrid/GridPropContainer0"));
            UIClick.Click(Go(daoJv, "BuyWindow/Window/BtnOK"));
            var buy = h.WaitRequest(1604).BodyReader();
            Assert.Equal(new[] { 2001, 3 }, new[] { buy.ReadInt(), buy.ReadInt() });
            // Only after the 1605 reply lists 2001 as owned does the client send 1602 to equip it
            // into slot 0.
            Send(h, 1605, true, 2, 2001, 3, false, (byte)255, 2002, 2, false, (byte)255);
            var equip = h.WaitRequest(1602).BodyReader();
            Assert.Equal(new[] { 2001, 0 }, new[] { equip.ReadInt(), equip.ReadByte() });

            Transform store = daoJv.transform.Find("Window/CangKu/Scrollview/CangKuGrid");
            // Store child 1 is prop 2002, as the sale request shows. Dropping it on a shop row
            // opens the sale window, and confirming sends 1606 with 2002 and 1.
            UIDrag.Drag(Go(store.GetChild(1), "SpritePropIcon"), shop.GetChild(0).gameObject);
            UIClick.Click(Go(daoJv, "SaleWindow/Window/BtnOK"));
            var sale = h.WaitRequest(1606).BodyReader();
            Assert.Equal(new[] { 2002, 1 }, new[] { sale.ReadInt(), sale.ReadInt() });
        }
    }

    [Fact]
    public void ASkillPropDroppedOnAStoreIconIsOnlyBoughtAndAPropDroppedOnASlotJustEmptiedIsEquippedThere()
    {
        using (var h = new GameHarness())
        {
            var menu = Lobby(h);
            Send(h, 108, "Tank", 10, 0, 0, 0L, 0, 0, 0, 0, 0, 1, 0, 0, 10, 10, 1, (ushort)40, (byte)1, (ushort)120, 0L, (byte)0);
            // Here 2002 starts equipped in slot 0 with true and 0, so the slot is occupied when
            // the skill prop is dropped.
            Send(h, 1600, 3, 1, 2002, 2, true, (byte)0);
            h.TickUntil(() => P.PlayerPropInfo.PlayerOwnedPropList.Count == 1);
            var daoJv = menu.DaoJvWindowController;
            daoJv.NavigateTo();
            Transform shop = daoJv.transform.Find("Window/JunXuGuan/Scrollview/JunXuGuanGrid");
            GameObject storeIcon = Go(daoJv.transform.Find("Window/CangKu/Scrollview/CangKuGrid").GetChild(0), "SpritePropIcon");

            // 本坦克的技能道具 3101 拖到仓库图标上：只买，买后提示装备
            UIDrag.Drag(Go(shop.GetChild(3), "SpritePropIcon"), storeIcon);
            // A drop on a store icon only buys. Confirming sends 1604 for 3101, and the 1605 reply
            // that lists 3101 unequipped brings up the equip tip.
            UIClick.Click(Go(daoJv, "BuyWindow/Window/BtnOK"));
            Assert.Equal(3101, h.WaitRequest(1604).BodyReader().ReadInt());
            Send(h, 1605, true, 2, 2002, 2, true, (byte)0, 3101, 1, false, (byte)255);
            Assert.True(h.TickUntil(() => Go(daoJv, "SkillPropEquipTips").activeSelf));

            // 道具栏 0 的道具拖回仓库，卸下的应答到之前把 2001 拖到它的图标上
            GameObject slotIcon = Go(daoJv, "PropContainer/EquipmentGrid/GridPropContainer0/SpritePropIcon");
            // Dragging the equipped icon onto the store sends the unequip request 1613, which is
            // not answered yet.
            UIDrag.Drag(slotIcon, Go(daoJv, "Window/CangKu"));
            Assert.NotNull(h.WaitRequest(1613));
            // The 2001 drop lands on the slot while the 1614 answer is still pending. The answer
            // then hides the slot icon, and only after that is the buy confirmed.
            UIDrag.Drag(Go(shop.GetChild(0), "SpritePropIcon"), slotIcon);
            Send(h, 1614, true, 2, 2002, 2, false, (byte)255, 3101, 1, false, (byte)255);
            h.TickUntil(() => !slotIcon.activeSelf);
            UIClick.Click(Go(daoJv, "BuyWindow/Window/BtnOK"));
            Assert.Equal(2001, h.WaitRequest(1604).BodyReader().ReadInt());
            // The three-row 1605 lists 2001 unequipped, and the client equips it into slot 0, the
            // slot it was dropped on.
            Send(h, 1605, true, 3, 2001, 3, false, (byte)255, 2002, 2, false, (byte)255, 3101, 1, false, (byte)255);
            var equip = h.WaitRequest(1602).BodyReader();
            Assert.Equal(new[] { 2001, 0 }, new[] { equip.ReadInt(), equip.ReadByte() });
        }
    }

    [Fact]
    public void TechTipAndZengFuPopupShowTheirValues()
    {
        using (var h = new GameHarness())
        {
            var menu = Lobby(h);
            BaseData data = G.ResourseManager.BaseData;
            // The tech controller sits on a bare GameObject with the first skin template assigned.
            // Clicking it opens the item tips for that skin.
            var tech = new GameObject("Tech").AddComponent<TechInfoControllor>();
            tech.skinInfoTemp = data.t_skin_templete_List[0];
            UIClick.Click(tech.gameObject);
            Assert.True(menu.ItemTipsController.gameObject.activeSelf);
            // The name and level labels are compared joined, against the translated Skin_Name_4001
            // key followed by LV1.
            Assert.Equal("Skin_Name_4001".Translate() + "LV1", Text(menu.ItemTipsController, "Window/LblName") + Text(menu.ItemTipsController, "Window/LblLevel"));

            // The ZengFu prefab is instantiated directly, and Init runs before ShowZengFu compares
            // the first two tank templates. The four labels under Window/Zengfu are read in the
            // order of paths.
            var zengFu = ((GameObject)Object.Instantiate(Resources.Load("UI/ZengFu"))).GetComponent<ZengFuController>();
            zengFu.Init();
            zengFu.ShowZengFu(data.t_player_tank_templete_List[0], data.t_player_tank_templete_List[1]);
            string[] paths = { "Level/Pre", "Level/Next", "Property/Next", "Property2/Next" };
            Assert.Equal(new[] { "1", "2", "150", "6%" }, paths.Select(p => Text(zengFu, "Window/Zengfu/" + p)));
        }
    }

    [Fact]
    public void LanguageRowMarksTheSavedLanguage()
    {
        using (var h = new GameHarness())
        {
            var menu = Lobby(h);
            // The saved language is set before the window opens so the rows are marked from it,
            // with English as the second row.
            G.UserSettingManager.UserSettingInfo.LanguageType = (int)SystemLanguage.English;
            menu.SettingWindowController.NavigateTo();

            Transform grid = menu.SettingWindowController.transform.Find("Window/Language/Grid");
            System.Func<bool[]> marks = () => new[] { Go(grid.GetChild(0), "SpriteMark").activeSelf, Go(grid.GetChild(1), "SpriteMark").activeSelf };
            Assert.Equal(new[] { false, true }, marks());
            // Clicking the first row moves the mark to it, and the setting file is expected in
            // persistent storage afterwards.
            UIClick.Click(grid.GetChild(0).gameObject);
            Assert.Equal(new[] { true, false }, marks());
            Assert.True(G.ResourseManager.IOService.IsPersistentFileExist("Setting/UserSettingInfo.json"));
        }
    }
}
