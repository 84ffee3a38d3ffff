// Stand-in for the Unity engine: not Unity, only the members the game's scripts call.
namespace UnityEngine
{
    public class Material : Object
    {
    }
}
