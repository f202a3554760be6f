// Stand-in for the game's servers: serves a folder over HTTP on 127.0.0.1 (server state,
// resource list, bundles). It computes nothing of the game.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GameServer
{
    /// <summary>
    /// Answers GET requests with the files of one folder; the query string is ignored.
    /// </summary>
    public class HttpFileServer
    {
        private readonly List<string> _requested = new List<string>();
        private HttpListener _listener;
        private string _folder;

        public int Port { get; private set; }

        public string BaseUrl
        {
            get { return "http://127.0.0.1:" + Port + "/"; }
        }

        /// <summary>A copy of the paths requested so far, in order.</summary>
        public IReadOnlyList<string> Requested
        {
            get
            {
                lock (_requested)
                {
                    return _requested.ToArray();
                }
            }
        }

        /// <summary>Serves <paramref name="folder"/> on 127.0.0.1:port (0 = a free port).</summary>
        public void Start(string folder, int port)
        {
            _folder = Path.GetFullPath(folder);
            if (port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Port = port;
            _listener = new HttpListener();
            _listener.Prefixes.Add(BaseUrl);
            _listener.Start();
            new Thread(Loop) { IsBackground = true, Name = "HttpFileServer" }.Start();
        }

        public void Stop()
        {
            _listener?.Close();
        }

        private void Loop()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            string path = Uri.UnescapeDataString(context.Request.Url.AbsolutePath);
            lock (_requested)
            {
                _requested.Add(path);
            }
            try
            {
                string file = Path.GetFullPath(Path.Combine(_folder, path.TrimStart('/')));
                bool found = context.Request.HttpMethod == "GET" && File.Exists(file)
                    && file.StartsWith(_folder + Path.DirectorySeparatorChar, StringComparison.Ordinal);
                context.Response.StatusCode = found ? 200 : 404;
                Console.WriteLine("[http] " + context.Request.HttpMethod + " " + path + " -> " + context.Response.StatusCode);
                if (found)
                {
                    byte[] bytes = File.ReadAllBytes(file);
                    context.Response.ContentType = "application/octet-stream";
                    context.Response.ContentLength64 = bytes.Length;
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                }
                context.Response.Close();
            }
            catch (Exception e)
            {
                Console.WriteLine("[http] " + path + " failed: " + e.Message);
            }
        }
    }
}
