/*
 * JSON helpers over LitJson's JsonMapper, with byte overloads that pass through UTF-8 text.
 */
using UnityEngine;

using LitJson;

public class SerializeUtil
{
    private static string utf8ByteArrayToString(byte[] buffer)
    {
        // A default UTF8Encoding does not throw on invalid bytes; it replaces them with U+FFFD.
        System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();

        return encoding.GetString(buffer);
    }

    private static byte[] stringToUTF8ByteArray(string str)
    {
        System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();

        // GetBytes writes no byte order mark, so the buffer holds only the JSON text.
        return encoding.GetBytes(str);
    }

    public static T JsonDeserialize<T>(byte[] jsonBuffer)
    {
        string json = utf8ByteArrayToString(jsonBuffer);

        return JsonDeserialize<T>(json);
    }

    public static T JsonDeserialize<T>(string json)
    {
        return JsonMapper.ToObject<T>(json);
    }

    public static string JsonSerialize<T>(T obj)
    {
        return JsonMapper.ToJson(obj);
    }

    public static byte[] JsonSerializeToBuffer<T>(T obj)
    {
        string json = JsonMapper.ToJson(obj);

        return stringToUTF8ByteArray(json);
    }
}
