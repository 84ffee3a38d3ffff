// Stand-in for the Unity engine: not Unity, only the members the game's scripts call.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed) { generator = new System.Random(seed); }

        // 0 and 1 both included, as in Unity.
        public static float value { get { return (float)(generator.Next() / (double)(int.MaxValue - 1)); } }

        // Both ends included.
        public static float Range(float min, float max) { return min + (max - min) * value; }

        // max excluded; min returned when min == max.
        public static int Range(int min, int max) { return min <= max ? generator.Next(min, max) : min - generator.Next(min - max); }
    }
}
