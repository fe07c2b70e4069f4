// Stand-in for the simplex noise library the game used: real 1D and 2D simplex noise written from
// the algorithm (skewed simplex grid, gradient contributions with a fourth-power falloff). Values
// lie in -1..1 and the same input always gives the same value.
using System;

namespace SimplexNoise
{
    public static class Noise
    {
        /// <summary>
        /// This seeded shuffle differs from the library's own fixed table, so the same input gives
        /// other values than the library does.
        /// </summary>
        private static readonly byte[] Perm = BuildPermutation();

        /// <summary>A fixed shuffle of 0..255, repeated twice so indices need no wrapping.</summary>
        private static byte[] BuildPermutation()
        {
            byte[] p = new byte[256];
            for (int i = 0; i < 256; i++) p[i] = (byte)i;
            uint state = 2463534242;
            for (int i = 255; i > 0; i--)
            {
                state ^= state << 13;
                state ^= state >> 17;
                state ^= state << 5;
                int j = (int)(state % (uint)(i + 1));
                byte t = p[i];
                p[i] = p[j];
                p[j] = t;
            }
            byte[] doubled = new byte[512];
            for (int i = 0; i < 512; i++) doubled[i] = p[i & 255];
            return doubled;
        }

        private static int FastFloor(float x) { return x > 0 ? (int)x : (int)x - 1; }

        private static float Grad(int hash, float x)
        {
            int h = hash & 15;
            float grad = 1f + (h & 7);
            if ((h & 8) != 0) grad = -grad;
            return grad * x;
        }

        private static float Grad(int hash, float x, float y)
        {
            int h = hash & 7;
            float u = h < 4 ? x : y;
            float v = h < 4 ? y : x;
            return ((h & 1) != 0 ? -u : u) + ((h & 2) != 0 ? -2f * v : 2f * v);
        }

        public static float Generate(float x)
        {
            int i0 = FastFloor(x);
            int i1 = i0 + 1;
            float x0 = x - i0;
            float x1 = x0 - 1f;

            float t0 = 1f - x0 * x0;
            t0 *= t0;
            float n0 = t0 * t0 * Grad(Perm[i0 & 255], x0);

            float t1 = 1f - x1 * x1;
            t1 *= t1;
            float n1 = t1 * t1 * Grad(Perm[i1 & 255], x1);

            return Clamp(0.395f * (n0 + n1));
        }

        public static float Generate(float x, float y)
        {
            const float F2 = 0.366025403f; // (sqrt(3) - 1) / 2
            const float G2 = 0.211324865f; // (3 - sqrt(3)) / 6

            float s = (x + y) * F2;
            int i = FastFloor(x + s);
            int j = FastFloor(y + s);
            float t = (i + j) * G2;
            float x0 = x - (i - t);
            float y0 = y - (j - t);

            int i1 = x0 > y0 ? 1 : 0;
            int j1 = x0 > y0 ? 0 : 1;

            float x1 = x0 - i1 + G2;
            float y1 = y0 - j1 + G2;
            float x2 = x0 - 1f + 2f * G2;
            float y2 = y0 - 1f + 2f * G2;

            int ii = i & 255;
            int jj = j & 255;

            return Clamp(40f * (Corner(x0, y0, Perm[ii + Perm[jj]]) + Corner(x1, y1, Perm[ii + i1 + Perm[jj + j1]])
                + Corner(x2, y2, Perm[ii + 1 + Perm[jj + 1]])));
        }

        private static float Corner(float x, float y, int hash)
        {
            float t = 0.5f - x * x - y * y;
            if (t < 0) return 0f;
            t *= t;
            return t * t * Grad(hash, x, y);
        }

        private static float Clamp(float value) { return Math.Max(-1f, Math.Min(1f, value)); }
    }
}
