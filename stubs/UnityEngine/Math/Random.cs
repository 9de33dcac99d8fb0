// Stand-in for Unity's Random (not the real engine): one shared generator.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random generator = new System.Random();

        /// <summary>For EngineLoop.Reset: each test launch draws the same sequence, whatever ran before it.</summary>
        internal static void Reseed(int seed) => generator = new System.Random(seed);

        // A float in [0, 1], both ends included (as Unity's).
        static float Unit() => (float)(generator.Next() / (double)(int.MaxValue - 1));

        // Float range: max is inclusive.
        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (maxInclusive - minInclusive) * Unit();

        // Int range: max is exclusive; equal bounds give min.
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive) return minInclusive;
            if (minInclusive < maxExclusive) return generator.Next(minInclusive, maxExclusive);
            return generator.Next(maxExclusive + 1, minInclusive + 1);
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                double angle = generator.NextDouble() * 2.0 * System.Math.PI;
                double radius = System.Math.Sqrt(Unit());
                return new Vector2((float)(radius * System.Math.Cos(angle)), (float)(radius * System.Math.Sin(angle)));
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                double zc = 2.0 * generator.NextDouble() - 1.0;
                double angle = generator.NextDouble() * 2.0 * System.Math.PI;
                double r = System.Math.Sqrt(1.0 - zc * zc);
                return new Vector3((float)(r * System.Math.Cos(angle)), (float)(r * System.Math.Sin(angle)), (float)zc);
            }
        }

        public static Vector3 insideUnitSphere => onUnitSphere * (float)System.Math.Pow(Unit(), 1.0 / 3.0);
    }
}
