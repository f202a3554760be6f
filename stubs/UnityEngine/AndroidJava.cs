// Stand-in for Unity's AndroidJavaClass/AndroidJavaObject, i.e. the Java side of the channel SDKs
// (sign-in and billing are not rebuilt): every GetStatic/Call is recorded in AndroidJavaObject.Calls
// for the host and tests to read; GetSDKPlatformID answers the channel set in
// AndroidJavaObject.SDKPlatformID; every other call returns the default of its type. The sign-in is
// played: on the frame after BeginLoginPlatform (or ChangeAccount) Java's UnitySendMessage calls
// reach the listener's OnGet… setters and OnPlatformLoginComplate with stand-in values. Other Java
// callbacks are played by the host or a test calling the listener's public methods; nothing here
// ever reports a payment as done.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>One recorded call into Java: the class (or object) it went to, the method or field, the arguments.</summary>
    public sealed class AndroidJavaCall
    {
        public AndroidJavaCall(string className, string method, object[] args)
        {
            ClassName = className;
            Method = method;
            Args = args ?? new object[0];
        }

        public string ClassName { get; private set; }
        public string Method { get; private set; }
        public object[] Args { get; private set; }

        public override string ToString()
        {
            return ClassName + "." + Method + "(" + string.Join(", ", Args) + ")";
        }
    }

    public class AndroidJavaObject
    {
        private static readonly List<AndroidJavaCall> _calls = new List<AndroidJavaCall>();
        private readonly string _className;

        /// <summary>The boot scene object that carries the channel listener: Java's UnitySendMessage calls go to it by name.</summary>
        public const string ListenerObjectName = "ExternalInteractionController";

        static AndroidJavaObject()
        {
            EngineLoop.OnReset += () =>
            {
                lock (_calls) _calls.Clear();
                SDKPlatformID = 0;
            };
        }

        public AndroidJavaObject(string className)
        {
            _className = className;
        }

        /// <summary>The channel id that the activity's GetSDKPlatformID answers; set by the host or a test (0 after EngineLoop.Reset).</summary>
        public static int SDKPlatformID { get; set; }

        /// <summary>Every call made into Java so far, in order (cleared by EngineLoop.Reset).</summary>
        public static List<AndroidJavaCall> Calls
        {
            get
            {
                lock (_calls) return new List<AndroidJavaCall>(_calls);
            }
        }

        /// <summary>The recorded calls of one method, in order.</summary>
        public static List<AndroidJavaCall> CallsOf(string method)
        {
            return Calls.FindAll(c => c.Method == method);
        }

        protected void Record(string method, object[] args)
        {
            lock (_calls) _calls.Add(new AndroidJavaCall(_className, method, args));
            Debug.Log("Java call " + _className + "." + method);
        }

        public void Call(string methodName, params object[] args)
        {
            Record(methodName, args);
            if (methodName == "BeginLoginPlatform" || methodName == "ChangeAccount")
            {
                EngineLoop.RunNextFrame(PlaySignIn);
            }
        }

        /// <summary>
        /// The channel's sign-in as Java's UnitySendMessage reports it, to the listener's object by
        /// name: each OnGet… setter of the listener gets "sdk-" and the rest of its name (OnGetUid
        /// gets "sdk-Uid"), then OnPlatformLoginComplate gets "sdk-token".
        /// </summary>
        private static void PlaySignIn()
        {
            GameObject listener = null;
            foreach (GameObject root in EngineLoop.SceneRoots())
            {
                foreach (Transform t in root.GetComponentsInChildren<Transform>())
                {
                    if (t.name == ListenerObjectName) listener = t.gameObject;
                }
            }
            if (listener == null) return;
            var setters = new SortedSet<string>(StringComparer.Ordinal);
            foreach (MonoBehaviour script in listener.GetComponents<MonoBehaviour>())
            {
                foreach (MethodInfo m in script.GetType().GetMethods())
                {
                    ParameterInfo[] p = m.GetParameters();
                    if (m.Name.StartsWith("OnGet") && p.Length == 1 && p[0].ParameterType == typeof(string)) setters.Add(m.Name);
                }
            }
            foreach (string setter in setters) listener.SendMessage(setter, "sdk-" + setter.Substring(5), SendMessageOptions.DontRequireReceiver);
            listener.SendMessage("OnPlatformLoginComplate", "sdk-token", SendMessageOptions.DontRequireReceiver);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Record(methodName, args);
            if (methodName == "GetSDKPlatformID" && typeof(T) == typeof(int))
            {
                return (T)(object)SDKPlatformID;
            }
            return default(T);
        }

        public T GetStatic<T>(string fieldName)
        {
            Record(fieldName, null);
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(_className + "." + fieldName);
            }
            return default(T);
        }

        /// <summary>No JNI here: native plugins get a null pointer.</summary>
        public IntPtr GetRawObject()
        {
            return IntPtr.Zero;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
