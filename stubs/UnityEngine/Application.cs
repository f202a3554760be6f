// Stand-in for Unity's Application, Debug, PlayerPrefs (kept in a file under persistentDataPath),
// SystemInfo (read from this machine) and the attributes that scripts carry.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Icelandic = 19, Indonesian, Italian,
        Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian,
        SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese,
        ChineseSimplified, ChineseTraditional, Unknown
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        private static string _persistentDataPath;
        private static readonly List<string> _openedUrls = new List<string>();

        private static LogCallback _logCallbackThreaded;

        /// <summary>Set by the host; Android by default, so that the channel-SDK path runs.</summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;

        /// <summary>
        /// Unity's persistentDataPath is read-only and set by the platform; here it defaults to a
        /// PersistentData folder under the working directory, is created on each read, and may be
        /// set.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                if (_persistentDataPath == null)
                {
                    _persistentDataPath = Path.Combine(Directory.GetCurrentDirectory(), "PersistentData");
                }
                Directory.CreateDirectory(_persistentDataPath);
                return _persistentDataPath;
            }
            set
            {
                // Setting the path drops the loaded PlayerPrefs, so the next read takes
                // PlayerPrefs.json from the new folder.
                _persistentDataPath = value;
                PlayerPrefs.Unload();
            }
        }

        public static string streamingAssetsPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        public static int targetFrameRate { get; set; } = 30;

        /// <summary>
        /// Unity reads the device's language into a read-only value; here it may be set and starts
        /// as Chinese.
        /// </summary>
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.Chinese;

        /// <summary>The URLs that OpenURL was asked to open, for the host and tests to read.</summary>
        public static List<string> OpenedUrls
        {
            get { return _openedUrls; }
        }

        public static void OpenURL(string url)
        {
            // Unlike Unity, which hands the URL to the system, this only records and logs it.
            _openedUrls.Add(url);
            Debug.Log("OpenURL " + url);
        }

        public static void Quit()
        {
            // Unlike Unity, which ends the player, this only sets EngineLoop.QuitRequested, which
            // EngineLoop.Run checks before each frame.
            EngineLoop.QuitRequested = true;
        }

        /// <summary>Sets the one log callback, as Unity 4 does; null removes it.</summary>
        public static void RegisterLogCallbackThreaded(LogCallback handler)
        {
            _logCallbackThreaded = handler;
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback callback = _logCallbackThreaded;
            if (callback != null) callback(condition, stackTrace, type);
        }
    }

    public static class Debug
    {
        /// <summary>Whether logs are printed on the console as well as handed to the log callbacks.</summary>
        public static bool WriteToConsole { get; set; } = true;

        public static void Log(object message)
        {
            Write(message, LogType.Log);
        }

        public static void LogWarning(object message)
        {
            Write(message, LogType.Warning);
        }

        public static void LogError(object message)
        {
            Write(message, LogType.Error);
        }

        public static void LogException(Exception exception)
        {
            Write(exception.GetType().Name + ": " + exception.Message, LogType.Exception, exception.StackTrace);
        }

        private static void Write(object message, LogType type, string stackTrace = null)
        {
            string text = message == null ? "Null" : message.ToString();
            if (WriteToConsole)
            {
                (type == LogType.Log ? Console.Out : Console.Error).WriteLine("[" + type + "] " + text);
            }
            Application.RaiseLog(text, stackTrace ?? Environment.StackTrace, type);
        }
    }

    public static class StackTraceUtility
    {
        public static string ExtractStringFromException(object exception)
        {
            return exception is Exception e ? e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace : "";
        }

    }

    /// <summary>Kept as JSON in PlayerPrefs.json under persistentDataPath, written on every change.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> _values;
        private static readonly object _lock = new object();

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        internal static void Unload()
        {
            lock (_lock) _values = null;
        }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (_values == null)
                {
                    string path = FilePath;
                    _values = File.Exists(path)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path, Encoding.UTF8))
                        : new Dictionary<string, string>();
                }
                return _values;
            }
        }

        private static string Get(string key)
        {
            lock (_lock) return Values.TryGetValue(key, out string v) ? v : null;
        }

        private static void Set(string key, string value)
        {
            lock (_lock)
            {
                Values[key] = value;
                Save();
            }
        }

        public static void Save()
        {
            lock (_lock)
            {
                if (_values != null) File.WriteAllText(FilePath, JsonSerializer.Serialize(_values), Encoding.UTF8);
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string v = Get(key);
            return v != null && int.TryParse(v, out int i) ? i : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value.ToString());
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Get(key) ?? defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Set(key, value ?? "");
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            // Unity derives this from the device; here it is the machine name and the user name
            // joined by a dash.
            get { return Environment.MachineName + "-" + Environment.UserName; }
        }

    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

}
