// Stand-in for the Unity engine: not Unity, only the members the game's scripts call.
namespace UnityEngine
{
    // A kinematic body: its position and rotation are its transform's; nothing moves it but the scripts.
    public class Rigidbody : Component
    {
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }

        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

        public Vector3 velocity { get; set; }

        public float mass { get; set; } = 1f;

        // Forces do not move a kinematic body.
        public void AddForce(float x, float y, float z) { }
    }
}
