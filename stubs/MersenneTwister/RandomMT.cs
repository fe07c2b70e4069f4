// Stand-in for the Mersenne Twister library the game used: real MT19937-64, written from the
// published algorithm, so the same seed always gives the same sequence.
namespace MersenneTwister
{
    public class RandomMT
    {
        private const int N = 312;
        private const int M = 156;
        private const ulong MatrixA = 0xB5026F5AA96619E9UL;
        private const ulong UpperMask = 0xFFFFFFFF80000000UL;
        private const ulong LowerMask = 0x7FFFFFFFUL;

        private readonly ulong[] _state = new ulong[N];
        private int _index;

        public RandomMT(ulong seed)
        {
            _state[0] = seed;
            for (int i = 1; i < N; i++)
            {
                _state[i] = 6364136223846793005UL * (_state[i - 1] ^ (_state[i - 1] >> 62)) + (ulong)i;
            }
            _index = N;
        }

        private void Twist()
        {
            for (int i = 0; i < N; i++)
            {
                ulong x = (_state[i] & UpperMask) | (_state[(i + 1) % N] & LowerMask);
                ulong next = x >> 1;
                if ((x & 1UL) != 0) next ^= MatrixA;
                _state[i] = _state[(i + M) % N] ^ next;
            }
            _index = 0;
        }

        public ulong NextUInt64()
        {
            if (_index >= N) Twist();
            ulong x = _state[_index++];
            x ^= (x >> 29) & 0x5555555555555555UL;
            x ^= (x << 17) & 0x71D67FFFEEB60000UL;
            x ^= (x << 37) & 0xFFF7EEE000000000UL;
            x ^= x >> 43;
            return x;
        }

        /// <summary>A whole number from min to max, both included; a max at or below min gives min.</summary>
        public int RandomRange(int min, int max)
        {
            if (max <= min) return min;
            return min + (int)(NextUInt64() % (ulong)((long)max - min + 1));
        }
    }
}
