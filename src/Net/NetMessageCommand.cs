/*
 * Base for server replies. The receive thread calls SetData with the body. The main loop then
 * calls ReadData, where a subclass pulls fields in wire order through the protected readers, and
 * then Execut. Every reader advances a shared position, so fields must be read in exactly the
 * order they were sent.
 */
using System;
using System.Text;

/// <summary>
/// 所有服务器应答命令的基类：持有消息体，按大端顺序读取字段（与 NetworkProxy 写请求的字节序相同）
/// 字符串为 2 字节长度 + UTF-8，bool 为 1 字节
/// </summary>
public abstract class NetMessageCommand
{
    #region field attribute

    private ushort _messageID;
    private byte[] _data;
    private int _position;

    /// <summary>
    /// 协议号
    /// </summary>
    public ushort MessageID
    {
        get { return _messageID; }
    }

    #endregion

    #region method

    /// <summary>
    /// 由接收线程在分帧后设置消息体（帧头已去掉）
    /// </summary>
    public void SetData(ushort messageID, byte[] data)
    {
        _messageID = messageID;
        _data = data;
        // Resetting the position makes reading start at the first body byte.
        _position = 0;
    }

    /// <summary>
    /// 基类不读取任何字段，子类在调用它的前后读取都一样
    /// </summary>
    public virtual void ReadData()
    {
    }

    public abstract bool Execut();

    protected byte ReadByte()
    {
        return _data[_position++];
    }

    protected bool ReadBool()
    {
        return ReadByte() != 0;
    }

    protected short ReadShort()
    {
        // Example: bytes 0x01 0x02 give 258.
        short value = (short)((_data[_position] << 8) | _data[_position + 1]);
        _position += 2;
        return value;
    }

    protected int ReadInt()
    {
        int value = (_data[_position] << 24) | (_data[_position + 1] << 16) | (_data[_position + 2] << 8) | _data[_position + 3];
        _position += 4;
        return value;
    }

    protected long ReadLong()
    {
        // Both halves are cast to uint before widening. Without this, a negative low half would
        // fill the upper 32 bits with ones.
        long high = (uint)ReadInt();
        long low = (uint)ReadInt();
        return (high << 32) | low;
    }

    protected float ReadFloat()
    {
        // Reinterprets the four bytes as an IEEE float without converting the value.
        return BitConverter.Int32BitsToSingle(ReadInt());
    }

    protected string ReadString()
    {
        // The cast to ushort keeps long strings positive; bytes 0x80 0x00 give 32768 instead of
        // -32768.
        int length = (ushort)ReadShort();
        string value = Encoding.UTF8.GetString(_data, _position, length);
        _position += length;
        return value;
    }

    #endregion
}
