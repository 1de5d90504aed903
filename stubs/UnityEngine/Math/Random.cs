// Stand-in for Unity's Random: real maths, as the engine's documented behaviour.
using System;

namespace UnityEngine
{
    public static class Random
    {
        static readonly object sync = new object();
        static int s_Seed = Environment.TickCount;
        static System.Random s_Rng = new System.Random(s_Seed);

        // 0..1 inclusive in 2^24 steps.
        public static float value { get { lock (sync) return s_Rng.Next(0, 16777217) / 16777216f; } }

        public static float Range(float min, float max) => min + (max - min) * value;

        // max exclusive; min when max == min; when max < min a value in (max, min].
        public static int Range(int min, int max)
        {
            if (max == min) return min;
            lock (sync)
            {
                if (max > min) return (int)(min + s_Rng.NextInt64((long)max - min));
                return (int)(min - s_Rng.NextInt64((long)min - max));
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                lock (sync)
                {
                    while (true)
                    {
                        var v = new Vector3(Signed(), Signed(), Signed());
                        float sq = v.sqrMagnitude;
                        if (sq <= 1f && sq > 1E-06f) return v / (float)Math.Sqrt(sq);
                    }
                }
            }
        }

        static float Signed() => (float)(s_Rng.NextDouble() * 2.0 - 1.0);
    }
}
