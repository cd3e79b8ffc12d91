// Replacement of the NPack MersenneTwister that the battle logic draws its numbers from: the real
// MT19937 generator (Matsumoto and Nishimura), so that one seed gives one sequence on every peer and
// a replay of a battle draws the same numbers.
using System;

namespace NPack
{
    public class MersenneTwister : Random
    {
        private const int N = 624;
        private const int M = 397;
        private const uint MatrixA = 0x9908b0dfU;
        private const uint UpperMask = 0x80000000U;
        private const uint LowerMask = 0x7fffffffU;
        private static readonly uint[] mag01 = { 0x0U, MatrixA };

        private readonly uint[] mt = new uint[N];
        private int mti;

        public MersenneTwister(int seed)
        {
            Init((uint)seed);
        }

        public MersenneTwister()
            : this(Environment.TickCount)
        {
        }

        private void Init(uint seed)
        {
            mt[0] = seed;
            for (mti = 1; mti < N; mti++)
            {
                mt[mti] = 1812433253U * (mt[mti - 1] ^ (mt[mti - 1] >> 30)) + (uint)mti;
            }
        }

        /// <summary>
        /// The next 32 bits of the MT19937 sequence.
        /// </summary>
        protected uint GenerateUInt32()
        {
            uint y;
            if (mti >= N)
            {
                int kk;
                for (kk = 0; kk < N - M; kk++)
                {
                    y = (mt[kk] & UpperMask) | (mt[kk + 1] & LowerMask);
                    mt[kk] = mt[kk + M] ^ (y >> 1) ^ mag01[y & 0x1];
                }
                for (; kk < N - 1; kk++)
                {
                    y = (mt[kk] & UpperMask) | (mt[kk + 1] & LowerMask);
                    mt[kk] = mt[kk + (M - N)] ^ (y >> 1) ^ mag01[y & 0x1];
                }
                y = (mt[N - 1] & UpperMask) | (mt[0] & LowerMask);
                mt[N - 1] = mt[M - 1] ^ (y >> 1) ^ mag01[y & 0x1];
                mti = 0;
            }

            y = mt[mti++];
            y ^= y >> 11;
            y ^= (y << 7) & 0x9d2c5680U;
            y ^= (y << 15) & 0xefc60000U;
            y ^= y >> 18;
            return y;
        }

        public virtual uint NextUInt32()
        {
            return GenerateUInt32();
        }

        /// <summary>
        /// A number from 0 up to, not including, maxValue (0 when maxValue is 0).
        /// </summary>
        public virtual uint NextUInt32(uint maxValue)
        {
            return (uint)(((ulong)GenerateUInt32() * maxValue) >> 32);
        }

        /// <summary>
        /// A number from minValue up to, not including, maxValue.
        /// </summary>
        public virtual uint NextUInt32(uint minValue, uint maxValue)
        {
            if (minValue >= maxValue)
            {
                if (minValue == maxValue)
                {
                    return minValue;
                }
                throw new ArgumentOutOfRangeException("minValue", "minValue is greater than maxValue");
            }
            return minValue + NextUInt32(maxValue - minValue);
        }

        public override int Next()
        {
            return (int)(GenerateUInt32() >> 1);
        }

        public override int Next(int maxValue)
        {
            if (maxValue < 0)
            {
                throw new ArgumentOutOfRangeException("maxValue", "maxValue is less than zero");
            }
            return (int)NextUInt32((uint)maxValue);
        }

        public override int Next(int minValue, int maxValue)
        {
            if (minValue > maxValue)
            {
                throw new ArgumentOutOfRangeException("minValue", "minValue is greater than maxValue");
            }
            return (int)((long)minValue + NextUInt32((uint)((long)maxValue - minValue)));
        }

        public override double NextDouble()
        {
            // 53-bit resolution from two draws.
            uint a = GenerateUInt32() >> 5, b = GenerateUInt32() >> 6;
            return (a * 67108864.0 + b) * (1.0 / 9007199254740992.0);
        }

        protected override double Sample()
        {
            return NextDouble();
        }

        public override void NextBytes(byte[] buffer)
        {
            for (int i = 0; i < buffer.Length; i++)
            {
                buffer[i] = (byte)(GenerateUInt32() >> 24);
            }
        }
    }
}
