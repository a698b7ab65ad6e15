// Stand-in for the Unity engine (UnityEngine): coroutine runner, yield instructions, Invoke timers.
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

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { Frame, Seconds, EndOfFrame, Custom, Async, Other }
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string method;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly List<Coroutine> waiters = new List<Coroutine>();
        internal Wait wait;
        internal object waitOn;
        internal int frame;
        internal double until;
        internal bool done;
    }

    internal static class Coroutines
    {
        internal sealed class InvokeEntry { public MonoBehaviour owner; public string method; public double due; public float rate; }

        internal static readonly List<Coroutine> running = new List<Coroutine>();
        internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, root = routine, method = method };
            co.stack.Push(routine);
            running.Add(co);
            Step(co);
            return co;
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (Coroutine co in running.ToArray())
                if (co.owner == (object)owner && which(co)) { co.done = true; running.Remove(co); }
        }

        // Runs the coroutine until it yields something that waits (or ends).
        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(co); return; }
                if (co.done) return;
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { Finish(co); return; }
                    continue;
                }
                if (SetWait(co, top.Current)) return;
            }
        }

        // false: go on at once (a nested IEnumerator, a finished Coroutine, a CustomYieldInstruction already done).
        static bool SetWait(Coroutine co, object y)
        {
            co.frame = Time.frameCount + 1;
            co.waitOn = y;
            if (y is WaitForSeconds) { co.wait = Coroutine.Wait.Seconds; co.until = Time.timeD + ((WaitForSeconds)y).seconds; return true; }
            if (y is WaitForEndOfFrame) { co.wait = Coroutine.Wait.EndOfFrame; co.frame = World.beforeEndOfFrame ? Time.frameCount : Time.frameCount + 1; return true; }
            if (y is Coroutine)
            {
                var other = (Coroutine)y;
                if (other.done) return false;
                co.wait = Coroutine.Wait.Other;
                other.waiters.Add(co);
                return true;
            }
            if (y is AsyncOperation) { co.wait = Coroutine.Wait.Async; return true; }
            if (y is CustomYieldInstruction)
            {
                try { if (!((CustomYieldInstruction)y).keepWaiting) return false; }
                catch (Exception e) { Debug.LogException(e); Finish(co); return true; }
                co.wait = Coroutine.Wait.Custom;
                return true;
            }
            if (y is IEnumerator) { co.stack.Push((IEnumerator)y); return false; }
            co.wait = Coroutine.Wait.Frame;
            return true;
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            running.Remove(co);
            foreach (Coroutine w in co.waiters) if (!w.done) Step(w);
            co.waiters.Clear();
        }

        static bool Ready(Coroutine co)
        {
            if (co.done || Time.frameCount < co.frame) return false;
            switch (co.wait)
            {
                case Coroutine.Wait.Frame: return true;
                case Coroutine.Wait.Seconds: return Time.timeD >= co.until - 1e-5;
                case Coroutine.Wait.Async: return ((AsyncOperation)co.waitOn).isDone;
                case Coroutine.Wait.Custom:
                    try { return !((CustomYieldInstruction)co.waitOn).keepWaiting; }
                    catch (Exception e) { Debug.LogException(e); Finish(co); return false; }
                default: return false;
            }
        }

        internal static void RunPhase()
        {
            foreach (Coroutine co in running.ToArray()) if (Ready(co)) Step(co);
        }

        internal static void RunEndOfFrame()
        {
            foreach (Coroutine co in running.ToArray())
                if (!co.done && co.wait == Coroutine.Wait.EndOfFrame && Time.frameCount >= co.frame) Step(co);
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            invokes.Add(new InvokeEntry { owner = owner, method = method, due = Time.timeD + time, rate = rate });
        }

        internal static void RunInvokes()
        {
            foreach (InvokeEntry e in invokes.ToArray())
            {
                if (!invokes.Contains(e) || Time.timeD < e.due - 1e-5) continue;
                if (e.rate < 0f) invokes.Remove(e);
                else e.due = Math.Max(e.due + e.rate, Time.timeD + 1e-4);
                object r;
                if (!World.TryCall(e.owner, e.method, null, false, out r))
                    Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
                else if (r is IEnumerator) e.owner.StartCoroutine((IEnumerator)r);
            }
        }
    }
}
