/*
 * Puts a client harness straight into a battle without the served start data. EnterBattle writes
 * placeholder local bundles and their list, starts and connects the harness, and fills in the
 * local player by hand. It then sends match (605) and join (607) frames and waits for both tank
 * controllers. Each test then sends server frames or clicks hub buttons, and ticks until the hub,
 * Bob's bar or the client's requests show the expected result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests
{
    static GameLevelBaseInfo Level => GameSystem.Instance.CurGameLevelInfo;
    static BattleController Battle => Level.BattleController;
    static GameBattleHubController Hub => Level.GameBattleHubController;
    static Transform HubUI(string path) => Hub.transform.Find(path);
    static UILabel Label(Transform t, string path) => t.Find(path).GetComponent<UILabel>();
    static UILabel HpLabel => Label(Hub.transform, "OwnBloodBar/LabelExpValue");
    /// <summary>
    /// 1013 sets HPCurrent; with hp 0, the death test expects source 6 to become the LastKiller.
    /// </summary>
    static void SetHp(GameHarness h, long uid, int hp, long source) =>
        h.Server.Send(1013, (byte)1, uid, (byte)1, (byte)FighterPropsType.HPCurrent, hp, source);

    /// <summary>Local bundles of the battle art (bytes = asset name) and their list.</summary>
    static void WriteBundles(string dir, params string[] names)
    {
        var list = new ResourseListInfo();
        Directory.CreateDirectory(dir + "/Config");
        foreach (string name in names)
        {
            // Each bundle file's content is just its name, and the list gives it that same ID,
            // name and path.
            File.WriteAllText(dir + "/" + name, name);
            list.ResourceItemList.Add(new ResourceItem { ID = name, ResourceName = name, Path = name });
        }
        File.WriteAllText(dir + "/Config/ResourseListInfo.json", SerializeUtil.JsonSerialize(list));
    }

    /// <summary>Player 5 (tank 1) against player 6 (tank 2) in an encounter match: match, loading, join.</summary>
    internal static GameHarness EnterBattle(MatchMode mode = MatchMode.ZaoYuMatch)
    {
        var h = new GameHarness(false);
        // Stored before Start as the app's current version, alongside the bundles written next.
        PlayerPrefs.SetString("CurrentLocalResourceVersion", GameSystem.Instance.UserSettingManager.CurAppVersion.ToString());
        WriteBundles(h.DataPath + "/ResourseManager", "GameBattleHub", "Tank_T34", "Tank_Tiger", "BloodMessageBackAmor", "BloodMessageAdd");
        h.Start();
        h.Connect();
        LobbyController.Create(new GameObject("UILobby") { isPrefabNode = true });
        PlayerInfo p = GameSystem.Instance.PlayerInfo;
        // Set by hand to agree with the 605 below: UID 5, name Ann, tank 1, and the requested
        // mode.
        p.PlayerBaseInfo.UID = 5;
        p.PlayerBaseInfo.Nickname = "Ann";
        p.CurrentEqquipmentTankId = 1;
        p.PlayerTeamBaseInfo.CurTeamMatchMode = mode;

        var match = new List<object> { 1, 70, (byte)mode, 0, (byte)2 };
        var join = new List<object> { 1700000000000L, (byte)2 };
        foreach (long uid in new long[] { 5, 6 })
        {
            // uid − 4 gives 1 for Ann and 2 for Bob in two fields of the entry. The final two
            // bytes are the zero skill count and the entry's closing byte.
            match.AddRange(new object[] { uid, (int)uid - 4, 1001, uid == 5 ? "Ann" : "Bob", 9, 3, 0, "", (byte)0, false, (byte)(uid - 4), 40, (byte)1, "QQ", (byte)0, (byte)0 });
            // Players stand at x = uid × 10, so Ann is at 50 and Bob at 60, both with 600 HP. The
            // join's timestamp is a fixed value.
            join.AddRange(new object[] { uid, (byte)1, (int)uid - 4, 1001, 0f, uid * 10f, 0f, 0f, 1f, 0f, 1f, 0f, 0f, 600, 600, 100 });
        }
        match.Add((byte)0);
        h.Server.Send(605, match.ToArray());
        // The client must answer with 603 before the join is sent.
        Assert.NotNull(h.WaitRequest(603));
        h.Server.Send(607, join.ToArray());
        Assert.True(h.TickUntil(() => Battle.CurrentPlayerBattleController && Battle.OtherPlayerBattleControllerList.Count == 1));
        return h;
    }

    [Fact]
    public void ScriptedMatchEntersTheBattleAndTheHudShowsThePlayer()
    {
        using (var h = EnterBattle())
        {
            Assert.Equal("Ann", Label(Hub.transform, "OwnBloodBar/LabelPlayerName").text);
            Assert.Equal("Tank_Name_1001".Translate(), Label(Hub.transform, "OwnBloodBar/LabelTankName").text);
            // The own bar writes HP with spaces around the slash; Bob's bar writes it without.
            Assert.Equal("600 / 600", HpLabel.text);
        }
    }

    [Fact]
    public void HitLowersTheOwnBarAndFloatsTheDamage()
    {
        using (var h = EnterBattle())
        {
            h.Server.Send(1003, 6L, (byte)1, 5L, 150, (byte)BloodMessageType.BackAmor);
            SetHp(h, 5, 450, 6);
            BloodMessage number = null;
            Assert.True(h.TickUntil(() => (number = HubUI("OwnBloodBar").GetComponentInChildren<BloodMessage>()) != null));
            // The floating number shows the 150 from 1003 as −150.
            Assert.Equal("-150", Label(number.transform, "lblValue").text);
            Assert.True(h.TickUntil(() => HpLabel.text == "450 / 600"));
            // The bar fraction is 450 / 600 = 0.75, compared to three decimals.
            Assert.Equal(0.75f, HubUI("OwnBloodBar/PorgressBlood").GetComponent<UIProgressBar>().value, 3);
        }
    }

    [Fact]
    public void OtherTankCarriesABarWithItsNameAndHp()
    {
        using (var h = EnterBattle())
        {
            Transform bar = Battle.OtherPlayerBattleControllerList[0].BloodState3D.transform;
            Assert.Equal("Bob", Label(bar, "BloodInfo/LabelPlayerName").text);
            UILabel hp = Label(bar, "BloodInfo/SpriteBlood/LabelBloodValue");
            Assert.Equal("600/600", hp.text);
            SetHp(h, 6, 300, 5);
            Assert.True(h.TickUntil(() => hp.text == "300/600"));
            // Bob's HP change leaves the own bar at 600.
            Assert.Equal("600 / 600", HpLabel.text);

            // 移动同步：九个浮点数 速度、位置、车身朝向、炮塔朝向、两个转速
            h.Server.Send(610, 6L, (byte)0, 0f, 20f, 30f, 1f, 0f, 0f, 1f, 0f, 0f);
            Transform tank = Battle.OtherPlayerBattleControllerList[0].PlayerContainer;
            // The 610 gives Bob position (20, 30) and hull forward (1, 0), so his container
            // reaches (20, 0, 30) facing Vector3.right.
            Assert.True(h.TickUntil(() => tank.position == new Vector3(20f, 0f, 30f)));
            Assert.Equal(Vector3.right, tank.forward);
        }
    }

    [Fact]
    public void RankButtonAsksForTheRankAndTheAnswerFillsBothTeams()
    {
        using (var h = EnterBattle())
        {
            UIClick.Click(HubUI("BtnViewingRank").gameObject);
            // The request carries 70, the second value of the 605 header.
            Assert.Equal(70, h.WaitRequest(1011).BodyReader().ReadInt());
            h.Server.Send(1012, true, (byte)2,
                5L, (byte)1, "Ann", 9, "QQ", 900, 100, 3, 1,
                6L, (byte)2, "Bob", 8, "QQ", 400, 500, 1, 3);
            Transform window = HubUI("BattleRankWindow/WindowShaLU");
            // Team 1 rows go to GridBlue and team 2 rows to GridRed; the wait ends once Bob's red
            // row exists.
            Assert.True(h.TickUntil(() => window.Find("GridRed").childCount == 1));
            Transform own = window.Find("GridBlue").GetChild(0);
            Assert.Equal("Ann", Label(own, "Table/LabelName").text);
            // 3/1 is built from Ann's 3 and 1 in her rank row.
            Assert.Equal("3/1", Label(own, "Table/LabelDied").text);
        }
    }

    [Fact]
    public void DeathOpensTheReviveCountdownWhoseEndAsksForAFreeRevive()
    {
        using (var h = EnterBattle())
        {
            SetHp(h, 5, 0, 6);
            Assert.True(h.TickUntil(() => !Level.CurrentPlayerStatus.IsLive));
            Assert.Equal(BattleOverMode.PlayerOffLive, Level.BattleOverMode);
            Assert.False(HubUI("AttackControlsUI").gameObject.activeSelf);
            // The killer is Bob's controller, from source 6.
            Assert.Same(Battle.OtherPlayerBattleControllerList[0], Level.CurrentPlayerStatus.LastKiller);

            h.Server.Send(1007, true, (byte)1, 5L, (byte)1, "Ann", 9, "QQ", 0, 600, 0, 1);
            Assert.True(h.TickUntil(() => Hub.RecordWindow.RecordState == OpenRecordState.Death));
            Assert.True(HubUI("BattleRankWindow/WindowShaLU/BtnRevive").gameObject.activeSelf);
            // Without any click, the countdown's end sends 1005 with first byte 1 within 15 s.
            Assert.Equal(1, h.WaitRequest(1005, 15000).BodyReader().ReadByte());
        }
    }

    [Fact]
    public void LadderDeathWithNoLifeLeftOffersSpectatingAndAsksForNoRevive()
    {
        using (var h = EnterBattle(MatchMode.TianTiMatch))
        {
            // Three deaths, with a 1006 revive after each of the first two; the 1007 then carries
            // 3 as its last field instead of 1.
            for (int death = 1; death <= 3; death++)
            {
                SetHp(h, 5, 0, 6);
                Assert.True(h.TickUntil(() => !Level.CurrentPlayerStatus.IsLive));
                if (death < 3)
                {
                    h.Server.Send(1006, 5L, (byte)1, 1, 1001, 0f, 50f, 0f, 0f, 1f, 0f, 1f, 0f, 0f, 600, 600, 100);
                    Assert.True(h.TickUntil(() => Level.CurrentPlayerStatus.IsLive));
                }
            }
            h.Server.Send(1007, true, (byte)1, 5L, (byte)1, "Ann", 9, "QQ", 0, 600, 0, 3);
            Assert.True(h.TickUntil(() => HubUI("BattleRankWindow/WindowLadder/BtnWatch").gameObject.activeSelf));
            // No 1005 may come within 16.5 s, longer than the 15 s the free revive above is given.
            Assert.False(h.TickUntil(() => h.Server.WaitForRequest(1005, 0) != null, 16500));
        }
    }

    [Fact]
    public void BuffLabelCountsDownAndGoesAndJammingFollowsItsBuff()
    {
        using (var h = EnterBattle())
        {
            // Same 08:00 epoch base as the other tests' timestamps, 2 s ahead.
            long ms = (long)(GameSystem.Instance.SyncTimeManager.ServerTimeNow.AddSeconds(2) - new DateTime(1970, 1, 1, 8, 0, 0)).TotalMilliseconds;
            h.Server.Send(1014, 5L, 6L, 102, ms);
            // Buff 102 ends in 2 s and buff 105 in 62 s.
            h.Server.Send(1014, 5L, 6L, 105, ms + 60000);
            Transform grid = HubUI("WindowMessage/BuffList/Grid");
            UserBattleBaseInfo self = Battle.CurrentPlayerBattleController;
            Assert.True(h.TickUntil(() => self.IsMapDistubed && grid.GetComponentInChildren<UITankBuffItemController>() != null));
            UILabel label = grid.GetComponentInChildren<UITankBuffItemController>().GetComponent<UILabel>();
            // The shown label counts 102's remaining seconds in red, first 2, then 1.
            Assert.Contains("[FF0000]2[-]", label.text);
            Assert.True(h.TickUntil(() => label.text.Contains("[FF0000]1[-]")));
            // The item is destroyed when 102 runs out; a destroyed UILabel tests false.
            Assert.True(h.TickUntil(() => !label));
            h.Server.Send(1015, 5L, (byte)1, 105);
            // Removing 105 with 1015 clears the jam, so IsMapDistubed follows that buff.
            Assert.True(h.TickUntil(() => !self.IsMapDistubed));
        }
    }

    [Fact]
    public void ExitDialogYesAsksToLeaveOnceAndTheServersEndLeavesNoDialogInTheLobby()
    {
        using (var h = EnterBattle())
        {
            UIClick.Click(HubUI("BtnGoBack").gameObject);
            Transform dialog = GameSystem.Instance.UIController.GlobalUIWindowController.WindowController.transform.Find("Dialog");
            Assert.Equal("NowQuitNoAward".Translate(), Label(dialog, "LabelContent").text);
            UIClick.Click(dialog.Find("BtnYes").gameObject);
            Assert.NotNull(h.WaitRequest(615));
            // A second Back and Yes, then a third Back, follow the first request.
            UIClick.Click(HubUI("BtnGoBack").gameObject);
            UIClick.Click(dialog.Find("BtnYes").gameObject);
            UIClick.Click(HubUI("BtnGoBack").gameObject);
            h.Server.Send(616, 5L, (byte)2);
            Assert.True(h.TickUntil(() => !Level.GameBattleHubController && GameSystem.Instance.CurrentGameState == GameState.Lobby));
            Assert.False(dialog.gameObject.activeSelf);
            // The null here asserts that none of the repeated clicks produced another 615.
            Assert.Null(h.Server.WaitForRequest(615, 0));
            Assert.Empty(EngineLoop.Errors);
        }
    }
}
