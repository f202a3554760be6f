// Stand-in for Unity's MonoBehaviour, coroutines, yield instructions and Time.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool _awoken;
        internal bool _started;
        internal List<Coroutine> _coroutines = new List<Coroutine>();
        internal List<EngineLoop.InvokeItem> _invokes = new List<EngineLoop.InvokeItem>();

        internal override void ResetEngineState()
        {
            _awoken = false;
            _started = false;
            _coroutines = new List<Coroutine>();
            _invokes = new List<EngineLoop.InvokeItem>();
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine(this, routine);
            _coroutines.Add(co);
            co.Step();
            return co;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in _coroutines) co.Stop();
        }

        public void Invoke(string methodName, float time)
        {
            _invokes.Add(new EngineLoop.InvokeItem { MethodName = methodName, At = Time.time + time, Rate = -1f });
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            _invokes.Add(new EngineLoop.InvokeItem { MethodName = methodName, At = Time.time + time, Rate = repeatRate });
        }

        public void CancelInvoke(string methodName)
        {
            _invokes.RemoveAll(i => i.MethodName == methodName);
        }

    }

    public class YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public void Reset() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Starts as true, so a coroutine that yields a newly made AsyncOperation counts it as
        /// finished at once. In Unity, isDone stays false until the operation completes.
        /// </summary>
        public bool isDone { get; internal set; } = true;
    }

    /// <summary>A running coroutine: a stack of enumerators, resumed by the player loop when what it waits for is done.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        internal readonly MonoBehaviour Owner;
        internal readonly IEnumerator Routine;
        internal object Waiting;
        internal float ResumeAt;
        internal int YieldFrame;
        internal bool Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            Routine = routine;
            _stack.Push(routine);
        }

        internal void Stop()
        {
            Done = true;
        }

        /// <summary>Runs the routine until it yields something to wait for or ends.</summary>
        internal void Step()
        {
            while (!Done)
            {
                IEnumerator top = _stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Done = true;
                    EngineLoop.Report(e);
                    return;
                }
                if (!moved)
                {
                    _stack.Pop();
                    if (_stack.Count == 0)
                    {
                        Done = true;
                        return;
                    }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested && !(current is CustomYieldInstruction))
                {
                    _stack.Push(nested);
                    continue;
                }
                Waiting = current;
                YieldFrame = Time.frameCount;
                if (current is WaitForSeconds w) ResumeAt = Time.time + w.Seconds;
                return;
            }
        }

        /// <summary>True when what the routine waits for is done, for the given phase of the frame.</summary>
        internal bool IsReady(EngineLoop.Phase phase)
        {
            object w = Waiting;
            if (w is WaitForEndOfFrame) return phase == EngineLoop.Phase.EndOfFrame;
            if (phase == EngineLoop.Phase.EndOfFrame) return false;
            if (w is WaitForFixedUpdate) return phase == EngineLoop.Phase.Fixed && YieldFrame < Time.frameCount;
            if (phase == EngineLoop.Phase.Fixed) return false;
            if (w is WaitForSeconds) return Time.time >= ResumeAt;
            if (w is Coroutine other) return other.Done;
            if (w is AsyncOperation op) return op.isDone;
            if (w is WWW www) return www.isDone;
            if (w is CustomYieldInstruction custom) return !custom.keepWaiting;
            return YieldFrame < Time.frameCount;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }

        public static float deltaTime { get; internal set; } = 1f / 30f;

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static int frameCount { get; internal set; }

    }
}
