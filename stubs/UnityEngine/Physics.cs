// Stand-in for the Unity engine: not Unity, only the members the game's scripts call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Ray
    {
        Vector3 m_Origin;
        Vector3 m_Direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            m_Origin = origin;
            m_Direction = direction.normalized;
        }

        public Vector3 origin { get { return m_Origin; } }
        public Vector3 direction { get { return m_Direction; } }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
        /// <summary>
        /// The transform returned here is always the hit collider's own. In Unity, when the hit
        /// collider belongs to a Rigidbody, this gives the Rigidbody's transform instead.
        /// </summary>
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    // Queries against the enabled colliders of active objects, and the trigger messages of each fixed step.
    public static class Physics
    {
        // A collider moving farther than this in one fixed step was put there, not moved: its path is not swept.
        const float TeleportDistance = 1.5f;

        static readonly bool[,] ignoredLayers = new bool[32, 32];
        static readonly HashSet<long> contacts = new HashSet<long>();
        static int steps;

        struct Shape
        {
            public int kind;
            public Vector3 center;
            public Quaternion rotation;
            public Vector3 half;
            public float radius;
        }

        // Nearest hit; a collider the ray starts inside is not hit (as in Unity), and a box gives its face's normal.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            bool found = false;
            foreach (Collider c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float distance;
                Vector3 normal;
                if (Cast(ShapeOf(c), origin, d, out distance, out normal) && distance <= maxDistance && (!found || distance < hitInfo.distance))
                {
                    found = true;
                    hitInfo.point = origin + d * distance;
                    hitInfo.normal = normal;
                    hitInfo.distance = distance;
                    hitInfo.collider = c;
                }
            }
            return found;
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
        {
            return Raycast(start, end - start, out hitInfo, (end - start).magnitude, layerMask);
        }

        // Colliders on these two layers get no trigger messages from each other.
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            ignoredLayers[layer1, layer2] = ignore;
            ignoredLayers[layer2, layer1] = ignore;
        }

        static List<Collider> Colliders()
        {
            List<Collider> list = new List<Collider>();
            foreach (GameObject go in Engine.objects)
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                    if (c is Collider && ((Collider)c).enabled && ((Collider)c).shapeKind != Collider.None) list.Add((Collider)c);
            }
            return list;
        }

        static Shape ShapeOf(Collider c)
        {
            Transform t = c.transform;
            Vector3 s = t.lossyScale;
            Shape shape;
            shape.kind = c.shapeKind;
            shape.center = t.TransformPoint(c.shapeCenter);
            shape.rotation = t.rotation;
            shape.half = new Vector3(Math.Abs(s.x * c.shapeSize.x), Math.Abs(s.y * c.shapeSize.y), Math.Abs(s.z * c.shapeSize.z)) * 0.5f;
            shape.radius = c.shapeRadius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            return shape;
        }

        static float Get(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }

        static bool Cast(Shape s, Vector3 o, Vector3 d, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            if (s.kind == Collider.Sphere)
            {
                Vector3 oc = o - s.center;
                float b = Vector3.Dot(oc, d), c = Vector3.Dot(oc, oc) - s.radius * s.radius;
                if (c < 0f || b > 0f || b * b - c < 0f) return false;
                distance = -b - (float)Math.Sqrt(b * b - c);
                normal = (o + d * distance - s.center) / s.radius;
                return true;
            }
            Quaternion inverse = Quaternion.Inverse(s.rotation);
            Vector3 lo = inverse * (o - s.center), ld = inverse * d;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                float oi = Get(lo, i), di = Get(ld, i), hi = Get(s.half, i);
                if (di == 0f)
                {
                    if (oi < -hi || oi > hi) return false;
                    continue;
                }
                float t1 = (-hi - oi) / di, t2 = (hi - oi) / di;
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                if (t1 > near) { near = t1; axis = i; }
                if (t2 < far) far = t2;
            }
            // Behind, missed, inside, or leaving the face it starts on.
            if (axis < 0 || near > far || near < 0f || (near == 0f && far <= 0f)) return false;
            distance = near;
            float sign = Get(ld, axis) > 0f ? -1f : 1f;
            normal = s.rotation * new Vector3(axis == 0 ? sign : 0f, axis == 1 ? sign : 0f, axis == 2 ? sign : 0f);
            return true;
        }

        // One fixed step: a pair with a trigger (and a Rigidbody on either side, not the same one) gets
        // OnTriggerEnter when it starts touching anywhere along the step's motion, and OnTriggerExit when it no
        // longer touches at the end. A disabled collider or an inactive object leaves its contacts silently.
        internal static void Step()
        {
            steps++;
            List<Collider> list = Colliders();
            int n = list.Count;
            Shape[] shapes = new Shape[n];
            Vector3[] moves = new Vector3[n];
            HashSet<int> ids = new HashSet<int>();
            for (int i = 0; i < n; i++)
            {
                Collider c = list[i];
                Vector3 p = c.transform.position;
                shapes[i] = ShapeOf(c);
                moves[i] = c.lastStep == steps - 1 && (p - c.lastPosition).magnitude <= TeleportDistance ? p - c.lastPosition : Vector3.zero;
                c.lastPosition = p;
                c.lastStep = steps;
                ids.Add(c.id);
            }
            contacts.RemoveWhere(key => !ids.Contains((int)(key >> 32)) || !ids.Contains((int)key));

            List<Collider[]> enters = new List<Collider[]>(), exits = new List<Collider[]>();
            for (int i = 0; i < n; i++)
            {
                for (int j = i + 1; j < n; j++)
                {
                    Collider a = list[i], b = list[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (ignoredLayers[a.gameObject.layer, b.gameObject.layer]) continue;
                    Rigidbody bodyA = Body(a), bodyB = Body(b);
                    if ((bodyA == null && bodyB == null) || bodyA == bodyB) continue;
                    bool touched, atEnd;
                    Sweep(shapes[i], moves[i], shapes[j], moves[j], out touched, out atEnd);
                    long key = a.id < b.id ? ((long)a.id << 32) | (uint)b.id : ((long)b.id << 32) | (uint)a.id;
                    bool touching = contacts.Contains(key);
                    if (!touching && touched)
                    {
                        contacts.Add(key);
                        enters.Add(new Collider[] { a, b });
                        touching = true;
                    }
                    if (touching && !atEnd)
                    {
                        contacts.Remove(key);
                        exits.Add(new Collider[] { a, b });
                    }
                }
            }
            // A touching pair only ever gets enter and exit messages here. Unity also sends
            // OnTriggerStay on each fixed step that a pair stays in contact, and this stub never
            // sends it.
            foreach (Collider[] pair in enters)
            {
                Send(pair[0], "OnTriggerEnter", pair[1]);
                Send(pair[1], "OnTriggerEnter", pair[0]);
            }
            foreach (Collider[] pair in exits)
            {
                Send(pair[0], "OnTriggerExit", pair[1]);
                Send(pair[1], "OnTriggerExit", pair[0]);
            }
        }

        internal static Rigidbody Body(Collider c)
        {
            for (Transform t = c.transform; t != null; t = t.parent)
            {
                Rigidbody body = t.GetComponent<Rigidbody>();
                if (body != null) return body;
            }
            return null;
        }

        static bool Usable(Collider c)
        {
            return !c.destroyed && c.enabled && c.gameObject.activeInHierarchy;
        }

        // Trigger messages reach disabled scripts too, as in Unity.
        static void Send(Collider target, string message, Collider other)
        {
            if (Usable(target) && Usable(other)) Engine.SendMessage(target.gameObject, message, other);
        }

        static void Sweep(Shape a, Vector3 moveA, Shape b, Vector3 moveB, out bool touched, out bool atEnd)
        {
            float feature = Math.Max(Math.Min(Feature(a), Feature(b)), 0.01f);
            int samples = Math.Min(200, Math.Max(1, (int)Math.Ceiling((moveA - moveB).magnitude / (0.25f * feature))));
            touched = false;
            atEnd = false;
            for (int k = 0; k <= samples; k++)
            {
                float back = 1f - (float)k / samples;
                Shape sa = a, sb = b;
                sa.center = a.center - moveA * back;
                sb.center = b.center - moveB * back;
                atEnd = Overlap(sa, sb);
                touched |= atEnd;
            }
        }

        static float Feature(Shape s)
        {
            return s.kind == Collider.Sphere ? 2f * s.radius : 2f * Math.Min(s.half.x, Math.Min(s.half.y, s.half.z));
        }

        static bool Overlap(Shape a, Shape b)
        {
            if (a.kind == Collider.Sphere && b.kind == Collider.Sphere) return (a.center - b.center).magnitude <= a.radius + b.radius;
            if (a.kind == Collider.Sphere) return SphereBox(a, b);
            if (b.kind == Collider.Sphere) return SphereBox(b, a);
            // Two boxes: compared by their world-aligned bounds.
            Vector3 ea = Extent(a), eb = Extent(b), d = a.center - b.center;
            return Math.Abs(d.x) <= ea.x + eb.x && Math.Abs(d.y) <= ea.y + eb.y && Math.Abs(d.z) <= ea.z + eb.z;
        }

        static bool SphereBox(Shape sphere, Shape box)
        {
            Vector3 p = Quaternion.Inverse(box.rotation) * (sphere.center - box.center);
            Vector3 q = new Vector3(Math.Clamp(p.x, -box.half.x, box.half.x), Math.Clamp(p.y, -box.half.y, box.half.y), Math.Clamp(p.z, -box.half.z, box.half.z));
            return (p - q).magnitude <= sphere.radius;
        }

        static Vector3 Extent(Shape box)
        {
            Vector3 x = box.rotation * new Vector3(box.half.x, 0f, 0f);
            Vector3 y = box.rotation * new Vector3(0f, box.half.y, 0f);
            Vector3 z = box.rotation * new Vector3(0f, 0f, box.half.z);
            return new Vector3(Math.Abs(x.x) + Math.Abs(y.x) + Math.Abs(z.x), Math.Abs(x.y) + Math.Abs(y.y) + Math.Abs(z.y), Math.Abs(x.z) + Math.Abs(y.z) + Math.Abs(z.z));
        }

        internal static void Reset()
        {
            contacts.Clear();
            Array.Clear(ignoredLayers, 0, ignoredLayers.Length);
        }
    }
}
