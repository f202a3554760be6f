// Stand-in for the game's servers: the command line that starts the TCP game server and the
// HTTP file server on 127.0.0.1. It computes nothing of the game.
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Threading;

namespace GameServer
{
    /// <summary>
    /// GameServer [--port N] [--http-port N] [--www folder] [--script file] [--seconds N]
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 9100;
            int httpPort = 9101;
            string www = null;
            string script = null;
            int seconds = -1;
            for (int i = 0; i < args.Length; i++)
            {
                string value = i + 1 < args.Length ? args[i + 1] : null;
                switch (args[i])
                {
                    case "--port": port = int.Parse(value, CultureInfo.InvariantCulture); i++; break;
                    case "--http-port": httpPort = int.Parse(value, CultureInfo.InvariantCulture); i++; break;
                    case "--www": www = value; i++; break;
                    case "--script": script = value; i++; break;
                    case "--seconds": seconds = int.Parse(value, CultureInfo.InvariantCulture); i++; break;
                    default:
                        Console.Error.WriteLine("Unknown option " + args[i]);
                        Console.Error.WriteLine("GameServer [--port N] [--http-port N] [--www folder] [--script file] [--seconds N]");
                        return 2;
                }
            }

            TcpGameServer server = new TcpGameServer();
            if (script != null)
            {
                server.LoadScript(script);
                Console.WriteLine("Script " + script + " loaded");
            }
            server.Start(port);
            Console.WriteLine("GameServer listening on 127.0.0.1:" + server.Port);

            HttpFileServer http = null;
            if (www != null)
            {
                http = new HttpFileServer();
                http.Start(www, httpPort);
                Console.WriteLine("HTTP serving " + www + " on " + http.BaseUrl);
            }

            ManualResetEventSlim exit = new ManualResetEventSlim();
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                exit.Set();
            };
            using (PosixSignalRegistration.Create(PosixSignal.SIGTERM, context =>
            {
                context.Cancel = true;
                exit.Set();
            }))
            {
                exit.Wait(seconds < 0 ? Timeout.Infinite : seconds * 1000);
            }

            http?.Stop();
            server.Stop();
            Console.WriteLine("GameServer stopped");
            return 0;
        }
    }
}
