// Part of the Unity stand-in: coroutines. They run to their first yield at once, then resume by
// what they yield: null or any other value waits a frame, WaitForSeconds waits scaled time,
// WaitForEndOfFrame, WaitForFixedUpdate, and a nested coroutine or enumerator until it ends.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// In Unity this class derives from CustomYieldInstruction. Here it is a plain
    /// YieldInstruction, which the coroutine runner times against unscaled time.
    /// </summary>
    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { Frame, Seconds, Realtime, EndOfFrame, Fixed, Child, Custom }

        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        internal Wait wait;
        internal int yieldFrame;
        internal float resumeAt;
        internal CustomYieldInstruction custom;
        internal readonly List<Coroutine> waiters = new List<Coroutine>();
    }

    internal static class Coroutines
    {
        static readonly List<Coroutine> running = new List<Coroutine>();

        internal static void Clear() => running.Clear();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            running.Add(c);
            owner.coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (var c in owner.coroutines.ToArray())
                if (which(c)) End(c);
        }

        static void End(Coroutine c)
        {
            c.done = true;
            running.Remove(c);
            c.owner.coroutines.Remove(c);
        }

        static void Step(Coroutine c)
        {
            if (c.done) return;
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (c.done) return;
            if (!more)
            {
                End(c);
                foreach (var w in c.waiters.ToArray()) Step(w);
                return;
            }
            object y = c.routine.Current;
            c.yieldFrame = Time.frameCount;
            switch (y)
            {
                case WaitForSeconds s:
                    c.wait = Coroutine.Wait.Seconds; c.resumeAt = Time.time + s.seconds; break;
                case WaitForSecondsRealtime r:
                    c.wait = Coroutine.Wait.Realtime; c.resumeAt = Time.unscaledTime + r.seconds; break;
                case WaitForEndOfFrame _:
                    c.wait = Coroutine.Wait.EndOfFrame; break;
                case WaitForFixedUpdate _:
                    c.wait = Coroutine.Wait.Fixed; break;
                case Coroutine child:
                    WaitFor(c, child); break;
                case CustomYieldInstruction custom:
                    c.wait = Coroutine.Wait.Custom; c.custom = custom; break;
                case IEnumerator nested:
                    WaitFor(c, Start(c.owner, nested, null)); break;
                default:
                    c.wait = Coroutine.Wait.Frame; break;
            }
        }

        static void WaitFor(Coroutine c, Coroutine child)
        {
            if (child == null || child.done) { c.wait = Coroutine.Wait.Frame; return; }
            c.wait = Coroutine.Wait.Child;
            child.waiters.Add(c);
        }

        /// <summary>Resumes the coroutines whose wait of that kind is over.</summary>
        internal static void Resume(Coroutine.Wait phase)
        {
            foreach (var c in running.ToArray())
            {
                if (c.done) continue;
                if (!c.owner || !c.owner.gameObject.activeInHierarchy) { End(c); continue; }
                bool due;
                switch (c.wait)
                {
                    case Coroutine.Wait.Frame: due = phase == Coroutine.Wait.Frame && Time.frameCount > c.yieldFrame; break;
                    case Coroutine.Wait.Seconds: due = phase == Coroutine.Wait.Frame && Time.time >= c.resumeAt - 1e-5f; break;
                    case Coroutine.Wait.Realtime: due = phase == Coroutine.Wait.Frame && Time.unscaledTime >= c.resumeAt - 1e-5f; break;
                    case Coroutine.Wait.Custom: due = phase == Coroutine.Wait.Frame && !c.custom.keepWaiting; break;
                    case Coroutine.Wait.EndOfFrame: due = phase == Coroutine.Wait.EndOfFrame; break;
                    case Coroutine.Wait.Fixed: due = phase == Coroutine.Wait.Fixed; break;
                    default: due = false; break;
                }
                if (due) Step(c);
            }
        }
    }
}
