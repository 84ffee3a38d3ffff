// Stand-in for the Unity engine: not Unity, only the members the game's scripts call. Nothing is drawn.
using System;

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
        Mesh m_Mesh;
        [NonSerialized] bool m_Own;

        // As in Unity, the first read gives this filter its own copy of a shared mesh.
        public Mesh mesh
        {
            get
            {
                if (!m_Own && m_Mesh != null) m_Mesh = Object.Instantiate(m_Mesh);
                m_Own = true;
                return m_Mesh;
            }
            set
            {
                m_Mesh = value;
                m_Own = true;
            }
        }
    }

    public class ParticleSystem : Component
    {
        public void Play() { }
    }

    public class Canvas : Behaviour
    {
    }
}
