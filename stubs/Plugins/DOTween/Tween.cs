// Stand-in for DOTween (DG.Tweening): tweeners and sequences that the manager advances with the
// engine's frames, with ease, delay, loops and start/update/complete callbacks.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType { Restart, Yoyo }

    public enum RotateMode { FastBeyond360 }

    public abstract class Tween
    {
        // Frame steps add up in floats; an end this close counts as reached.
        const float EndTolerance = 1E-05f;

        internal object target;
        internal float delay;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal bool independentUpdate;
        internal bool autoKill = true;
        internal TweenCallback onStart, onUpdate, onComplete;
        internal bool playing = true, killed, complete, nested;
        internal float elapsed;
        bool playedOnce;
        int cycle;

        /// <summary>Delay plus every loop; infinite for endless loops.</summary>
        internal float Length { get { return loops < 0 ? float.PositiveInfinity : delay + duration * loops; } }

        public bool IsPlaying() { return !killed && playing; }

        /// <summary>Stops the tween for good; with complete it first jumps to the end and calls OnComplete.</summary>
        public void Kill(bool complete = false)
        {
            if (killed) return;
            if (complete && loops >= 0) Goto(Length);
            killed = true;
        }

        /// <summary>Back to the start values, then playing again.</summary>
        public void Restart(bool includeDelay = true)
        {
            if (killed) return;
            Rewind();
            if (!includeDelay) elapsed = delay;
            playing = true;
        }

        /// <summary>Moves to time t (delay included), calling OnStart, OnUpdate and OnComplete on the way.</summary>
        internal void Goto(float t)
        {
            if (killed || complete || (playedOnce && t == elapsed)) return;
            bool end = t >= Length - EndTolerance;
            elapsed = end ? Length : t;
            if (elapsed < delay) return;
            if (!playedOnce)
            {
                playedOnce = true;
                Startup();
                Call(onStart);
                if (killed) return;
            }
            int n; float at;
            Locate(elapsed, end, out n, out at);
            for (; cycle < n; cycle++) EndCycle(cycle);
            Render(cycle, at, true);
            Call(onUpdate);
            if (!end || killed) return;
            complete = true;
            playing = false;
            Call(onComplete);
        }

        /// <summary>Shows time t without calling anything (a sequence playing backwards).</summary>
        internal void Seek(float t)
        {
            if (!playedOnce) return;
            bool end = t >= Length - EndTolerance;
            int n; float at;
            Locate(Math.Max(t, delay), end, out n, out at);
            Render(n, at, false);
        }

        internal void Rewind()
        {
            elapsed = 0f;
            cycle = 0;
            complete = playedOnce = false;
            RenderStart();
        }

        void Locate(float t, bool end, out int n, out float at)
        {
            if (end) { n = loops - 1; at = duration; return; }
            float local = t - delay;
            n = duration > 0f ? (int)(local / duration) : 0;
            at = Math.Max(0f, local - n * duration);
        }

        internal static void Call(TweenCallback callback)
        {
            if (callback == null) return;
            try { callback(); }
            catch (Exception e) { UnityEngine.Debug.LogException(e); }
        }

        internal virtual void Startup() { }
        internal virtual void EndCycle(int ending) { }
        internal abstract void Render(int cycle, float at, bool fire);
        internal abstract void RenderStart();
        /// <summary>True once the object it animates is destroyed: the tween then stops silently.</summary>
        internal abstract bool Dead();
    }

    public abstract class Tweener : Tween
    {
        internal Ease ease = Ease.OutQuad;
        internal float overshoot = Eases.DefaultOvershoot;

        /// <summary>Sets the value the tween starts from and rewinds it there.</summary>
        public abstract Tweener ChangeStartValue(object newStartValue);
    }

    /// <summary>A tweener of one value read and written through a getter and a setter.</summary>
    sealed class TweenerCore<T> : Tweener
    {
        internal Func<T> getter;
        internal Action<T> setter;
        internal Func<T, T, float, T> lerp;
        internal T start, end;
        bool hasStart;

        internal override void Startup()
        {
            if (hasStart) return;
            start = getter();
            hasStart = true;
        }

        internal override void Render(int cycle, float at, bool fire)
        {
            float p = duration > 0f ? at / duration : 1f;
            if (loopType == LoopType.Yoyo && cycle % 2 == 1) p = 1f - p;
            setter(lerp(start, end, Eases.Evaluate(ease, p, overshoot)));
        }

        internal override void RenderStart() { if (hasStart) Render(0, 0f, false); }

        internal override bool Dead() { return target is UnityEngine.Object o && o == null; }

        public override Tweener ChangeStartValue(object newStartValue)
        {
            start = (T)newStartValue;
            hasStart = true;
            Rewind();
            return this;
        }
    }

    public sealed class Sequence : Tween
    {
        struct Item { public Tween tween; public float at; }
        readonly List<Item> items = new List<Item>();
        float lastAt;

        public Sequence Append(Tween t) { return Place(duration, t); }
        public Sequence Join(Tween t) { return Place(lastAt, t); }
        public Sequence AppendInterval(float interval) { duration += interval; return this; }

        Sequence Place(float at, Tween t)
        {
            DOTween.Nest(t);
            if (t.loops < 0) t.loops = 1;
            items.Add(new Item { tween = t, at = at });
            lastAt = at;
            duration = Math.Max(duration, at + t.Length);
            return this;
        }

        internal override void Render(int cycle, float at, bool fire)
        {
            bool back = loopType == LoopType.Yoyo && cycle % 2 == 1;
            float pos = back ? duration - at : at;
            if (fire && !back)
            {
                foreach (var i in items) if (i.at <= pos) i.tween.Goto(pos - i.at);
                return;
            }
            for (int k = items.Count - 1; k >= 0; k--) if (items[k].at > pos) items[k].tween.Seek(0f);
            foreach (var i in items) if (i.at <= pos) i.tween.Seek(pos - i.at);
        }

        // A forward cycle first plays out what is left of it; Restart (and a Yoyo turning forward
        // again) then puts every nested tween back at its start.
        internal override void EndCycle(int ending)
        {
            bool back = loopType == LoopType.Yoyo && ending % 2 == 1;
            if (!back) foreach (var i in items) i.tween.Goto(i.tween.Length);
            if (loopType == LoopType.Restart || back)
                for (int k = items.Count - 1; k >= 0; k--) items[k].tween.Rewind();
        }

        internal override void RenderStart()
        {
            for (int k = items.Count - 1; k >= 0; k--) items[k].tween.Rewind();
        }

        internal override bool Dead()
        {
            foreach (var i in items) if (i.tween.Dead() && (!i.tween.complete || loops != 1)) return true;
            return false;
        }
    }
}
