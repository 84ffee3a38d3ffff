// Stand-in for the Unity engine: not Unity, only the members the game's scripts call. Nothing is drawn.

namespace UnityEngine
{
    public class Renderer : Component
    {
        public Material material { get; set; }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }

    public class ParticleSystem : Component
    {
        public void Play() { }
    }

    public class Canvas : Behaviour
    {
    }
}
