// Stand-in for Unity: the player loop, Time and coroutines; the host steps frames by hand (StandIn.Frame) instead of a native loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal static float scaledTime, unscaledTimeValue, frameDelta, fixedTimeValue;
        internal static bool inFixedStep;
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float deltaTime => inFixedStep ? fixedDeltaTime : frameDelta;
        public static float time => inFixedStep ? fixedTimeValue : scaledTime;
        /// <summary>
        /// This clock advances only by the dt the host passes to Frame, not by wall-clock time as
        /// in Unity.
        /// </summary>
        public static float realtimeSinceStartup => unscaledTimeValue;
        /// <summary>
        /// frameCount is internal here, while Unity's Time.frameCount is public.
        /// </summary>
        internal static int frameCount;

        internal static void Reset()
        {
            scaledTime = unscaledTimeValue = frameDelta = fixedTimeValue = 0;
            inFixedStep = false; timeScale = 1f; fixedDeltaTime = 0.02f; frameCount = 0;
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float seconds;
        float until = -1f;
        public WaitForSecondsRealtime(float time) { seconds = time; }
        // The clock starts at the first check (the yield) and rewinds when done, so one instance can be yielded again.
        public override bool keepWaiting
        {
            get
            {
                if (until < 0) until = Time.realtimeSinceStartup + seconds;
                if (Time.realtimeSinceStartup < until) return true;
                until = -1f;
                return false;
            }
        }
    }
    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// The operation is always done and isDone is internal in this stub, while Unity's public
        /// isDone reports the operation's real progress.
        /// </summary>
        internal virtual bool isDone => true;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal int yieldFrame;
        internal object wait;
        internal float waitUntil;
        internal int fixedStepsAtYield;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }
        internal void Stop() { done = true; stack.Clear(); }

        bool Ready(bool fixedPhase)
        {
            switch (wait)
            {
                case WaitForFixedUpdate _: return fixedPhase && Loop.fixedSteps > fixedStepsAtYield;
                case WaitForSeconds _: return !fixedPhase && Time.frameCount > yieldFrame && Time.scaledTime >= waitUntil;
                case AsyncOperation op: return !fixedPhase && op.isDone;
                case Coroutine other: return !fixedPhase && other.done;
                case IEnumerator custom: return !fixedPhase && Time.frameCount > yieldFrame && !custom.MoveNext();
                default: return !fixedPhase && Time.frameCount > yieldFrame;
            }
        }

        internal void TryResume(bool fixedPhase)
        {
            if (done) return;
            if (!Object.Alive(owner) || !owner.gameObject.activeInHierarchy) { Stop(); return; }
            if (Ready(fixedPhase)) Step();
        }

        // Runs the routine up to its next yield; nested enumerators run in place.
        internal void Step()
        {
            while (!done && stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Stop(); return; }
                if (done) return;
                if (!more) { stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { stack.Push(nested); continue; }
                if (y is Coroutine c && c.done) continue;
                wait = y;
                yieldFrame = Time.frameCount;
                fixedStepsAtYield = Loop.fixedSteps;
                if (y is WaitForSeconds ws) waitUntil = Time.scaledTime + ws.seconds;
                if (y is CustomYieldInstruction custom && !custom.MoveNext()) continue;
                return;
            }
            done = true;
        }
    }

    internal static class Loop
    {
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float due)> Pending = new List<(Object, float)>();
        internal static int fixedSteps;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine(owner, routine);
            Coroutines.Add(co);
            co.Step();
            return co;
        }

        internal static void StopCoroutinesOf(MonoBehaviour mb)
        {
            foreach (Coroutine c in Coroutines) if (ReferenceEquals(c.owner, mb)) c.Stop();
        }
        internal static void StopCoroutinesOf(GameObject g)
        {
            foreach (Coroutine c in Coroutines) if (ReferenceEquals(c.owner.gameObject, g)) c.Stop();
        }

        internal static void ScheduleDestroy(Object obj, float due) => Pending.Add((obj, due));

        static IEnumerable<MonoBehaviour> Running() => Behaviours.Where(b => b.running).ToArray();

        static void Call(string message, bool needStarted)
        {
            foreach (MonoBehaviour b in Running())
                if (b.running && (!needStarted || b.started) && Messages.Has(b, message)) Messages.Send(b, message);
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour b in Running())
                if (b.running && !b.started) { b.started = true; Messages.Send(b, "Start"); }
        }

        static void ResumeCoroutines(bool fixedPhase)
        {
            foreach (Coroutine c in Coroutines.ToArray()) c.TryResume(fixedPhase);
            Coroutines.RemoveAll(c => c.done);
        }

        internal static void Frame(float dt)
        {
            Time.frameCount++;
            Time.unscaledTimeValue += dt;
            Time.frameDelta = dt * Time.timeScale;
            Time.scaledTime += Time.frameDelta;
            Input.BeginFrame();

            RunStarts();
            // Catch-up has no cap here: a large dt runs as many fixed steps as fit, whereas Unity
            // clamps the frame's time with Time.maximumDeltaTime.
            while (Time.fixedDeltaTime > 0 && Time.fixedTimeValue + Time.fixedDeltaTime <= Time.scaledTime + 1e-6f)
            {
                Time.fixedTimeValue += Time.fixedDeltaTime;
                Time.inFixedStep = true;
                try
                {
                    Call("FixedUpdate", true);
                    Physics.Step(Time.fixedDeltaTime);
                    fixedSteps++;
                    ResumeCoroutines(true);
                }
                finally { Time.inFixedStep = false; }
            }
            RunStarts();
            Call("Update", true);
            ResumeCoroutines(false);
            Call("LateUpdate", true);
            FlushDestroys();
        }

        // Destroys whatever is due; destroys requested by OnDestroy/OnDisable in the same pass are done too.
        static void FlushDestroys()
        {
            for (int guard = 0; guard < 100; guard++)
            {
                var due = Pending.Where(p => p.due <= Time.scaledTime + 1e-6f).ToList();
                if (due.Count == 0) return;
                Pending.RemoveAll(p => due.Contains(p));
                foreach (var p in due) DestroyNow(p.obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.Alive(obj)) return;
            switch (obj)
            {
                case GameObject go:
                    List<GameObject> tree = GameObject.Subtree(go, true);
                    foreach (GameObject g in tree)
                        foreach (Component c in g.components.ToArray())
                            if (c is Behaviour b && b.running) { b.running = false; Messages.Send(b, "OnDisable"); }
                    foreach (GameObject g in tree)
                        foreach (Component c in g.components.ToArray()) c.Destroyed();
                    foreach (GameObject g in tree)
                    {
                        StopCoroutinesOf(g);
                        g.destroyed = true;
                        foreach (Component c in g.components) { c.destroyed = true; if (c is MonoBehaviour mb) Behaviours.Remove(mb); }
                        GameObject.Live.Remove(g);
                    }
                    go.transform.Attach(null);
                    break;
                case Transform _:
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    break;
                case Component comp:
                    comp.Destroyed();
                    if (comp is MonoBehaviour m) { StopCoroutinesOf(m); Behaviours.Remove(m); }
                    comp.gameObject.components.Remove(comp);
                    break;
                default:
                    obj.destroyed = true;
                    break;
            }
        }

        internal static void Reset()
        {
            foreach (GameObject g in GameObject.Live.Where(g => g.transform.parent is null).ToArray()) DestroyNow(g);
            foreach (GameObject g in GameObject.Live.ToArray()) DestroyNow(g);
            GameObject.Live.Clear();
            Behaviours.Clear();
            Coroutines.Clear();
            Pending.Clear();
            fixedSteps = 0;
        }
    }
}
