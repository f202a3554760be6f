using System.Threading;
using Net.Model;
using UnityEngine;
using Xunit;

public class CoreTests
{
    [Fact]
    public void StartSetsTheManagersAndRestoresTheSavedGuiLogSwitch()
    {
        // The harness is not started yet, so the saved switch can be written before startup reads
        // it.
        using (var h = new GameHarness(false))
        {
            // This must come before Start, because the GUI log switch is read at startup.
            PlayerPrefs.SetInt("isEnableGUILog", 1);
            h.Start();
            // Give startup a few ticks to create the managers.
            EngineLoop.Tick(5);

            GameSystem game = GameSystem.Instance;
            Assert.Same(h.Game, game.GameBaseController);
            Assert.NotNull(game.SoundManager);
            Assert.NotNull(game.ObjectPoolManager);
            Assert.NotNull(game.ExternalInteractionController);
            Assert.NotNull(game.NetMessageController);
            Assert.NotNull(game.GameFontManager.FontSIMHEI);
            Assert.True(h.Game.GUILogController.IsEnable);
            // "Clear" in the frame shows the GUI log is drawn.
            Assert.Contains("Clear", GUI.LastFrame);
            Logger.LogError("shown in the GUI log");
            Assert.Contains("shown in the GUI log", h.Game.GUILogController.LogStringList);
            GUI.QueueClick("Clear");
            EngineLoop.Tick();
            Assert.DoesNotContain("shown in the GUI log", h.Game.GUILogController.LogStringList);
            // Hide turns the log off, so later errors are no longer collected.
            GUI.QueueClick("Hide");
            EngineLoop.Tick();
            Logger.LogError("after the GUI log is off");
            Assert.DoesNotContain("after the GUI log is off", h.Game.GUILogController.LogStringList);
            // Startup sets the frame rate to 45.
            Assert.Equal(45, Application.targetFrameRate);
            Assert.Empty(EngineLoop.Errors);
        }
    }

    [Fact]
    public void ButtonClickPlaysItsSoundFromThePrefab()
    {
        using (var h = new GameHarness())
        {
            var button = new GameObject("Button");
            button.AddComponent<UIButton>();
            button.AddTankUIPlaySound();

            UIClick.Click(button);
            EngineLoop.Tick();

            AudioSource source = GameSystem.Instance.SoundManager.GetComponentInChildren<AudioSource>();
            Assert.Equal("ButtonClick", source.clip.name);
            Assert.Equal(1, source.PlayCount);

            // A disabled button adds no further audio source.
            button.GetComponent<UIButton>().isEnabled = false;
            UIClick.Click(button);
            EngineLoop.Tick();
            Assert.Single(GameSystem.Instance.SoundManager.GetComponentsInChildren<AudioSource>());
        }
    }

    [Fact]
    public void GmCommandsChangeWhatTheySay()
    {
        using (var h = new GameHarness())
        {
            GMService gm = new GMService();

            // Commands match regardless of case: "gm.showfps" and "GM.ShowMemory" both pass.
            Assert.True(gm.CheckCommand("gm.showfps"));
            Assert.True(h.Game.IsShowFPS);
            Assert.True(gm.CheckCommand("GM.ShowMemory"));
            EngineLoop.Tick();
            Assert.Contains("MemoryInfo", GUI.LastFrame);

            // The address follows the command after a space, and "gm.rollbackserver" clears it
            // back to null.
            Assert.True(gm.CheckCommand("gm.changeserver http://127.0.0.1:1/State"));
            Assert.Equal("http://127.0.0.1:1/State", h.Game.TestServerAddress);
            Assert.True(gm.CheckCommand("gm.rollbackserver"));
            Assert.Null(h.Game.TestServerAddress);

            Assert.True(gm.CheckCommand("gm.setiomaxloadingcount 3"));
            Assert.Equal(3, WWWResourceManager.MaxIOLoadingCount);
            // A count of 0 is rejected and the previous 3 is kept.
            Assert.False(gm.CheckCommand("gm.setiomaxloadingcount 0"));
            Assert.Equal(3, WWWResourceManager.MaxIOLoadingCount);

            // The number follows "setlog" with no space: 2 turns asset-load logging on, -1 turns
            // it off.
            Assert.True(gm.CheckCommand("gm.setlog2"));
            Assert.True(GameBaseController.IsLogLoadAssetInfo);
            Assert.True(gm.CheckCommand("gm.setlog-1"));
            Assert.False(GameBaseController.IsLogLoadAssetInfo);
            Assert.False(gm.CheckCommand("gm.unknown"));
            // Without the "gm." prefix the text is not a command.
            Assert.False(gm.CheckCommand("showfps"));
        }
    }

    [Fact]
    public void ThreadTaskCompletesOnTheMainLoop()
    {
        using (var h = new GameHarness())
        {
            int worker = 0;
            int completion = 0;
            // The work runs on another thread. The completion runs on the thread that ticks the
            // loop.
            h.Game.ThreadTaskController.RunTask(() => worker = Thread.CurrentThread.ManagedThreadId, () => completion = Thread.CurrentThread.ManagedThreadId);

            Assert.True(h.TickUntil(() => completion != 0));
            Assert.Equal(Thread.CurrentThread.ManagedThreadId, completion);
            Assert.NotEqual(completion, worker);
        }
    }

    [Fact]
    public void RequestArrivesWithTheHeaderAndBodyRequestCommandWrites()
    {
        using (var h = new GameHarness())
        {
            h.Connect();
            // The UID is set after connecting and must show in the frame header.
            GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID = 77;

            GameSystem.Instance.NetworkProxy.CreateRoom(MatchMode.GuardGlory, PlayModeType.PVEPlayMode, PVEDifficultyLevel.Middle);

            var frame = h.WaitRequest(301);
            Assert.Equal(1, frame.StartFlag);
            Assert.Equal(77, frame.Uid);
            var body = frame.BodyReader();
            Assert.Equal((int)MatchMode.GuardGlory, body.ReadInt());
            Assert.Equal((byte)PlayModeType.PVEPlayMode, body.ReadByte());
            Assert.Equal((byte)PVEDifficultyLevel.Middle, body.ReadByte());
            // The body is exactly one int and two bytes (6 bytes), with nothing after them.
            Assert.Equal(0, body.Remaining);

            GameSystem.Instance.NetworkProxy.CloseServer();
            Assert.False(GameSystem.Instance.NetworkProxy.IsConnected);
        }
    }

    [Fact]
    public void ResetReturnsToALoginReadyState()
    {
        using (var h = new GameHarness())
        {
            h.Connect();
            PlayerInfo before = GameSystem.Instance.PlayerInfo;
            GameSystem.Instance.CurrentGameState = GameState.Lobby;
            WindowController windows = GameSystem.Instance.UIController.GlobalUIWindowController.WindowController;
            // The dialog is shown first so the test can check that Reset hides it.
            windows.ShowDialog<string>("x", DialogButtons.OK, null, true);

            GameSystem.Instance.Reset();

            Assert.False(windows.transform.Find("Dialog").gameObject.activeSelf);
            Assert.False(GameSystem.Instance.NetworkProxy.IsConnected);
            Assert.Equal(GameState.Login, GameSystem.Instance.CurrentGameState);
            Assert.NotSame(before, GameSystem.Instance.PlayerInfo);
            // The fresh PlayerInfo starts with UID -1.
            Assert.Equal(-1, GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID);
        }
    }
}
