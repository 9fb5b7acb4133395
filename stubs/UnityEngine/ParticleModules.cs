// Stand-in for the Unity engine: the particle system's main and emission modules, which keep the
// values set on them (nothing is drawn), and UnityException.
using System;

namespace UnityEngine
{
    public partial class ParticleSystem
    {
        readonly MainModule mainModule = new MainModule();
        readonly EmissionModule emissionModule = new EmissionModule();

        public MainModule main { get { return mainModule; } }
        public EmissionModule emission { get { return emissionModule; } }

        public class MainModule
        {
            public MinMaxGradient startColor { get; set; }
        }

        public class EmissionModule
        {
            public Burst[] bursts { get; private set; } = new Burst[0];
            public MinMaxCurve rateOverTime { get; set; }
            public void SetBursts(Burst[] value) { bursts = value; }
        }

        public struct Burst
        {
            public float time;
            public short count;
            public Burst(float time, short count) { this.time = time; this.count = count; }
        }

        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float constant) { this.constant = constant; }
        }

        public struct MinMaxGradient
        {
            public Color color;
            public MinMaxGradient(Color color) { this.color = color; }
            /// <summary>
            /// This conversion is explicit here, while Unity converts a Color to MinMaxGradient
            /// implicitly, so assigning a Color without a cast compiles only against Unity.
            /// </summary>
            public static explicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }
}
