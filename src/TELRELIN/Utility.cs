using System;
using System.Collections;
using System.Collections.Generic;

namespace TELRELIN
{
    /// <summary>
    /// Shared helpers. Random draws take a seeded Random, or else use the shared stream; an upper
    /// bound is excluded, as in Random.Next.
    /// </summary>
    public static class Utility
    {
        static Random s_Random = new Random(Environment.TickCount);
        static long s_BigTime;

        /// <summary>
        /// Reseeds the shared stream from the clock.
        /// </summary>
        public static void Initialize()
        {
            s_Random = new Random(Environment.TickCount);
        }

        public static int GetRandomInt()
        {
            return s_Random.Next();
        }

        public static int GetRandomInt(int max)
        {
            return s_Random.Next(max);
        }

        public static int GetRandomInt(int min, int max)
        {
            return s_Random.Next(min, max);
        }

        public static int GetRandomInt(Random random, int max)
        {
            return random.Next(max);
        }

        public static int GetRandomInt(Random random, int min, int max)
        {
            return random.Next(min, max);
        }

        public static float GetRandomFloat(float min, float max)
        {
            return min + (float)s_Random.NextDouble() * (max - min);
        }

        /// <summary>
        /// Index drawn with the weights probs, from one draw below their sum.
        /// </summary>
        public static int CumulativeDistribution(Random random, int[] probs)
        {
            int total = 0;
            foreach (int prob in probs)
                total += prob;
            return CumulativeDistribution(random, probs, total, delegate(int cumulative, int j, int prob) { return cumulative + prob; });
        }

        /// <summary>
        /// One draw below total; the first index whose running sum (built by accumulate from the
        /// sum so far, the index and its weight) passes the draw, or -1 when none does.
        /// </summary>
        public static int CumulativeDistribution(Random random, int[] probs, int total, Func<int, int, int, int> accumulate)
        {
            int roll = random.Next(total);
            int cumulative = 0;
            for (int j = 0; j < probs.Length; j++)
            {
                cumulative = accumulate(cumulative, j, probs[j]);
                if (roll < cumulative)
                    return j;
            }
            return -1;
        }

        /// <summary>
        /// Colour from 0xAARRGGBB.
        /// </summary>
        public static UnityEngine.Color NewColor(uint argb)
        {
            return new UnityEngine.Color(((argb >> 16) & 0xFF) / 255f, ((argb >> 8) & 0xFF) / 255f, (argb & 0xFF) / 255f, (argb >> 24) / 255f);
        }

        /// <summary>
        /// Colour from hue (degrees, 0 to 360), saturation, value and alpha.
        /// </summary>
        public static UnityEngine.Color NewColor(float h, float s, float v, float a)
        {
            float c = v * s;
            float x = c * (1f - Math.Abs(h / 60f % 2f - 1f));
            int sector = (int)(h / 60f) % 6;
            float r = sector == 0 || sector == 5 ? c : sector == 1 || sector == 4 ? x : 0f;
            float g = sector == 1 || sector == 2 ? c : sector == 0 || sector == 3 ? x : 0f;
            float b = sector == 3 || sector == 4 ? c : sector == 2 || sector == 5 ? x : 0f;
            return new UnityEngine.Color(r + v - c, g + v - c, b + v - c, a);
        }

        /// <summary>
        /// The name=value pairs of a URL query (the part after '?'), as they are written.
        /// </summary>
        public static Hashtable ParseQuery(string query)
        {
            Hashtable table = new Hashtable();
            foreach (string pair in query.Split('&'))
            {
                int split = pair.IndexOf('=');
                if (split > 0)
                    table[pair.Substring(0, split)] = pair.Substring(split + 1);
            }
            return table;
        }

        /// <summary>
        /// MD5 of the data as lower-case hex.
        /// </summary>
        public static string MD5(byte[] data)
        {
            return Convert.ToHexString(System.Security.Cryptography.MD5.HashData(data)).ToLowerInvariant();
        }

        /// <summary>
        /// Values whose keys lie from from to to, both included, in key order.
        /// </summary>
        public static List<V> RangeValue<K, V>(SortedList<K, V> list, K from, K to)
        {
            List<V> result = new List<V>();
            foreach (KeyValuePair<K, V> pair in list)
                if (list.Comparer.Compare(pair.Key, from) >= 0 && list.Comparer.Compare(pair.Key, to) <= 0)
                    result.Add(pair.Value);
            return result;
        }

        /// <summary>
        /// The current time in ticks, as an id: each call gives a larger value than the last.
        /// </summary>
        public static long BigTime()
        {
            s_BigTime = Math.Max(s_BigTime + 1, DateTime.Now.Ticks);
            return s_BigTime;
        }
    }
}
