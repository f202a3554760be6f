// Stand-in for Unity's player loop. Not a Unity type: the host program and the tests tick it frame by
// frame. One frame: the actions queued for it (messages from Java), Start of new behaviours,
// FixedUpdate, Update, coroutines and Invoke, LateUpdate, OnGUI, end-of-frame coroutines, then the
// deferred Destroy calls (OnDisable, OnDestroy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public enum Phase
        {
            Fixed,
            Update,
            EndOfFrame
        }

        internal class InvokeItem
        {
            public string MethodName;
            public float At;
            public float Rate;
        }

        private static readonly List<GameObject> _objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        private static readonly List<KeyValuePair<Object, float>> _destroyQueue = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();
        private static readonly List<Exception> _errors = new List<Exception>();
        private static readonly List<Action> _nextFrame = new List<Action>();

        internal static readonly Stopwatch Clock = Stopwatch.StartNew();

        /// <summary>Raised by Reset so that the other parts of the stand-in drop their state too.</summary>
        public static event Action OnReset;

        /// <summary>Set by Application.Quit; the host stops its loop on it.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Exceptions thrown by scripts during frames: Unity logs them and goes on.</summary>
        public static List<Exception> Errors
        {
            get { lock (_errors) return new List<Exception>(_errors); }
        }

        public static float FrameDelta
        {
            get { return Time.deltaTime; }
            set { Time.deltaTime = value; }
        }

        #region ticking

        public static void Tick()
        {
            Time.frameCount++;
            // Unity measures each frame's real duration; here time advances by the deltaTime the
            // host sets through FrameDelta, however long the frame takes.
            Time.time += Time.deltaTime;

            Action[] queued = _nextFrame.ToArray();
            _nextFrame.Clear();
            foreach (Action action in queued) action();

            foreach (MonoBehaviour mb in _behaviours.ToArray())
            {
                if (mb._destroyed || mb._started || !mb._awoken || !mb.isActiveAndEnabled) continue;
                mb._started = true;
                object result = Call(mb, "Start");
                if (result is IEnumerator routine) mb.StartCoroutine(routine);
            }

            MonoBehaviour[] live = _behaviours.ToArray();
            RunCoroutines(live, Phase.Fixed);
            // FixedUpdate runs exactly once per frame, where Unity runs it zero or more times per
            // frame on a fixed time step. Fixed-phase coroutines resume before it here, where
            // Unity resumes them after it.
            Each(live, "FixedUpdate");
            Each(live, "Update");
            RunCoroutines(live, Phase.Update);
            RunInvokes(live);
            Each(live, "LateUpdate");
            // Unity calls OnGUI several times a frame, once per GUI event; here it runs once per
            // frame.
            Each(live, "OnGUI");
            GUI.EndFrame();
            RunCoroutines(live, Phase.EndOfFrame);
            RunDestroyQueue();
        }

        /// <summary>Runs the action at the start of the next frame, on the main loop (as messages from Java reach the scripts).</summary>
        internal static void RunNextFrame(Action action)
        {
            _nextFrame.Add(action);
        }

        public static void Tick(int frames)
        {
            for (int i = 0; i < frames; i++) Tick();
        }

        /// <summary>Ticks until the condition holds, for at most maxFrames frames and timeoutMs of real time; a short sleep between frames lets the socket and web threads work.</summary>
        public static bool TickUntil(Func<bool> condition, int maxFrames = 3000, int timeoutMs = 15000)
        {
            var watch = Stopwatch.StartNew();
            for (int i = 0; i < maxFrames && watch.ElapsedMilliseconds < timeoutMs; i++)
            {
                if (condition()) return true;
                Tick();
                Thread.Sleep(1);
            }
            return condition();
        }

        /// <summary>Runs frames until Application.Quit or the frame limit, paced at the target frame rate. Returns the frames run.</summary>
        public static int Run(int maxFrames)
        {
            int frames = 0;
            while (!QuitRequested && (maxFrames <= 0 || frames < maxFrames))
            {
                long begin = Clock.ElapsedMilliseconds;
                Tick();
                frames++;
                int rate = Application.targetFrameRate > 0 ? Application.targetFrameRate : 30;
                long wait = 1000 / rate - (Clock.ElapsedMilliseconds - begin);
                if (wait > 0) Thread.Sleep((int)wait);
            }
            foreach (GameObject root in SceneRoots()) root.BroadcastMessage("OnApplicationQuit", SendMessageOptions.DontRequireReceiver);
            return frames;
        }

        /// <summary>Destroys every object and sets time back to zero, so that each test starts from an empty scene.</summary>
        public static void Reset()
        {
            foreach (GameObject root in SceneRoots())
            {
                DestroyNow(root);
            }
            _objects.Clear();
            _behaviours.Clear();
            _destroyQueue.Clear();
            _nextFrame.Clear();
            lock (_errors) _errors.Clear();
            Time.time = 0f;
            Time.frameCount = 0;
            QuitRequested = false;
            if (OnReset != null) OnReset();
        }

        public static List<GameObject> SceneRoots()
        {
            var roots = new List<GameObject>();
            foreach (GameObject go in _objects)
            {
                if (!go._destroyed && !go._isAsset && go.transform.parent == null) roots.Add(go);
            }
            return roots;
        }

        private static void Each(MonoBehaviour[] live, string message)
        {
            foreach (MonoBehaviour mb in live)
            {
                if (!mb._destroyed && mb._started && mb.isActiveAndEnabled) Call(mb, message);
            }
        }

        private static void RunCoroutines(MonoBehaviour[] live, Phase phase)
        {
            foreach (MonoBehaviour mb in live)
            {
                if (mb._destroyed || mb._coroutines.Count == 0) continue;
                foreach (Coroutine co in mb._coroutines.ToArray())
                {
                    if (!co.Done && co.IsReady(phase)) co.Step();
                }
                mb._coroutines.RemoveAll(c => c.Done);
            }
        }

        private static void RunInvokes(MonoBehaviour[] live)
        {
            foreach (MonoBehaviour mb in live)
            {
                if (mb._destroyed || mb._invokes.Count == 0 || !mb.gameObject.activeInHierarchy) continue;
                foreach (InvokeItem item in mb._invokes.ToArray())
                {
                    if (item.At > Time.time || !mb._invokes.Contains(item)) continue;
                    if (item.Rate < 0f) mb._invokes.Remove(item);
                    else item.At += Math.Max(item.Rate, Time.deltaTime);
                    Call(mb, item.MethodName);
                }
            }
        }

        private static void RunDestroyQueue()
        {
            foreach (KeyValuePair<Object, float> item in _destroyQueue.ToArray())
            {
                if (item.Value > Time.time) continue;
                _destroyQueue.Remove(item);
                DestroyNow(item.Key);
            }
        }

        #endregion

        #region lifecycle

        internal static void Register(GameObject go)
        {
            _objects.Add(go);
        }

        internal static void OnComponentAdded(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            _behaviours.Add(mb);
            if (mb.gameObject.activeInHierarchy) Awaken(mb);
        }

        private static void Awaken(MonoBehaviour mb)
        {
            if (!mb._awoken)
            {
                mb._awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabled && !mb._destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
        }

        internal static void OnActiveChanged(GameObject go, bool active)
        {
            foreach (Component c in go._components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb._destroyed) continue;
                if (active)
                {
                    if (!_behaviours.Contains(mb)) _behaviours.Add(mb);
                    Awaken(mb);
                }
                else if (mb._awoken)
                {
                    if (mb.enabled) Call(mb, "OnDisable");
                    mb.StopAllCoroutines();
                }
            }
            foreach (Transform child in go.transform)
            {
                if (child.gameObject._activeSelf) OnActiveChanged(child.gameObject, active);
            }
        }

        internal static void OnEnabledChanged(Behaviour b, bool enabled)
        {
            if (b is MonoBehaviour mb && mb._awoken && mb.gameObject != null && mb.gameObject.activeInHierarchy)
            {
                Call(mb, enabled ? "OnEnable" : "OnDisable");
            }
        }

        internal static void ScheduleDestroy(Object obj, float at)
        {
            _destroyQueue.Add(new KeyValuePair<Object, float>(obj, at));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) OnActiveChanged(go, false);
                DestroyTree(go);
                go.transform.SetParentQuiet(null);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb._awoken && mb.isActiveAndEnabled) Call(mb, "OnDisable");
                    if (mb._awoken) Call(mb, "OnDestroy");
                    mb.StopAllCoroutines();
                    _behaviours.Remove(mb);
                }
                c._destroyed = true;
                c.gameObject._components.Remove(c);
            }
            else
            {
                obj._destroyed = true;
            }
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform)
            {
                DestroyTree(child.gameObject);
            }
            foreach (Component c in go._components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb._awoken) Call(mb, "OnDestroy");
                    mb.StopAllCoroutines();
                    _behaviours.Remove(mb);
                }
                c._destroyed = true;
            }
            go._destroyed = true;
            _objects.Remove(go);
        }

        #endregion

        #region messages

        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            string key = type.FullName + ":" + name + ":" + parameters;
            lock (_methods)
            {
                if (_methods.TryGetValue(key, out MethodInfo found)) return found;
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name && m.GetParameters().Length == parameters && !m.IsGenericMethodDefinition)
                        {
                            found = m;
                            break;
                        }
                    }
                    if (found != null) break;
                }
                _methods[key] = found;
                return found;
            }
        }

        private static object Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, 0);
            return m == null ? null : Invoke(m, mb, null);
        }

        /// <summary>Calls a message method with no argument, or with the one given; true when the component has it.</summary>
        internal static bool CallMessage(Component c, string name, object value, bool allowNoArgument)
        {
            MethodInfo m = FindMethod(c.GetType(), name, 1);
            if (m != null)
            {
                Invoke(m, c, new[] { value });
                return true;
            }
            m = FindMethod(c.GetType(), name, 0);
            if (m == null) return false;
            Invoke(m, c, null);
            return true;
        }

        private static object Invoke(MethodInfo m, object target, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException ?? e);
                return null;
            }
        }

        internal static void Report(Exception e)
        {
            lock (_errors) _errors.Add(e);
            Debug.LogException(e);
        }

        #endregion
    }
}
