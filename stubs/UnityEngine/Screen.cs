// Stand-in for the Unity engine: not Unity, only the members the game's scripts call.
namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }
    }

    public static class Screen
    {
        // Set by the host (Unity reads them from the window).
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;

        public static Resolution currentResolution { get { return new Resolution { width = width }; } }
    }
}
