// Stand-in for the Unity engine: not Unity, only the members the game's scripts call.
using System.Collections.Generic;

namespace UnityEngine
{
    // Set by the host between frames; the down/up edges last for the next frame.
    public static class Input
    {
        static readonly bool[] down = new bool[3], up = new bool[3];
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButtonDown(int button) { return down[button]; }
        public static bool GetMouseButtonUp(int button) { return up[button]; }

        public static float GetAxis(string axisName)
        {
            float value;
            return axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        public static void SetMousePosition(Vector3 position) { mousePosition = position; }

        public static void PressMouse(int button) { down[button] = true; }

        public static void ReleaseMouse(int button) { up[button] = true; }

        // Kept until changed.
        public static void SetAxis(string name, float value) { axes[name] = value; }

        internal static void EndFrame()
        {
            for (int i = 0; i < 3; i++) down[i] = up[i] = false;
        }

        internal static void Reset()
        {
            EndFrame();
            axes.Clear();
            mousePosition = Vector3.zero;
        }
    }
}
