// Stand-in for Unity 4's physics: colliders as real world-space shapes, raycasts, overlap tests and the trigger/collision enter messages of fixed steps.
using System;
using System.Collections.Generic;
using UnityEngineInternal;

namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] bool m_IsTrigger;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }

        internal virtual Shape GetShape() { return Shape.Box(transform.position, Quaternion.identity, Vector3.zero); }

        internal Rigidbody Body()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var body = t.GetComponent<Rigidbody>();
                if (body != null) return body;
            }
            return null;
        }
    }

    public class BoxCollider : Collider
    {
        [SerializeField] Vector3 m_Center = Vector3.zero;
        [SerializeField] Vector3 m_Size = Vector3.one;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public Vector3 size { get { return m_Size; } set { m_Size = value; } }

        internal override Shape GetShape()
        {
            var t = transform;
            return Shape.Box(t.TransformPoint(m_Center), t.rotation, Vector3.Scale(m_Size, t.lossyScale));
        }
    }

    public class SphereCollider : Collider
    {
        [SerializeField] float m_Radius = 0.5f;

        public float radius { get { return m_Radius; } set { m_Radius = value; } }

        /// <summary>
        /// The sphere sits on the transform's position with no offset; Unity's SphereCollider also
        /// has a center that can shift it.
        /// </summary>
        internal override Shape GetShape()
        {
            var t = transform;
            var s = t.lossyScale;
            return Shape.Capsule(t.position, t.position, m_Radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))));
        }
    }

    public class CapsuleCollider : Collider
    {
        [SerializeField] Vector3 m_Center = Vector3.zero;
        [SerializeField] float m_Radius = 0.5f;
        [SerializeField] float m_Height = 2f;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public float radius { get { return m_Radius; } set { m_Radius = value; } }
        public float height { get { return m_Height; } set { m_Height = value; } }

        internal override Shape GetShape()
        {
            var t = transform;
            var s = t.lossyScale;
            float r = m_Radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.z));
            float half = Mathf.Max(0f, m_Height * Mathf.Abs(s.y) * 0.5f - r);
            // The capsule always runs along the transform's up axis; Unity's CapsuleCollider can
            // also lie along its local x or z axis through its direction setting.
            var axis = t.up;
            var c = t.TransformPoint(m_Center);
            return Shape.Capsule(c - axis * half, c + axis * half, r);
        }
    }

    public class MeshCollider : Collider
    {
        /// <summary>
        /// A mesh collider is a box here: the renderer's world bounds, axis-aligned, or else the
        /// transform's scaled unit box. Unity collides against the mesh's triangles.
        /// </summary>
        internal override Shape GetShape()
        {
            var r = GetComponent<Renderer>();
            if (r != null)
            {
                var b = r.bounds;
                return Shape.Box(b.center, Quaternion.identity, b.size);
            }
            var t = transform;
            return Shape.Box(t.position, t.rotation, t.lossyScale);
        }
    }

    /// <summary>
    /// Rigidbody holds no state and nothing moves; Collider.Body uses it only to decide which pairs
    /// may raise collision messages. Unity's Rigidbody simulates mass, velocity and gravity.
    /// </summary>
    public class Rigidbody : Component { }

    /// <summary>
    /// Gives only the other collider's game object; Unity's Collision also gives contact points,
    /// relative velocity, the collider and the rigidbody.
    /// </summary>
    public class Collision
    {
        readonly Collider other;
        internal Collision(Collider other) { this.other = other; }
        public GameObject gameObject { get { return other.gameObject; } }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    // The project's layers by name, read from ProjectSettings/TagManager.txt beside Resources/ as a Unity
    // project keeps them: a number and a name a line.
    public struct LayerMask
    {
        static string file;
        static readonly Dictionary<string, int> layers = new Dictionary<string, int>();

        public static int NameToLayer(string layerName)
        {
            var path = System.IO.Path.Combine(Application.dataPath, "ProjectSettings", "TagManager.txt");
            if (path != file)
            {
                file = path;
                layers.Clear();
                foreach (var line in System.IO.File.ReadAllLines(path))
                {
                    var parts = line.Split(new[] { ' ' }, 2);
                    if (!line.StartsWith("#") && parts.Length == 2) layers[parts[1].Trim()] = int.Parse(parts[0]);
                }
            }
            int layer;
            return layers.TryGetValue(layerName, out layer) ? layer : -1;
        }
    }

    public static class Physics
    {
        const int DefaultRaycastLayers = ~(1 << 2);
        static HashSet<long> touching = new HashSet<long>();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            bool found = false;
            float best = distance;
            foreach (var c in Colliders(layerMask))
            {
                float t;
                Vector3 normal;
                if (!c.GetShape().Raycast(ray.origin, ray.direction, out t, out normal) || t > best) continue;
                best = t;
                found = true;
                hitInfo = new RaycastHit { point = ray.GetPoint(t), normal = normal, distance = t, collider = c };
            }
            return found;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius) { return OverlapSphere(position, radius, -1); }
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            var sphere = Shape.Capsule(position, position, radius);
            return Colliders(layerMask).FindAll(c => Shape.Overlap(sphere, c.GetShape())).ToArray();
        }

        static List<Collider> Colliders(int layerMask)
        {
            var result = new List<Collider>();
            foreach (var o in World.FindObjectsOfType(typeof(Collider)))
            {
                var c = (Collider)o;
                if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0) result.Add(c);
            }
            return result;
        }

        /// <summary>
        /// Only enter messages are sent. A pair that stays in contact sends nothing more, and a
        /// pair that separates is dropped from touching silently, whereas Unity also sends Stay and
        /// Exit messages. Overlapping colliders are never pushed apart.
        /// </summary>
        internal static void Step()
        {
            var all = Colliders(-1);
            var bodies = all.ConvertAll(c => c.Body());
            var shapes = all.ConvertAll(c => c.GetShape());
            var boxes = shapes.ConvertAll(s => s.Bounds());
            var now = new HashSet<long>();
            var entered = new List<KeyValuePair<int, int>>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    bool trigger = a.isTrigger || b.isTrigger;
                    // Trigger pairs pass even when neither collider has a rigidbody, unlike Unity,
                    // which sends trigger messages only when one of the two has one.
                    if (!trigger && bodies[i] == null && bodies[j] == null) continue;
                    if (a.gameObject == b.gameObject || (bodies[i] != null && bodies[i] == bodies[j])) continue;
                    if (!boxes[i].Intersects(boxes[j]) || !Shape.Overlap(shapes[i], shapes[j])) continue;
                    int lo = Math.Min(a.GetInstanceID(), b.GetInstanceID()), hi = Math.Max(a.GetInstanceID(), b.GetInstanceID());
                    long key = ((long)lo << 32) | (uint)hi;
                    now.Add(key);
                    if (!touching.Contains(key)) entered.Add(new KeyValuePair<int, int>(i, j));
                }
            touching = now;
            foreach (var pair in entered)
            {
                Collider a = all[pair.Key], b = all[pair.Value];
                if (a.isTrigger || b.isTrigger)
                {
                    Messages.Send(a.gameObject, "OnTriggerEnter", b);
                    if (!b.destroyed) Messages.Send(b.gameObject, "OnTriggerEnter", a);
                }
                else
                {
                    Messages.Send(a.gameObject, "OnCollisionEnter", new Collision(b));
                    if (!b.destroyed) Messages.Send(b.gameObject, "OnCollisionEnter", new Collision(a));
                }
            }
        }
    }

    // World-space collision shape: an oriented box, or a capsule (a sphere when both ends meet).
    internal struct Shape
    {
        bool box;
        Vector3 center, half, a, b;
        Vector3[] axes;
        float radius;

        internal static Shape Box(Vector3 center, Quaternion rotation, Vector3 size)
        {
            return new Shape
            {
                box = true, center = center,
                half = new Vector3(Mathf.Abs(size.x), Mathf.Abs(size.y), Mathf.Abs(size.z)) * 0.5f,
                axes = new[] { rotation * Vector3.right, rotation * Vector3.up, rotation * Vector3.forward },
            };
        }

        internal static Shape Capsule(Vector3 a, Vector3 b, float radius)
        {
            return new Shape { a = a, b = b, radius = Mathf.Abs(radius), center = (a + b) * 0.5f };
        }

        internal Bounds Bounds()
        {
            if (!box)
            {
                var r = new Vector3(radius, radius, radius);
                var result = new Bounds(a, Vector3.zero);
                result.SetMinMax(Vector3.Min(a, b) - r, Vector3.Max(a, b) + r);
                return result;
            }
            var ext = Vector3.zero;
            for (int i = 0; i < 3; i++)
                ext += new Vector3(Mathf.Abs(axes[i].x), Mathf.Abs(axes[i].y), Mathf.Abs(axes[i].z)) * half[i];
            return new Bounds(center, ext * 2f);
        }

        static Vector3 ClosestOnSegment(Vector3 a, Vector3 b, Vector3 p)
        {
            var ab = b - a;
            float m = ab.sqrMagnitude;
            return m < 1e-12f ? a : a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / m);
        }

        // Distance from a point to the surface (for a capsule, negative inside).
        float Distance(Vector3 p)
        {
            if (!box) return (p - ClosestOnSegment(a, b, p)).magnitude - radius;
            var d = p - center;
            var closest = center;
            for (int i = 0; i < 3; i++) closest += axes[i] * Mathf.Clamp(Vector3.Dot(d, axes[i]), -half[i], half[i]);
            return (p - closest).magnitude;
        }

        internal static bool Overlap(Shape s, Shape o)
        {
            if (s.box && o.box) return BoxesOverlap(s, o);
            if (s.box) { var t = s; s = o; o = t; }
            // s is a capsule: the distance from its segment to o is convex along the segment.
            float lo = 0f, hi = 1f;
            var ab = s.b - s.a;
            if (ab.sqrMagnitude > 1e-12f)
                for (int i = 0; i < 60; i++)
                {
                    float m1 = lo + (hi - lo) / 3f, m2 = hi - (hi - lo) / 3f;
                    if (o.Distance(s.a + ab * m1) <= o.Distance(s.a + ab * m2)) hi = m2; else lo = m1;
                }
            return o.Distance(s.a + ab * ((lo + hi) * 0.5f)) <= s.radius + 1e-5f;
        }

        static bool BoxesOverlap(Shape s, Shape o)
        {
            var d = o.center - s.center;
            var tests = new List<Vector3>(15);
            tests.AddRange(s.axes);
            tests.AddRange(o.axes);
            foreach (var u in s.axes)
                foreach (var v in o.axes)
                {
                    var c = Vector3.Cross(u, v);
                    if (c.sqrMagnitude > 1e-10f) tests.Add(c.normalized);
                }
            foreach (var l in tests)
            {
                float rs = 0f, ro = 0f;
                for (int i = 0; i < 3; i++)
                {
                    rs += Mathf.Abs(Vector3.Dot(s.axes[i], l)) * s.half[i];
                    ro += Mathf.Abs(Vector3.Dot(o.axes[i], l)) * o.half[i];
                }
                if (Mathf.Abs(Vector3.Dot(d, l)) > rs + ro + 1e-5f) return false;
            }
            return true;
        }

        // First entry of a ray (unit direction) into the shape; a ray that starts inside does not hit it.
        internal bool Raycast(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            if (box)
            {
                float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
                int axis = -1;
                float sign = 0f;
                var p = origin - center;
                for (int i = 0; i < 3; i++)
                {
                    float o = Vector3.Dot(p, axes[i]), dd = Vector3.Dot(dir, axes[i]);
                    if (Mathf.Abs(dd) < 1e-9f)
                    {
                        if (o < -half[i] || o > half[i]) return false;
                        continue;
                    }
                    float t1 = (-half[i] - o) / dd, t2 = (half[i] - o) / dd;
                    float s = -1f;
                    if (t1 > t2) { var t = t1; t1 = t2; t2 = t; s = 1f; }
                    if (t1 > tMin) { tMin = t1; axis = i; sign = s; }
                    if (t2 < tMax) tMax = t2;
                }
                if (axis < 0 || tMin > tMax || tMin < 0f) return false;
                distance = tMin;
                normal = axes[axis] * sign;
                return true;
            }
            if (Distance(origin) <= 0f) return false;
            bool hit = false;
            float best = float.PositiveInfinity;
            foreach (var c in new[] { a, b })
            {
                float t;
                if (SphereHit(origin, dir, c, radius, out t) && t < best) { best = t; hit = true; }
            }
            var ab = b - a;
            float m = ab.sqrMagnitude;
            if (m > 1e-12f)
            {
                var ao = origin - a;
                var dp = dir - ab * (Vector3.Dot(dir, ab) / m);
                var op = ao - ab * (Vector3.Dot(ao, ab) / m);
                float qa = dp.sqrMagnitude, qb = 2f * Vector3.Dot(op, dp), qc = op.sqrMagnitude - radius * radius;
                float disc = qb * qb - 4f * qa * qc;
                if (qa > 1e-12f && disc >= 0f)
                {
                    float t = (-qb - Mathf.Sqrt(disc)) / (2f * qa);
                    float s = Vector3.Dot(ao + dir * t, ab) / m;
                    if (t >= 0f && s >= 0f && s <= 1f && t < best) { best = t; hit = true; }
                }
            }
            if (!hit) return false;
            distance = best;
            var point = origin + dir * best;
            normal = (point - ClosestOnSegment(a, b, point)).normalized;
            return true;
        }

        static bool SphereHit(Vector3 origin, Vector3 dir, Vector3 c, float r, out float t)
        {
            var oc = origin - c;
            float bq = Vector3.Dot(oc, dir), cq = oc.sqrMagnitude - r * r, disc = bq * bq - cq;
            t = -bq - Mathf.Sqrt(Mathf.Max(0f, disc));
            return disc >= 0f && t >= 0f;
        }
    }
}
