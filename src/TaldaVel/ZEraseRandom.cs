/*
 * Static random helpers over one ZConsistentRandom generator seeded from the current clock's
 * milliseconds, so every caller draws from the same shared sequence.
 */
using System;

namespace TaldaVel
{
    public static class ZEraseRandom
    {
        private static ZConsistentRandom _randomGen = new ZConsistentRandom(DateTime.Now.Millisecond);

        public static int Range(int min, int max)
        {
            return _randomGen.Range(min, max);
        }

        /// <summary>
        /// Walks the weights, subtracting each from the draw until the draw falls below one. With
        /// weights [1, 3] and a draw of 2.5, the draw drops to 1.5 and list[1] is returned. If no
        /// weight matches, the last item is returned. list and weight are read at the same indexes.
        /// </summary>
        public static T RandomElementByWeight<T>(T[] list, int[] weight)
        {
            var total_weight = 0;
            for (int i = 0; i < weight.Length; i++)
            {
                total_weight = total_weight + weight[i];
            }
            var select = (float)(_randomGen.Random() * total_weight);
            for (int i = 0; i < weight.Length; i++)
            {
                if (select < weight[i])
                {
                    return list[i];
                }
                select = select - weight[i];
            }
            return list[list.Length - 1];
        }

        /// <summary>
        /// Shuffles in place from the end, swapping each position with an index from Range, and
        /// returns the same array.
        /// </summary>
        public static T[] ArrayShuffle<T>(T[] list)
        {
            var temp_length = list.Length;
            var random_index = 0;
            while (temp_length > 0)
            {
                random_index = _randomGen.Range(0, --temp_length);
                var t = list[temp_length];
                list[temp_length] = list[random_index];
                list[random_index] = t;
            }
            return list;
        }

        public static T RandomElement<T>(T[] list)
        {
            var index = _randomGen.Range(0, list.Length - 1);
            return list[index];
        }
    }
}
