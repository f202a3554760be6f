/*
 * Two static helpers for local files. EncodeFile XORs each byte with a repeating key, so applying
 * it twice returns the input. MD5Lib gives an uppercase hex MD5 digest of bytes or UTF-8 text.
 */
using System.Security.Cryptography;
using System.Text;

namespace FileEncodingLib
{
    /// <summary>
    /// 本地存档文件的加密：逐字节与密钥异或，加密与解密是同一操作
    /// </summary>
    public static class EncodeFile
    {
        private static readonly byte[] _key = Encoding.UTF8.GetBytes("TankFileXORKey");

        public static byte[] EncryptXORAll(byte[] buffer)
        {
            byte[] result = new byte[buffer.Length];
            for (int i = 0; i < buffer.Length; i++)
            {
                // Byte i uses key byte i mod key length, and the output is as long as the input.
                result[i] = (byte)(buffer[i] ^ _key[i % _key.Length]);
            }
            return result;
        }
    }

    /// <summary>
    /// MD5 摘要，大写十六进制
    /// </summary>
    public static class MD5Lib
    {
        public static string GetMD5FromString(string text)
        {
            return GetMD5FromBytes(Encoding.UTF8.GetBytes(text));
        }

        public static string GetMD5FromBytes(byte[] buffer)
        {
            using (MD5 md5 = MD5.Create())
            {
                StringBuilder builder = new StringBuilder();
                foreach (byte b in md5.ComputeHash(buffer))
                {
                    // X2 gives two uppercase hex digits per byte, so a 16-byte digest becomes 32
                    // characters.
                    builder.Append(b.ToString("X2"));
                }
                return builder.ToString();
            }
        }
    }
}
