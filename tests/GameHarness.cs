using System;
using System.IO;
using GameServer;
using UnityEngine;

/// <summary>
/// Starts the game as the host does (the boot root with GameBaseController) on a fresh engine, a
/// fresh persistent folder and a server stand-in on 127.0.0.1, and ticks frames for a test.
/// </summary>
public sealed class GameHarness : IDisposable
{
    public readonly TcpGameServer Server = new TcpGameServer();
    public readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    public GameObject Root;
    public GameBaseController Game;

    public GameHarness(bool start = true)
    {
        EngineLoop.Reset();
        GameSystem.Instance.ClearInstance();
        Debug.WriteToConsole = false;
        Application.persistentDataPath = DataPath;
        Application.platform = RuntimePlatform.Android;
        Server.Start(0);
        // Nothing answers on port 1: the start's server-state request fails unless a test serves one.
        GameSystem.Instance.UserSettingManager.ServerStateBaseUrl = "http://127.0.0.1:1/ServerState.json";
        if (start) Start();
    }

    /// <summary>Loads the boot scene: its root object with GameBaseController, then one frame.</summary>
    public void Start()
    {
        Root = new GameObject("GameBase");
        Root.isPrefabNode = true;
        Game = Root.AddComponent<GameBaseController>();
        EngineLoop.Tick();
    }

    /// <summary>Connects NetworkProxy to the server stand-in and waits for both ends.</summary>
    public void Connect()
    {
        bool connected = false;
        GameSystem.Instance.NetworkProxy.ConnectServer("127.0.0.1", Server.Port, () => connected = true);
        if (!TickUntil(() => connected) || !Server.WaitForClient(5000)) throw new TimeoutException("no connection");
    }

    public bool TickUntil(Func<bool> condition, int timeoutMs = 10000)
    {
        return EngineLoop.TickUntil(condition, int.MaxValue, timeoutMs);
    }

    /// <summary>Ticks frames until the server stand-in has received a request with this id.</summary>
    public ReceivedFrame WaitRequest(ushort id, int timeoutMs = 10000)
    {
        ReceivedFrame frame = null;
        TickUntil(() => (frame = Server.WaitForRequest(id, 0)) != null, timeoutMs);
        return frame;
    }

    /// <summary>The player presses the control, drags it by delta and holds it until the condition holds (or times out), then releases it.</summary>
    public bool Hold(GameObject control, Vector2 delta, Func<bool> condition)
    {
        UIClick.Press(control, true);
        UIClick.Drag(control, delta);
        bool done = TickUntil(condition);
        UIClick.Press(control, false);
        return done;
    }

    public void Dispose()
    {
        GameSystem.Instance.NetworkProxy.CloseServer();
        EngineLoop.Reset();
        Server.Stop();
        GameSystem.Instance.ClearInstance();
        try
        {
            Directory.Delete(DataPath, true);
        }
        catch (IOException)
        {
        }
    }
}
