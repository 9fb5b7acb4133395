// Part of the stand-in for the Unity engine: random numbers, backed by System.Random.
namespace UnityEngine
{
    public static class Random
    {
        static readonly System.Random rng = new System.Random();

        // [0, 1], both ends included.
        public static float value => (float)(rng.Next() / (double)(int.MaxValue - 1));

        // min inclusive, max inclusive.
        public static float Range(float min, float max) => min + (max - min) * value;

        // min inclusive, max exclusive; min when they are equal; (max, min] when max < min.
        public static int Range(int min, int max) => min <= max ? (min == max ? min : rng.Next(min, max)) : min - rng.Next(0, min - max);

        public static Vector2 insideUnitCircle
        {
            get
            {
                float angle = (float)(rng.NextDouble() * 2.0 * System.Math.PI);
                float r = Mathf.Sqrt(value);
                return new Vector2(r * Mathf.Cos(angle), r * Mathf.Sin(angle));
            }
        }
    }
}
