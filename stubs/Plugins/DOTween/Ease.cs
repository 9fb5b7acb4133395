// Stand-in for DOTween (DG.Tweening): the ease curves the games use (Robert Penner's easing
// equations) and the unclamped interpolation of the values tweened.
using System;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Only the eases listed here exist in this stub, and Linear is its first value, so
    /// default(Ease) is Linear; DOTween's own Ease enum holds many more eases and starts with
    /// Unset.
    /// </summary>
    public enum Ease { Linear, InOutSine, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic, OutCirc, OutElastic, InBack, OutBack, InBounce, OutBounce }

    static class Eases
    {
        internal const float DefaultOvershoot = 1.70158f;
        const float ElasticPeriod = 0.3f;

        /// <summary>Eased progress for linear progress p in 0..1 (Back and Elastic go beyond 0..1 on the way).</summary>
        internal static float Evaluate(Ease ease, float p, float overshoot)
        {
            switch (ease)
            {
                case Ease.Linear: return p;
                case Ease.InOutSine: return 0.5f * (1f - Mathf.Cos(Mathf.PI * p));
                case Ease.OutQuad: return Out(Quad, p, 0f);
                case Ease.InOutQuad: return InOut(Quad, p, 0f);
                case Ease.InCubic: return Cubic(p, 0f);
                case Ease.OutCubic: return Out(Cubic, p, 0f);
                case Ease.InOutCubic: return InOut(Cubic, p, 0f);
                case Ease.OutCirc: return Out(Circ, p, 0f);
                case Ease.OutElastic: return OutElastic(p, overshoot);
                case Ease.InBack: return Back(p, overshoot);
                case Ease.OutBack: return Out(Back, p, overshoot);
                case Ease.InBounce: return Out(OutBounce, p, 0f);
                case Ease.OutBounce: return OutBounce(p, 0f);
                default: throw new ArgumentOutOfRangeException(nameof(ease));
            }
        }

        static float Out(Func<float, float, float> ease, float p, float s) { return 1f - ease(1f - p, s); }
        static float InOut(Func<float, float, float> ease, float p, float s)
        {
            return p < 0.5f ? 0.5f * ease(2f * p, s) : 1f - 0.5f * ease(2f - 2f * p, s);
        }

        static float Quad(float p, float s) { return p * p; }
        static float Cubic(float p, float s) { return p * p * p; }
        static float Circ(float p, float s) { return 1f - Mathf.Sqrt(1f - p * p); }
        static float Back(float p, float s) { return p * p * ((s + 1f) * p - s); }

        static float OutBounce(float p, float s)
        {
            const float k = 7.5625f, w = 2.75f;
            if (p < 1f / w) return k * p * p;
            if (p < 2f / w) { p -= 1.5f / w; return k * p * p + 0.75f; }
            if (p < 2.5f / w) { p -= 2.25f / w; return k * p * p + 0.9375f; }
            p -= 2.625f / w;
            return k * p * p + 0.984375f;
        }

        // Amplitudes below 1 are raised to 1, as in Penner's equation.
        static float OutElastic(float p, float amplitude)
        {
            if (p <= 0f || p >= 1f) return p <= 0f ? 0f : 1f;
            float a = Math.Max(1f, amplitude);
            float shift = ElasticPeriod / (2f * Mathf.PI) * (float)Math.Asin(1f / a);
            return a * Mathf.Pow(2f, -10f * p) * Mathf.Sin((p - shift) * 2f * Mathf.PI / ElasticPeriod) + 1f;
        }
    }

    /// <summary>Interpolation without clamping, so that Back and Elastic eases overshoot.</summary>
    static class Lerp
    {
        internal static float Float(float a, float b, float t) { return a + (b - a) * t; }
        internal static Vector3 Vector3(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }
        internal static Color Color(Color a, Color b, float t)
        {
            return new Color(Float(a.r, b.r, t), Float(a.g, b.g, t), Float(a.b, b.b, t), Float(a.a, b.a, t));
        }
    }
}
