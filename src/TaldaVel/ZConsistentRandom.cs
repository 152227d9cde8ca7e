namespace TaldaVel
{
    /// <summary>
    /// A small random generator of its own, so one seed gives the same sequence on every device
    /// and runtime (a 64-bit linear congruential step, upper bits taken).
    /// </summary>
    public class ZConsistentRandom
    {
        private const ulong Multiplier = 6364136223846793005UL;
        private const ulong Increment = 1442695040888963407UL;

        private ulong _state;

        public ZConsistentRandom(int seed)
        {
            _state = (ulong)(uint)seed ^ 0x5DEECE66DUL;
            Next();
        }

        private uint Next()
        {
            _state = _state * Multiplier + Increment;
            return (uint)(_state >> 32);
        }

        /// <summary>
        /// A value in [0, 1).
        /// </summary>
        public double Random()
        {
            return Next() / 4294967296.0;
        }

        /// <summary>
        /// Both ends are included: Range(0, 2) gives 0, 1 or 2. A max below min gives min.
        /// </summary>
        public int Range(int min, int max)
        {
            if (max <= min)
            {
                return min;
            }
            long span = (long)max - min + 1;
            return (int)(min + (long)(Random() * span));
        }
    }
}
