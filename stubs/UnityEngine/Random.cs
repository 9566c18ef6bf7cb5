// Stand-in for UnityEngine's Random: one shared generator, seeded differently on each run.
namespace UnityEngine
{
    public static class Random
    {
        private static readonly System.Random generator = new System.Random();

        /// <summary>A number from 0 to 1, both included.</summary>
        public static float value
        {
            get { return (float)(generator.Next() / (double)(int.MaxValue - 1)); }
        }

        /// <summary>A number from minInclusive to maxInclusive, both included.</summary>
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        /// <summary>
        /// A whole number from minInclusive up to but not including maxExclusive; minInclusive when
        /// the two are equal. When max is below min, a number above max up to min.
        /// </summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive)
            {
                return generator.Next(minInclusive, maxExclusive);
            }
            if (minInclusive == maxExclusive)
            {
                return minInclusive;
            }
            return maxExclusive + 1 + generator.Next(minInclusive - maxExclusive);
        }
    }
}
