// Stand-in for the Unity player: it plays Unity's part and no more. It loads the boot scene, whose
// root object carries GameBaseController (a prefab node, as the unwritten scene would hold it), then
// runs the player loop until the game calls Application.Quit or the frame limit passes.
using System;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        int frames = 0;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            switch (args[i])
            {
                case "--frames":
                    frames = int.Parse(args[i + 1]);
                    break;
                case "--data":
                    Application.persistentDataPath = args[i + 1];
                    break;
                case "--channel":
                    AndroidJavaObject.SDKPlatformID = int.Parse(args[i + 1]);
                    break;
                case "--platform":
                    Application.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[i + 1]);
                    break;
                default:
                    Console.Error.WriteLine("usage: Host [--frames N] [--data folder] [--channel id] [--platform Android|WindowsPlayer|...]");
                    return 2;
            }
        }

        var bootRoot = new GameObject("GameBase");
        bootRoot.isPrefabNode = true;
        bootRoot.AddComponent<GameBaseController>();

        int ran = EngineLoop.Run(frames);
        int errors = EngineLoop.Errors.Count;
        Console.WriteLine("Host: " + ran + " frames run, " + errors + " script errors");
        return errors == 0 ? 0 : 1;
    }
}
