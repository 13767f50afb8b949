// Stand-in for the Unity engine: Random.
using System;

namespace UnityEngine
{
    public static class Random
    {
        static System.Random s_Random = new System.Random();

        public static float value { get { return (float)s_Random.NextDouble(); } }

        /// <summary>Float in [min, max] (inclusive, as Unity).</summary>
        public static float Range(float min, float max) { return min + (float)s_Random.NextDouble() * (max - min); }

        /// <summary>Int in [min, max) (max exclusive, as Unity); returns min when max &lt;= min.</summary>
        public static int Range(int min, int max) { return max <= min ? min : s_Random.Next(min, max); }
    }
}
