// Stand-in for the Unity engine: not Unity, only the members the game's scripts call.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        // Host side. A registered GameObject (or a component's object) becomes an asset, like a prefab: its
        // hierarchy leaves the scene (no messages, no physics, kept across loads) and Instantiate copies it in.
        public static void Register(string path, Object asset)
        {
            assets[path] = asset;
            Engine.MakeAsset(asset);
        }

        public static Object Load(string path)
        {
            Object asset;
            return assets.TryGetValue(path, out asset) ? asset : null;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path) as T;
        }

        internal static void Clear()
        {
            assets.Clear();
        }
    }
}
