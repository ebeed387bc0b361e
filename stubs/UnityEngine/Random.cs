// Stand-in for Unity's Random: static random numbers backed by one System.Random, seedable by the host.
using System;

namespace UnityEngine
{
    public static class Random
    {
        static System.Random s_rng = new System.Random();

        public static void InitState(int seed) { s_rng = new System.Random(seed); }

        // Uniform in [0, 1], both ends included.
        public static float value { get { return (float)(s_rng.Next() / (double)(int.MaxValue - 1)); } }

        // Float range, both ends included.
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        // Int range, min included and max excluded (also when max < min); min when they are equal.
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive)
                return (int)(minInclusive + (long)(s_rng.NextDouble() * ((long)maxExclusive - minInclusive)));
            if (minInclusive > maxExclusive)
                return (int)(minInclusive - (long)(s_rng.NextDouble() * ((long)minInclusive - maxExclusive)));
            return minInclusive;
        }
    }
}
