/*
 * Manages one TCP connection to the game server. ConnectServer connects asynchronously. Its
 * callback starts a background receive thread if the connect succeeded, and in every case queues
 * onComplete for the main loop. The receive thread gathers bytes, cuts out complete frames by
 * their big-endian length, turns each into a command through NetMessagePool and queues it. Send
 * failures, receive errors and deliberate closes all end in CloseSocket. The volatile _isClosed
 * flag shared by both threads lets its body run at most once.
 */
using System;
using System.Net.Sockets;
using System.Threading;

/// <summary>
/// 与游戏服务器的 TCP 连接：异步连接（完成回调在主循环上执行），发送请求帧，
/// 接收线程按帧切分服务器消息，生成对应的应答命令放入 NetMessagePool.S2CMessageQueue
/// </summary>
public class ClientNet
{
    #region field attribute

    /// <summary>
    /// 帧头长度：起始标记 1 + 总长度 2 + 协议号 2 + UID 8，全部大端
    /// </summary>
    private const int HeadLength = 13;

    private Socket _socket;
    private Thread _receiveThread;
    /// <summary>
    /// Written on one thread and read on the other, hence volatile.
    /// </summary>
    private volatile bool _isClosed;

    /// <summary>
    /// 在主线程上取得，接收线程只往其中放消息
    /// </summary>
    private readonly NetMessagePool _netMessagePool;

    #endregion

    public ClientNet()
    {
        _netMessagePool = GameSystem.Instance.NetworkProxy.NetMessagePool;
    }

    #region method

    /// <summary>
    /// 异步连接服务器，无论成功与否，onComplete 都会在主循环上被调用（用 IsConnected 判断结果）
    /// </summary>
    public void ConnectServer(string ip, int port, Action onComplete)
    {
        Logger.Log("连接服务器 " + ip + ":" + port);
        _socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        // Disables Nagle batching so small request frames go out at once.
        _socket.NoDelay = true;
        _socket.BeginConnect(ip, port, (result) =>
        {
            try
            {
                // Throws if the connect failed, which skips starting the receive thread;
                // onComplete is still queued below.
                _socket.EndConnect(result);
                _receiveThread = new Thread(receiveLoop);
                _receiveThread.IsBackground = true;
                _receiveThread.Name = "ClientNet receive";
                _receiveThread.Start();
            }
            catch (Exception ex)
            {
                Logger.LogError("连接服务器失败：" + ex.Message);
            }
            _netMessagePool.ConnectCallbackQueue.Enqueue(onComplete);
        }, null);
    }

    public bool IsConnected()
    {
        return !_isClosed && _socket != null && _socket.Connected;
    }

    /// <summary>
    /// 发送一帧请求，null（超长的请求）不发送
    /// </summary>
    public void C2S(byte[] data)
    {
        if (data == null)
        {
            return;
        }
        try
        {
            _socket.Send(data);
        }
        catch (Exception ex)
        {
            CloseSocket("发送失败：" + ex.Message, true);
        }
    }

    /// <summary>
    /// 关闭连接；isError 为 true 时是意外断开（按错误记录），否则是主动关闭
    /// </summary>
    public void CloseSocket(string reason, bool isError)
    {
        if (_isClosed)
        {
            return;
        }
        // Set before Close: closing makes a blocked Receive throw, and the resulting CloseSocket
        // call from the catch then returns at once.
        _isClosed = true;
        if (isError)
        {
            Logger.LogError("与服务器的连接断开：" + reason);
        }
        else
        {
            Logger.Log("关闭与服务器的连接：" + reason);
        }
        if (_socket != null)
        {
            _socket.Close();
        }
    }

    /// <summary>
    /// 接收线程：一帧最长 65535 字节，缓冲区总能放下一整帧
    /// </summary>
    private void receiveLoop()
    {
        byte[] buffer = new byte[ushort.MaxValue];
        int count = 0;
        try
        {
            while (!_isClosed)
            {
                // Reads into the free space after the count bytes already held.
                int read = _socket.Receive(buffer, count, buffer.Length - count, SocketFlags.None);
                // Zero bytes means the server closed its side.
                if (read <= 0)
                {
                    CloseSocket("服务器关闭了连接", true);
                    return;
                }
                count += read;
                int used = splitFrames(buffer, count);
                if (used > 0)
                {
                    // Moves the unfinished tail to the front. Example: count 100 and used 80
                    // leaves 20 bytes at index 0, and count becomes 20.
                    Buffer.BlockCopy(buffer, used, buffer, 0, count - used);
                    count -= used;
                }
            }
        }
        catch (Exception ex)
        {
            CloseSocket(ex.Message, true);
        }
    }

    /// <summary>
    /// 切出缓冲区中所有完整的帧，返回用掉的字节数
    /// </summary>
    private int splitFrames(byte[] buffer, int count)
    {
        int offset = 0;
        // Three bytes are needed before the length can be read.
        while (count - offset >= 3)
        {
            // The length covers the header. Example: bytes 0x00 0x20 give 32, so the body is 32 -
            // 13 = 19 bytes.
            int length = (buffer[offset + 1] << 8) | buffer[offset + 2];
            if (count - offset < length)
            {
                break;
            }
            // The protocol number sits at bytes 3 and 4; the UID bytes are skipped.
            ushort messageID = (ushort)((buffer[offset + 3] << 8) | buffer[offset + 4]);
            byte[] body = new byte[length - HeadLength];
            Buffer.BlockCopy(buffer, offset + HeadLength, body, 0, body.Length);
            enqueueMessage(messageID, body);
            offset += length;
        }
        return offset;
    }

    private void enqueueMessage(ushort messageID, byte[] body)
    {
        NetMessageCommand command = _netMessagePool.CreateCommand(messageID);
        if (command == null)
        {
            Logger.LogWarning("收到未注册的服务器消息 [" + messageID + "]，已丢弃");
            return;
        }
        command.SetData(messageID, body);
        _netMessagePool.S2CMessageQueue.Enqueue(command);
    }

    #endregion
}
