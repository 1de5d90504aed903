// Stand-in for Unity's Random: real maths, as the engine's documented behaviour.
using System;

namespace UnityEngine
{
    public static class Random
    {
        static readonly object sync = new object();
        static int s_Seed = Environment.TickCount;
        static System.Random s_Rng = new System.Random(s_Seed);

        public static int seed
        {
            get { lock (sync) return s_Seed; }
            set { lock (sync) { s_Seed = value; s_Rng = new System.Random(value); } }
        }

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

        public static Vector3 insideUnitSphere
        {
            get
            {
                lock (sync)
                {
                    while (true)
                    {
                        var v = new Vector3(Signed(), Signed(), Signed());
                        if (v.sqrMagnitude <= 1f) return v;
                    }
                }
            }
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                lock (sync)
                {
                    while (true)
                    {
                        var v = new Vector2(Signed(), Signed());
                        if (v.sqrMagnitude <= 1f) return v;
                    }
                }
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

        // Uniformly distributed rotation (Shoemake's method).
        public static Quaternion rotation
        {
            get
            {
                lock (sync)
                {
                    double u1 = s_Rng.NextDouble(), u2 = s_Rng.NextDouble() * 2 * Math.PI, u3 = s_Rng.NextDouble() * 2 * Math.PI;
                    double a = Math.Sqrt(1 - u1), b = Math.Sqrt(u1);
                    return new Quaternion((float)(a * Math.Sin(u2)), (float)(a * Math.Cos(u2)), (float)(b * Math.Sin(u3)), (float)(b * Math.Cos(u3)));
                }
            }
        }

        public static Quaternion rotationUniform => rotation;

        static float Signed() => (float)(s_Rng.NextDouble() * 2.0 - 1.0);
    }
}
