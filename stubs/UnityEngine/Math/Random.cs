// Stand-in for UnityEngine.Random (engine stand-in): a shared pseudo-random source.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random s_Random = new System.Random();

        /// <summary>Returns a value in [0, 1].</summary>
        public static float value { get { return (float)s_Random.NextDouble(); } }

        /// <summary>Int range: max excluded (min when max &lt;= min).</summary>
        public static int Range(int min, int max)
        {
            return max > min ? s_Random.Next(min, max) : min;
        }

        /// <summary>Float range: both ends included.</summary>
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }
    }
}
