// Stand-in for the engine's Random: the engine's API over a seedable xorshift128 generator.
using System;

namespace UnityEngine
{
    public static class Random
    {
        /// <summary>The generator's four words; saved and restored to continue the same sequence.</summary>
        [Serializable]
        public struct State
        {
            public int s0;
            public int s1;
            public int s2;
            public int s3;
        }

        private static State s_state = Seeded(Environment.TickCount);

        public static State state
        {
            get => s_state;
            set => s_state = value;
        }

        public static void InitState(int seed) => s_state = Seeded(seed);

        private static State Seeded(int seed)
        {
            var st = new State();
            uint s = (uint)seed;
            st.s0 = (int)s;
            s = s * 1812433253u + 1u; st.s1 = (int)s;
            s = s * 1812433253u + 1u; st.s2 = (int)s;
            s = s * 1812433253u + 1u; st.s3 = (int)s;
            return st;
        }

        private static uint Next()
        {
            uint t = (uint)s_state.s0;
            uint w = (uint)s_state.s3;
            t ^= t << 11;
            t ^= t >> 8;
            s_state.s0 = s_state.s1;
            s_state.s1 = s_state.s2;
            s_state.s2 = s_state.s3;
            w = w ^ (w >> 19) ^ t;
            s_state.s3 = (int)w;
            return w;
        }

        /// <summary>A float in [0, 1], both ends included.</summary>
        internal static float value => (Next() & 0x7FFFFFu) / 8388607f;

        /// <summary>A float between a and b, both included; a may be greater than b.</summary>
        public static float Range(float a, float b) => a + (b - a) * value;

        /// <summary>An int from min included to max excluded (min when they are equal).</summary>
        public static int Range(int min, int max)
        {
            if (min < max) return (int)(min + (long)(Next() % (uint)((long)max - min)));
            if (min > max) return (int)(min - (long)(Next() % (uint)((long)min - max)));
            return min;
        }
    }
}
