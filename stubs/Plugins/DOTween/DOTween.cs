// Stand-in for DOTween (DG.Tweening): the DOTween entry points, the chained settings, and the
// hidden "[DOTween]" object whose Update advances every playing tween each frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent manager;

        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            return Create(null, getter, setter, endValue, duration, Lerp.Float);
        }

        public static Sequence Sequence()
        {
            var s = new Sequence();
            Add(s);
            return s;
        }

        internal static Tweener Create<T>(object target, Func<T> getter, Action<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            var t = new TweenerCore<T> { target = target, getter = getter, setter = setter, end = endValue, duration = duration, lerp = lerp };
            Add(t);
            return t;
        }

        static void Add(Tween t)
        {
            // A manager left from an earlier run of the engine is gone (destroyed, or dropped by
            // StandInEngine.Reset): its tweens go with it.
            if (manager == null || !StandInEngine.LiveObjects().Contains(manager.gameObject))
            {
                tweens.Clear();
                var go = new GameObject("[DOTween]");
                go.hideFlags = HideFlags.HideInHierarchy;
                UnityEngine.Object.DontDestroyOnLoad(go);
                manager = go.AddComponent<DOTweenComponent>();
            }
            tweens.Add(t);
        }

        /// <summary>A tween put in a sequence is played by the sequence, no longer by the manager.</summary>
        internal static void Nest(Tween t)
        {
            tweens.Remove(t);
            t.nested = true;
        }

        internal static int Kill(object target, bool complete)
        {
            int killed = 0;
            foreach (var t in tweens.ToArray())
                if (!t.killed && ReferenceEquals(t.target, target)) { t.Kill(complete); killed++; }
            return killed;
        }

        internal static void Update()
        {
            foreach (var t in tweens.ToArray())
            {
                if (t.killed || t.nested || !t.playing) continue;
                if (t.Dead()) { t.killed = true; continue; }
                // A getter or setter that throws ends its own tween, not the others of the frame.
                try { t.Goto(t.elapsed + (t.independentUpdate ? Time.unscaledDeltaTime : Time.deltaTime)); }
                catch (Exception e) { Debug.LogException(e); t.killed = true; }
                if (t.complete && t.autoKill) t.killed = true;
            }
            tweens.RemoveAll(t => t.killed);
        }
    }

    sealed class DOTweenComponent : MonoBehaviour
    {
        void Update() { DOTween.Update(); }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tweener { t.ease = ease; return t; }
        /// <summary>overshoot: how far Back eases go past the end; the amplitude of Elastic eases.</summary>
        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tweener { t.ease = ease; t.overshoot = overshoot; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops < 0 ? -1 : Math.Max(1, loops); return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loopType = loopType; return t.SetLoops(loops); }
        /// <summary>true: the tween runs on unscaled time, so it goes on while Time.timeScale is 0.</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.independentUpdate = isIndependentUpdate; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }
}
