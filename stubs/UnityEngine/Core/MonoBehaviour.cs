// Stand-in for Unity's MonoBehaviour, coroutines, yield instructions, Invoke and Time:
// part of the UnityEngine stand-in assembly, written for this project; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Coroutines keep a stack of enumerators: Begin steps a new one at once to its first yield,
    /// and a nested IEnumerator is pushed and run inline. Ready tells, per frame phase, whether the
    /// current yield is satisfied; most yields wait at least until a later frame's Update, and Step
    /// then runs on to the next yield. Invoke is InvokeRepeating with rate -1 and only queues a
    /// record. Time reads static fields, giving fixed values while inFixed is set.
    /// </summary>
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }
    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;
        public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting { get { return Time.realtimeSinceStartup < until; } }
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return !predicate(); } }
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return predicate(); } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        internal readonly string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingOn;
        internal float resumeAt;
        internal int yieldFrame, yieldFixedStep;
        internal bool done;
        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner; root = routine; this.methodName = methodName; stack.Push(routine);
        }

        // Whether the current yield lets the routine go on at this phase of the frame.
        internal bool Ready(Engine.Phase phase)
        {
            switch (waitingOn)
            {
                case WaitForEndOfFrame _: return phase == Engine.Phase.EndOfFrame;
                case WaitForFixedUpdate _: return phase == Engine.Phase.Fixed && Engine.fixedSteps > yieldFixedStep;
            }
            if (phase != Engine.Phase.Update || Time.frames <= yieldFrame) return false;
            switch (waitingOn)
            {
                case WaitForSeconds _: return Time.time >= resumeAt;
                case Coroutine c: return c.done;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        // Runs the routine up to its next yield.
        internal void Step()
        {
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); done = true; break; }
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) done = true;
                    continue;
                }
                object y = top.Current;
                waitingOn = y;
                yieldFrame = Time.frames; yieldFixedStep = Engine.fixedSteps;
                if (y is WaitForSeconds w) resumeAt = Time.time + w.seconds;
                else if (y is IEnumerator nested) { stack.Push(nested); continue; }
                break;
            }
            if (done) owner.coroutines.Remove(this);
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal readonly List<Engine.Invocation> invocations = new List<Engine.Invocation>();

        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Begin(routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Messages.Find(GetType(), methodName, value);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            return Begin((IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }), methodName);
        }
        Coroutine Begin(IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine, methodName);
            coroutines.Add(c);
            c.Step();
            return c;
        }
        public void StopCoroutine(string methodName) { Stop(c => c.methodName == methodName); }
        public void StopCoroutine(IEnumerator routine) { Stop(c => c.root == routine); }
        public void StopCoroutine(Coroutine routine) { Stop(c => c == routine); }
        public void StopAllCoroutines() { Stop(c => true); }
        void Stop(Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in coroutines.Where(which).ToList()) { c.done = true; coroutines.Remove(c); }
        }

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            invocations.Add(new Engine.Invocation { method = methodName, at = Time.time + time, rate = repeatRate });
        }
        public void CancelInvoke() { invocations.Clear(); }
        public void CancelInvoke(string methodName) { invocations.RemoveAll(i => i.method == methodName); }
        public bool IsInvoking(string methodName) { return invocations.Any(i => i.method == methodName); }
        public bool IsInvoking() { return invocations.Count > 0; }
    }

    public static class Time
    {
        internal static float scaledTime, fixedTimeValue, unscaled, delta = 0.02f, fixedDelta = 0.02f, realtime;
        internal static bool inFixed;
        internal static int frames;
        public static float time { get { return inFixed ? fixedTimeValue : scaledTime; } }
        public static float deltaTime { get { return inFixed ? fixedDelta : delta; } }
        public static float fixedDeltaTime { get { return fixedDelta; } set { fixedDelta = value; } }
        public static float unscaledTime { get { return unscaled; } }
        public static float unscaledDeltaTime { get { return delta; } }
        /// <summary>
        /// Unlike Unity, which reads real elapsed time, this stub returns a stored field, so
        /// WaitForSecondsRealtime waits only on that field.
        /// </summary>
        public static float realtimeSinceStartup { get { return realtime; } }
        public static int frameCount { get { return frames; } }
    }
}
