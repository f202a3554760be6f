// Stand-in for the game's servers: one request frame as the client sent it, and a big-endian
// reader for its body. It computes nothing of the game.
using System;
using System.Text;

namespace GameServer
{
    /// <summary>
    /// A frame received from the client: header fields and the body that followed them.
    /// </summary>
    public class ReceivedFrame
    {
        public byte StartFlag;
        public ushort Id;
        public long Uid;
        public byte[] Body;

        /// <summary>
        /// A reader over the body, reading fields in the order the client wrote them.
        /// </summary>
        public FrameReader BodyReader()
        {
            return new FrameReader(Body);
        }

        public override string ToString()
        {
            return "id=" + Id + " uid=" + Uid + " flag=" + StartFlag + " body=" + Convert.ToHexString(Body);
        }
    }

    /// <summary>
    /// Reads big-endian fields from a byte array; strings are a 2-byte byte length and UTF-8 bytes.
    /// </summary>
    public class FrameReader
    {
        private readonly byte[] _data;
        private int _position;

        public FrameReader(byte[] data)
        {
            _data = data ?? new byte[0];
        }

        /// <summary>Bytes not read yet.</summary>
        public int Remaining
        {
            get { return _data.Length - _position; }
        }

        public byte ReadByte()
        {
            return Take(1)[0];
        }

        public ushort ReadUShort()
        {
            byte[] b = Take(2);
            return (ushort)((b[0] << 8) | b[1]);
        }

        public int ReadInt()
        {
            byte[] b = Take(4);
            return (b[0] << 24) | (b[1] << 16) | (b[2] << 8) | b[3];
        }

        public float ReadFloat()
        {
            return BitConverter.Int32BitsToSingle(ReadInt());
        }

        public long ReadLong()
        {
            long high = (uint)ReadInt();
            long low = (uint)ReadInt();
            return (high << 32) | low;
        }

        public string ReadString()
        {
            int length = ReadUShort();
            return Encoding.UTF8.GetString(Take(length));
        }

        private byte[] Take(int count)
        {
            if (count > Remaining)
            {
                throw new InvalidOperationException("Frame body has " + Remaining + " bytes left, " + count + " wanted.");
            }
            byte[] result = new byte[count];
            Array.Copy(_data, _position, result, 0, count);
            _position += count;
            return result;
        }
    }
}
