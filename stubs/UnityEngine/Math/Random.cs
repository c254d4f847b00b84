// Stand-in for Unity's Random: a deterministic System.Random (seed 0), reseeded by the engine reset.
namespace UnityEngine
{
    public static class Random
    {
        /// <summary>
        /// Unity seeds its generator with a value that changes between runs, so its sequences
        /// differ each run, while this one repeats until Reseed is called.
        /// </summary>
        private static System.Random rng = new System.Random(0);

        internal static void Reseed(int seed)
        {
            rng = new System.Random(seed);
        }

        // Both ends included, as in Unity.
        public static float value
        {
            get { return rng.Next(0, 16777217) / 16777216f; }
        }

        public static int Range(int min, int max)
        {
            return max <= min ? min : rng.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (v.sqrMagnitude <= 1f)
                    {
                        return v;
                    }
                }
            }
        }
    }
}
