// Stand-in for the Unity engine: not Unity, only the members the game's scripts call.
namespace UnityEngine
{
    public static class Application
    {
        // Loads at the end of the current frame, through the builder registered with Engine.RegisterScene.
        public static void LoadLevel(string name)
        {
            Engine.pendingLevel = name;
        }

        // Nothing to close here: the host sees Engine.QuitRequested.
        public static void Quit()
        {
            Engine.QuitRequested = true;
        }

        public static string loadedLevelName { get; internal set; }
    }
}
