// Stand-in for DOTween (DG.Tweening): the DO... shortcuts on engine components that the games
// call. Each tween takes its start value when it starts (after its delay) and has the component
// as its target, which DOKill finds it by.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Create(target, () => target.localScale, v => target.localScale = v, endValue, duration, Lerp.Vector3);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Create(target, () => target.position, v => target.position = v, endValue, duration, Lerp.Vector3);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return DOTween.Create(target, () => target.position.y, y =>
            {
                Vector3 p = target.position;
                target.position = new Vector3(p.x, y, p.z);
            }, endValue, duration, Lerp.Float);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.Create(target, () => target.localPosition, v => target.localPosition = snapping ? Snap(v) : v, endValue, duration, Lerp.Vector3);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Create(target, () => target.localPosition.x, x =>
            {
                Vector3 p = target.localPosition;
                target.localPosition = new Vector3(snapping ? Mathf.Round(x) : x, p.y, p.z);
            }, endValue, duration, Lerp.Float);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return DOTween.Create(target, () => target.localPosition.y, y =>
            {
                Vector3 p = target.localPosition;
                target.localPosition = new Vector3(p.x, y, p.z);
            }, endValue, duration, Lerp.Float);
        }

        /// <summary>FastBeyond360: the world Euler angles run straight to the given ones, whole turns included.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            return DOTween.Create(target, () => target.eulerAngles, v => target.rotation = Quaternion.Euler(v), endValue, duration, Lerp.Vector3);
        }

        public static Tweener DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            return DOTween.Create(target, () => target.rotation, q => target.rotation = q, endValue, duration, Quaternion.Lerp);
        }

        /// <summary>
        /// About vibrato shakes a second away from the start scale, each up to strength on every axis
        /// (the direction drifting by up to randomness degrees), smaller and smaller with fadeOut,
        /// ending back at the start scale.
        /// </summary>
        public static Tweener DOShakeScale(this Transform target, float duration, Vector3 strength, int vibrato, float randomness, bool fadeOut)
        {
            int shakes = Math.Max(2, (int)(vibrato * duration));
            var offsets = new Vector3[shakes + 2];
            for (int i = 1; i <= shakes; i++)
            {
                float size = (fadeOut ? 1f - (i - 1f) / shakes : 1f) * (i % 2 == 0 ? -1f : 1f);
                offsets[i] = Vector3.Scale(strength, new Vector3(Swing(randomness), Swing(randomness), Swing(randomness))) * size;
            }
            return DOTween.Create(target, () => target.localScale, v => target.localScale = v, Vector3.zero, duration,
                (from, unused, p) => from + Along(offsets, p));
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return DOTween.Create(target, () => target.alpha, a => target.alpha = a, endValue, duration, Lerp.Float);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return DOTween.Create(target, () => target.color.a, a => target.color = WithAlpha(target.color, a), endValue, duration, Lerp.Float);
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return DOTween.Create(target, () => target.color, c => target.color = c, endValue, duration, Lerp.Color);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return DOTween.Create(target, () => target.fillAmount, f => target.fillAmount = f, endValue, duration, Lerp.Float);
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return DOTween.Create(target, () => target.color.a, a => target.color = WithAlpha(target.color, a), endValue, duration, Lerp.Float);
        }

        public static Tweener DOValue(this Slider target, float endValue, float duration)
        {
            return DOTween.Create(target, () => target.value, v => target.value = v, endValue, duration, Lerp.Float);
        }

        /// <summary>Kills the tweens whose target is this very component; with complete they first jump to their end.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        static Vector3 Snap(Vector3 v) { return new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)); }

        static Color WithAlpha(Color c, float a) { return new Color(c.r, c.g, c.b, a); }

        static float Swing(float randomness) { return Mathf.Cos(UnityEngine.Random.Range(-randomness, randomness) * Mathf.Deg2Rad); }

        // The point at p along straight lines through the points, spread evenly over 0..1.
        static Vector3 Along(Vector3[] points, float p)
        {
            float x = Mathf.Clamp01(p) * (points.Length - 1);
            int i = Math.Min((int)x, points.Length - 2);
            return Lerp.Vector3(points[i], points[i + 1], x - i);
        }
    }
}
