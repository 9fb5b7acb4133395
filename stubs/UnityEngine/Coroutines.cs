// Stand-in for the Unity engine: coroutines and the yield instructions they wait on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal IEnumerator root;
        internal object waiting;
        internal float waitUntil;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;
        public float waitTime { get; set; }
        /// <summary>
        /// The deadline is fixed here, when the object is made. A later change to waitTime, or
        /// yielding the same object a second time, does not move it. Unity instead starts the wait
        /// at the first keepWaiting check and starts it again after each finished wait, so an
        /// object made well before it is yielded ends sooner here.
        /// </summary>
        public WaitForSecondsRealtime(float time) { waitTime = time; until = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting { get { return Time.realtimeSinceStartup < until; } }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal Func<bool> doneWhen = () => true;
        internal Func<float> progressOf;
        public bool isDone { get { return doneWhen(); } }
        public float progress { get { return progressOf != null ? progressOf() : (isDone ? 1f : 0f); } }
        public bool allowSceneActivation { get; set; } = true;
        /// <summary>
        /// A handler added after Complete has already run is never called in this stub, whereas
        /// Unity calls such a handler at once.
        /// </summary>
        public event Action<AsyncOperation> completed;
        internal void Complete() { completed?.Invoke(this); }
    }

    internal sealed class CoroutineRunner
    {
        internal enum Phase { Update, Fixed, EndOfFrame }
        readonly List<Coroutine> running = new List<Coroutine>();

        internal void Clear() { running.Clear(); }

        internal Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName = null)
        {
            if (routine == null) return null;
            var co = new Coroutine { owner = owner, root = routine, methodName = methodName };
            co.stack.Push(routine);
            running.Add(co);
            Step(co);
            return co;
        }

        internal void Stop(MonoBehaviour owner, object key)
        {
            foreach (var co in running.Where(c => c.owner == owner && (c == key || c.root == key || (key is string s && c.methodName == s))).ToList())
                Finish(co);
        }
        internal void StopAll(MonoBehaviour owner)
        {
            foreach (var co in running.Where(c => c.owner == owner).ToList()) Finish(co);
        }
        void Finish(Coroutine co) { co.done = true; running.Remove(co); }

        internal void Resume(Phase phase)
        {
            foreach (var co in running.ToList())
            {
                if (co.done || !running.Contains(co)) continue;
                if (Ready(co, phase)) Step(co);
            }
        }

        static bool Ready(Coroutine co, Phase phase)
        {
            switch (co.waiting)
            {
                case WaitForEndOfFrame _: return phase == Phase.EndOfFrame;
                case WaitForFixedUpdate _: return phase == Phase.Fixed;
            }
            if (phase != Phase.Update) return false;
            switch (co.waiting)
            {
                case null: return true;
                case WaitForSeconds _: return Time.time >= co.waitUntil;
                case Coroutine c: return c.done;
                case AsyncOperation op: return op.isDone;
                case CustomYieldInstruction y: return !y.keepWaiting;
                default: return true;
            }
        }

        void Step(Coroutine co)
        {
            co.waiting = null;
            while (co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(co); return; }
                if (co.done) return;
                if (!more) { co.stack.Pop(); continue; }
                object current = top.Current;
                if (current is IEnumerator nested && !(current is CustomYieldInstruction)) { co.stack.Push(nested); continue; }
                if (current is CustomYieldInstruction y && !y.keepWaiting) continue;
                if (current is WaitForSeconds w) co.waitUntil = Time.time + w.seconds;
                co.waiting = current;
                return;
            }
            Finish(co);
        }
    }
}
