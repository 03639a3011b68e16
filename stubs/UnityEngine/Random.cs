// Stand-in for the Unity engine (UnityEngine.Random): int Range max-exclusive, float Range inclusive.
namespace UnityEngine
{
    public static class Random
    {
        static readonly System.Random rng = new System.Random();

        // [0, 1], both ends included
        public static float value => rng.Next(0, (1 << 24) + 1) / (float)(1 << 24);

        public static int Range(int min, int max)
        {
            if (min == max) return min;
            return min < max ? rng.Next(min, max) : rng.Next(max + 1, min + 1);
        }

        public static float Range(float min, float max) => min + (max - min) * value;
    }
}
