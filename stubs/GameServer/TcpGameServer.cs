// Stand-in for the game's servers: takes the client's frames over TCP on 127.0.0.1, logs and
// records them, and sends back the frames a script or a test tells it to. It computes nothing of the game.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServer
{
    /// <summary>
    /// Game protocol server. Frames both ways: 1-byte start flag, 2-byte total length (header
    /// included), 2-byte id, 8-byte UID, body; all big-endian.
    /// </summary>
    public class TcpGameServer
    {
        public const int HeaderLength = 13;

        private readonly object _lock = new object();
        private readonly object _sendLock = new object();
        private readonly List<ReceivedFrame> _requests = new List<ReceivedFrame>();
        private readonly Dictionary<ushort, int> _cursors = new Dictionary<ushort, int>();
        private readonly List<ScriptLine> _script = new List<ScriptLine>();
        private TcpListener _listener;
        private TcpClient _client;
        private bool _running;
        private int _addedLines;

        /// <summary>The bound port, once started.</summary>
        public int Port { get; private set; }

        /// <summary>Start flag written into frames sent to the client.</summary>
        public byte StartFlag { get; set; } = 1;

        /// <summary>UID written into frames sent to the client.</summary>
        public long Uid { get; set; }

        /// <summary>A copy of every request received so far, in arrival order.</summary>
        public IReadOnlyList<ReceivedFrame> Requests
        {
            get
            {
                lock (_lock)
                {
                    return _requests.ToArray();
                }
            }
        }

        /// <summary>Binds 127.0.0.1:port (0 = any free port) and starts accepting clients.</summary>
        public void Start(int port)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            _running = true;
            new Thread(AcceptLoop) { IsBackground = true, Name = "GameServer accept" }.Start();
        }

        public void Stop()
        {
            _running = false;
            _listener?.Stop();
            lock (_lock)
            {
                _client?.Close();
                _client = null;
                Monitor.PulseAll(_lock);
            }
        }

        /// <summary>Waits until a client is connected.</summary>
        public bool WaitForClient(int timeoutMs)
        {
            DateTime end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            lock (_lock)
            {
                while (_client == null)
                {
                    int left = (int)(end - DateTime.UtcNow).TotalMilliseconds;
                    if (left <= 0)
                    {
                        return false;
                    }
                    Monitor.Wait(_lock, left);
                }
                return true;
            }
        }

        /// <summary>
        /// Returns the first request with this id not yet returned by an earlier call, waiting for
        /// it to arrive; null on time-out.
        /// </summary>
        public ReceivedFrame WaitForRequest(ushort id, int timeoutMs)
        {
            DateTime end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            lock (_lock)
            {
                while (true)
                {
                    _cursors.TryGetValue(id, out int start);
                    for (int i = start; i < _requests.Count; i++)
                    {
                        if (_requests[i].Id == id)
                        {
                            _cursors[id] = i + 1;
                            return _requests[i];
                        }
                    }
                    _cursors[id] = _requests.Count;
                    int left = (int)(end - DateTime.UtcNow).TotalMilliseconds;
                    if (left <= 0)
                    {
                        return null;
                    }
                    Monitor.Wait(_lock, left);
                }
            }
        }

        /// <summary>
        /// Sends a frame to the current client. Fields are written by type: int, long, byte, bool,
        /// float, short, ushort, string (2-byte length + UTF-8), byte[] (raw).
        /// </summary>
        public void Send(ushort msgId, params object[] fields)
        {
            TcpClient client;
            lock (_lock)
            {
                client = _client;
            }
            if (client == null)
            {
                throw new InvalidOperationException("No client is connected.");
            }
            byte[] frame = BuildFrame(StartFlag, msgId, Uid, fields);
            lock (_sendLock)
            {
                client.GetStream().Write(frame, 0, frame.Length);
            }
            Console.WriteLine("[send] id=" + msgId + " body=" + Convert.ToHexString(frame, HeaderLength, frame.Length - HeaderLength));
        }

        /// <summary>Builds a whole frame, header and body.</summary>
        public static byte[] BuildFrame(byte flag, ushort id, long uid, params object[] fields)
        {
            MemoryStream body = new MemoryStream();
            foreach (object field in fields ?? new object[0])
            {
                WriteField(body, field);
            }
            int length = HeaderLength + (int)body.Length;
            if (length > ushort.MaxValue)
            {
                throw new InvalidOperationException("Frame of " + length + " bytes is too long.");
            }
            MemoryStream frame = new MemoryStream();
            frame.WriteByte(flag);
            WriteBigEndian(frame, (ulong)length, 2);
            WriteBigEndian(frame, id, 2);
            WriteBigEndian(frame, (ulong)uid, 8);
            body.WriteTo(frame);
            return frame.ToArray();
        }

        private static void WriteField(Stream s, object field)
        {
            switch (field)
            {
                case int v: WriteBigEndian(s, (ulong)(uint)v, 4); break;
                case long v: WriteBigEndian(s, (ulong)v, 8); break;
                case byte v: s.WriteByte(v); break;
                case bool v: s.WriteByte(v ? (byte)1 : (byte)0); break;
                case float v: WriteBigEndian(s, (ulong)(uint)BitConverter.SingleToInt32Bits(v), 4); break;
                case short v: WriteBigEndian(s, (ulong)(ushort)v, 2); break;
                case ushort v: WriteBigEndian(s, v, 2); break;
                case byte[] v: s.Write(v, 0, v.Length); break;
                case string v:
                    byte[] bytes = Encoding.UTF8.GetBytes(v);
                    WriteBigEndian(s, (ulong)bytes.Length, 2);
                    s.Write(bytes, 0, bytes.Length);
                    break;
                default:
                    throw new ArgumentException("Field type " + (field == null ? "null" : field.GetType().Name) + " is not supported.");
            }
        }

        private static void WriteBigEndian(Stream s, ulong value, int size)
        {
            for (int i = size - 1; i >= 0; i--)
            {
                s.WriteByte((byte)(value >> (8 * i)));
            }
        }

        #region Script

        /// <summary>Adds every line of a script file; see <see cref="AddScriptLine"/>.</summary>
        public void LoadScript(string path)
        {
            string[] lines = File.ReadAllLines(path);
            for (int i = 0; i < lines.Length; i++)
            {
                AddScriptLine(lines[i], i + 1);
            }
        }

        /// <summary>
        /// Adds one line: <c>on &lt;requestId|connect&gt; send &lt;messageId&gt; [type:value ...]</c>.
        /// Empty lines and lines starting with # are skipped. An error names the line as the
        /// count of lines added this way.
        /// </summary>
        public void AddScriptLine(string line)
        {
            AddScriptLine(line, Interlocked.Increment(ref _addedLines));
        }

        private void AddScriptLine(string line, int lineNumber)
        {
            ScriptLine parsed = ScriptLine.Parse(line, lineNumber);
            if (parsed != null)
            {
                lock (_script)
                {
                    _script.Add(parsed);
                }
            }
        }

        /// <summary>Sends, in script order, every message the script gives for this trigger.</summary>
        private void RunScript(int? requestId)
        {
            List<ScriptLine> lines;
            lock (_script)
            {
                lines = _script.FindAll(l => l.RequestId == requestId);
            }
            try
            {
                lines.ForEach(line => Send(line.MessageId, line.Fields));
            }
            catch (Exception e)
            {
                Console.WriteLine("[script] send failed: " + e.Message);
            }
        }

        #endregion

        #region Connection

        private void AcceptLoop()
        {
            while (_running)
            {
                TcpClient client;
                try
                {
                    client = _listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                client.NoDelay = true;
                Console.WriteLine("[conn] client " + client.Client.RemoteEndPoint + " connected");
                lock (_lock)
                {
                    _client = client;
                    Monitor.PulseAll(_lock);
                }
                new Thread(() => ReadLoop(client)) { IsBackground = true, Name = "GameServer read" }.Start();
                RunScript(null);
            }
        }

        private void ReadLoop(TcpClient client)
        {
            byte[] buffer = new byte[0];
            byte[] chunk = new byte[8192];
            try
            {
                NetworkStream stream = client.GetStream();
                int read;
                while ((read = stream.Read(chunk, 0, chunk.Length)) > 0)
                {
                    int old = buffer.Length;
                    Array.Resize(ref buffer, old + read);
                    Array.Copy(chunk, 0, buffer, old, read);
                    int used = 0;
                    while (buffer.Length - used >= 3)
                    {
                        int length = (buffer[used + 1] << 8) | buffer[used + 2];
                        if (length < HeaderLength)
                        {
                            throw new InvalidDataException("Frame length " + length + " is shorter than the header.");
                        }
                        if (buffer.Length - used < length)
                        {
                            break;
                        }
                        FrameReader header = new FrameReader(buffer[(used + 3)..(used + HeaderLength)]);
                        ReceivedFrame frame = new ReceivedFrame();
                        frame.StartFlag = buffer[used];
                        frame.Id = header.ReadUShort();
                        frame.Uid = header.ReadLong();
                        frame.Body = buffer[(used + HeaderLength)..(used + length)];
                        used += length;
                        Receive(frame);
                    }
                    buffer = buffer[used..];
                }
            }
            catch (Exception e)
            {
                if (_running)
                {
                    Console.WriteLine("[conn] read stopped: " + e.Message);
                }
            }
            Console.WriteLine("[conn] client closed");
            client.Close();
            lock (_lock)
            {
                if (_client == client)
                {
                    _client = null;
                }
            }
        }

        private void Receive(ReceivedFrame frame)
        {
            Console.WriteLine("[req] " + frame);
            lock (_lock)
            {
                _requests.Add(frame);
                Monitor.PulseAll(_lock);
            }
            RunScript(frame.Id);
        }

        #endregion
    }
}
