// Stand-in for the Unity engine: not Unity, only the members the game's scripts call.
using System;

namespace UnityEngine
{
    // Shapes are boxes (oriented by the transform's rotation) or spheres, scaled by the transform's lossyScale.
    public class Collider : Component
    {
        internal const int None = 0, Box = 1, Sphere = 2;

        internal int shapeKind;
        internal Vector3 shapeCenter;
        internal Vector3 shapeSize;
        internal float shapeRadius;

        [NonSerialized] internal Vector3 lastPosition;
        [NonSerialized] internal int lastStep = -1;

        public bool enabled { get; set; } = true;

        public bool isTrigger { get; set; }

        public Rigidbody attachedRigidbody { get { return Physics.Body(this); } }
    }

    public class BoxCollider : Collider
    {
        public BoxCollider()
        {
            shapeKind = Box;
            shapeSize = Vector3.one;
        }

        public Vector3 center { get { return shapeCenter; } set { shapeCenter = value; } }
        public Vector3 size { get { return shapeSize; } set { shapeSize = value; } }
    }

    public class SphereCollider : Collider
    {
        public SphereCollider()
        {
            shapeKind = Sphere;
            shapeRadius = 0.5f;
        }

        public Vector3 center { get { return shapeCenter; } set { shapeCenter = value; } }
        public float radius { get { return shapeRadius; } set { shapeRadius = value; } }
    }

    // There are no meshes here: the scene gives the collider a box or a sphere (without one it touches nothing).
    public class MeshCollider : Collider
    {
        public void SetBox(Vector3 center, Vector3 size)
        {
            shapeKind = Box;
            shapeCenter = center;
            shapeSize = size;
        }
    }
}
