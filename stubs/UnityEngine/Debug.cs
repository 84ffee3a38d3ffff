// Stand-in for the Unity engine: not Unity, only the members the game's scripts call.
namespace UnityEngine
{
    public static class Debug
    {
        // Unity writes these to its log, not the screen; here they go to standard error.
        public static void Log(object message) { System.Console.Error.WriteLine(message); }
    }
}
