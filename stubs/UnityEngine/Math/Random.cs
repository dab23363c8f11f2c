// Stand-in for Unity's maths types (Random).
// Part of the UnityEngine stand-in assembly written for this project; not Unity's code.
// Backed by System.Random, so sequences differ from Unity's Xorshift generator; InitState makes runs repeatable.

namespace UnityEngine
{
    public static class Random
    {
        private static System.Random s_Generator = new System.Random();

        public static void InitState(int seed) { s_Generator = new System.Random(seed); }

        // Uniform in [0, 1], both ends inclusive.
        public static float value { get { return s_Generator.Next(0, (1 << 24) + 1) / (float)(1 << 24); } }

        // Both ends inclusive.
        public static float Range(float minInclusive, float maxInclusive)
        {
            float t = value;
            return minInclusive + (maxInclusive - minInclusive) * t;
        }

        // min inclusive, max exclusive; returns min when they are equal. When max < min the result lies in (max, min].
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive)
                return (int)(minInclusive + (long)(s_Generator.NextInt64((long)maxExclusive - minInclusive)));
            if (minInclusive > maxExclusive)
                return (int)(minInclusive - (long)(s_Generator.NextInt64((long)minInclusive - maxExclusive)));
            return minInclusive;
        }
    }
}
