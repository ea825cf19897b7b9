// Stand-in for the Unity engine: Physics queries against the colliders that exist (the level's ground is the only scene geometry),
// trigger messages, RaycastHit, Collision and the physics enums.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
    public enum CollisionDetectionMode { Discrete = 0, Continuous = 1, ContinuousDynamic = 2 }
    [System.Flags]
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4, CollidedSides = 1, CollidedAbove = 2, CollidedBelow = 4 }

    public partial struct RaycastHit
    {
        Vector3 m_Point, m_Normal;
        float m_Distance;
        Collider m_Collider;

        internal RaycastHit(Vector3 point, Vector3 normal, float distance, Collider collider)
        {
            m_Point = point; m_Normal = normal; m_Distance = distance; m_Collider = collider;
        }

        public Vector3 point { get { return m_Point; } set { m_Point = value; } }
        public Vector3 normal { get { return m_Normal; } set { m_Normal = value; } }
        public float distance { get { return m_Distance; } set { m_Distance = value; } }
        public Collider collider { get { return m_Collider; } }
        /// <summary>
        /// This is always the collider's own Transform in this stub, while Unity gives the
        /// Transform of the Rigidbody the collider is attached to when there is one.
        /// </summary>
        public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
    }

    public partial class Collision
    {
        public Collision() { }
        public Collision(Collider collider, Vector3 relativeVelocity) { this.collider = collider; this.relativeVelocity = relativeVelocity; }
        public Collider collider { get; internal set; }
        public Vector3 relativeVelocity { get; internal set; }
        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static partial class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = -1;
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        public static bool queriesHitTriggers = true;

        static readonly bool[,] s_IgnoredLayers = new bool[32, 32];
        static readonly HashSet<long> s_IgnoredPairs = new HashSet<long>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            s_IgnoredLayers[layer1, layer2] = ignore;
            s_IgnoredLayers[layer2, layer1] = ignore;
        }
        public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return s_IgnoredLayers[layer1, layer2]; }

        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
        {
            long key = PairKey(collider1, collider2);
            if (ignore) s_IgnoredPairs.Add(key); else s_IgnoredPairs.Remove(key);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit hit;
            return Raycast(origin, direction, out hit, maxDistance, layerMask);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return First(Cast(origin, direction, 0f, maxDistance, layerMask), out hitInfo);
        }
        public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit hit;
            return Raycast(ray.origin, ray.direction, out hit, maxDistance, layerMask);
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        /// <summary>
        /// The hits come sorted nearest first here, because Cast sorts them by distance, while
        /// Unity gives the results of RaycastAll in no set order.
        /// </summary>
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, direction, 0f, maxDistance, layerMask).ToArray();
        }
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return RaycastAll(ray.origin, ray.direction, maxDistance, layerMask);
        }

        public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit hit;
            return Linecast(start, end, out hit, layerMask);
        }
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
        {
            Vector3 d = end - start;
            return Raycast(start, d, out hitInfo, d.magnitude, layerMask);
        }

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return First(Cast(origin, direction, radius, maxDistance, layerMask), out hitInfo);
        }
        public static bool SphereCast(Ray ray, float radius, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit hit;
            return SphereCast(ray.origin, radius, ray.direction, out hit, maxDistance, layerMask);
        }
        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return SphereCast(ray.origin, radius, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            var list = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
                if (Usable(c, layerMask) && (c.Closest(position) - position).sqrMagnitude <= radius * radius) list.Add(c);
            return list.ToArray();
        }
        public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers)
        {
            return OverlapSphere(position, radius, layerMask).Length > 0;
        }

        static bool Usable(Collider c, int layerMask)
        {
            return c != null && c.enabled && c.gameObject.activeInHierarchy && ((1 << c.gameObject.layer) & layerMask) != 0
                && (queriesHitTriggers || !c.isTrigger);
        }

        static long PairKey(Collider a, Collider b)
        {
            int x = a.GetInstanceID(), y = b.GetInstanceID();
            return ((long)System.Math.Min(x, y) << 32) | (uint)System.Math.Max(x, y);
        }
        static bool Ignored(Collider a, Collider b)
        {
            return s_IgnoredLayers[a.gameObject.layer, b.gameObject.layer] || s_IgnoredPairs.Contains(PairKey(a, b));
        }

        // How far a controller stays above what it stands on.
        internal const float ContactGap = 0.005f;

        // A sphere swept by a moving controller: the nearest solid collider that it may touch (not a trigger, not
        // itself, not ignored), within maxDistance.
        internal static bool SweepSolid(Collider self, Vector3 origin, float radius, Vector3 direction, float maxDistance, out float distance)
        {
            distance = maxDistance;
            bool hit = false;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                float t;
                if (c == self || c.isTrigger || !Usable(c, AllLayers) || Ignored(self, c)) continue;
                if ((c.Closest(origin) - origin).sqrMagnitude <= radius * radius || !c.Cast(origin, direction, radius, out t)) continue;
                if (t <= distance) { distance = t; hit = true; }
            }
            return hit;
        }

        // Trigger messages, sent after each physics step as Unity sends them: between a trigger and another collider
        // that overlap, of two objects of which one moves (a Rigidbody or a CharacterController); OnTriggerEnter on the
        // first step, OnTriggerStay on each, OnTriggerExit when they part (none when one is disabled or gone, as in Unity 5).
        static Dictionary<long, KeyValuePair<Collider, Collider>> s_Touching = new Dictionary<long, KeyValuePair<Collider, Collider>>();

        internal static void SendTriggers()
        {
            var all = Object.FindObjectsOfType<Collider>();
            var touching = new Dictionary<long, KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                {
                    Collider a = (Collider)all[i], b = (Collider)all[j];
                    if ((!a.isTrigger && !b.isTrigger) || (!Moves(a) && !Moves(b)) || a.gameObject == b.gameObject) continue;
                    if (a.enabled && b.enabled && !Ignored(a, b) && Overlap(a, b)) touching[PairKey(a, b)] = new KeyValuePair<Collider, Collider>(a, b);
                }
            var before = s_Touching;
            s_Touching = touching;
            foreach (var p in touching) Tell(p.Value, before.ContainsKey(p.Key) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var p in before)
                if (!touching.ContainsKey(p.Key) && Alive(p.Value.Key) && Alive(p.Value.Value)) Tell(p.Value, "OnTriggerExit");
        }

        static bool Alive(Collider c) { return c != null && c.enabled && c.gameObject.activeInHierarchy; }

        static bool Moves(Collider c)
        {
            if (c is CharacterController) return true;
            for (var t = c.transform; t != null; t = t.parent)
                if (t.gameObject.FindComponent(typeof(Rigidbody)) != null) return true;
            return false;
        }

        // Boxes by their bounds; else the nearest points of a sphere's centre or a capsule's segment and the other solid.
        static bool Overlap(Collider a, Collider b)
        {
            if (a is BoxCollider) { var s = a; a = b; b = s; }
            // Two boxes are compared only by their world axis-aligned bounds in this stub, so
            // boxes that are rotated can count as overlapping when their real shapes do not touch,
            // while Unity tests the shapes themselves.
            if (a is BoxCollider) return a.bounds.Intersects(b.bounds);
            Vector3 p0, p1; float r;
            a.Capsule(out p0, out p1, out r);
            Vector3 p = (p0 + p1) * 0.5f;
            // Four rounds of closest-point projection between the segment and the other collider
            // give an approximate nearest pair, so a pair that only just touches can be missed
            // here, while Unity's overlap test is exact.
            for (int i = 0; i < 4; i++) p = ClosestOnSegment(b.Closest(p), p0, p1);
            return (b.Closest(p) - p).sqrMagnitude < r * r;
        }

        static void Tell(KeyValuePair<Collider, Collider> pair, string message)
        {
            Tell(pair.Key, pair.Value, message);
            Tell(pair.Value, pair.Key, message);
        }
        static void Tell(Collider to, Collider other, string message)
        {
            if (to == null || other == null) return;
            object[] args = { other };
            // Only the collider's own GameObject gets the message in this stub, while Unity also
            // sends it to the GameObject of the Rigidbody the collider is attached to when that is
            // a different object.
            foreach (var c in to.gameObject.GetComponents<MonoBehaviour>())
            {
                var m = Engine.FindMethod(c.GetType(), message, 1);
                if (m != null && !c.m_destroyed) Engine.Call(c, m, args);
            }
        }

        static bool First(List<RaycastHit> hits, out RaycastHit hitInfo)
        {
            hitInfo = hits.Count > 0 ? hits[0] : new RaycastHit();
            return hits.Count > 0;
        }

        // Every hit of a ray (radius 0) or a swept sphere, nearest first; colliders that the start already overlaps are not hit.
        static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float radius, float maxDistance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            float len = direction.magnitude;
            if (len < 1E-12f) return hits;
            Vector3 d = direction / len;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                float t;
                if (!Usable(c, layerMask) || (c.Closest(origin) - origin).sqrMagnitude <= radius * radius) continue;
                if (!c.Cast(origin, d, radius, out t) || t > maxDistance) continue;
                Vector3 centre = origin + d * t;
                if (radius > 0f)
                {
                    Vector3 p = c.Closest(centre);
                    hits.Add(new RaycastHit(p, (centre - p).normalized, t, c));
                }
                else hits.Add(new RaycastHit(centre, c.SurfaceNormal(centre), t, c));
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }

        internal static Vector3 ClosestOnSegment(Vector3 p, Vector3 a, Vector3 b)
        {
            Vector3 ab = b - a;
            float l2 = ab.sqrMagnitude;
            if (l2 < 1E-12f) return a;
            return a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / l2);
        }

        internal static bool RaySphere(Vector3 o, Vector3 d, Vector3 c, float r, out float t)
        {
            t = 0f;
            Vector3 m = o - c;
            float b = Vector3.Dot(m, d), q = Vector3.Dot(m, m) - r * r;
            if (q <= 0f || b > 0f) return false;
            float disc = b * b - q;
            if (disc < 0f) return false;
            t = -b - Mathf.Sqrt(disc);
            return true;
        }

        internal static bool RayCapsule(Vector3 o, Vector3 d, Vector3 a, Vector3 b, float r, out float t)
        {
            t = float.PositiveInfinity;
            if ((ClosestOnSegment(o, a, b) - o).sqrMagnitude <= r * r) return false;
            float ts;
            if (RaySphere(o, d, a, r, out ts)) t = Mathf.Min(t, ts);
            if (RaySphere(o, d, b, r, out ts)) t = Mathf.Min(t, ts);
            Vector3 axis = b - a;
            float len = axis.magnitude;
            if (len > 1E-6f)
            {
                Vector3 n = axis / len, m = o - a;
                Vector3 dp = d - n * Vector3.Dot(d, n), mp = m - n * Vector3.Dot(m, n);
                float A = Vector3.Dot(dp, dp), B = Vector3.Dot(dp, mp), C = Vector3.Dot(mp, mp) - r * r, disc = B * B - A * C;
                if (A > 1E-12f && disc >= 0f)
                {
                    float tc = (-B - Mathf.Sqrt(disc)) / A, s = Vector3.Dot(m + d * tc, n);
                    if (tc >= 0f && s >= 0f && s <= len) t = Mathf.Min(t, tc);
                }
            }
            return !float.IsInfinity(t);
        }

        internal static bool RayBox(Vector3 o, Vector3 d, Vector3 c, Quaternion rot, Vector3 e, out float t)
        {
            t = 0f;
            Quaternion inv = Quaternion.Inverse(rot);
            Vector3 lo = inv * (o - c), ld = inv * d;
            float tmin = 0f, tmax = float.PositiveInfinity;
            bool inside = true;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(lo[i]) > e[i]) inside = false;
                if (Mathf.Abs(ld[i]) < 1E-12f) { if (Mathf.Abs(lo[i]) > e[i]) return false; continue; }
                float t1 = (-e[i] - lo[i]) / ld[i], t2 = (e[i] - lo[i]) / ld[i];
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                tmin = Mathf.Max(tmin, t1);
                tmax = Mathf.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            if (inside) return false;
            t = tmin;
            return true;
        }

        // A sphere of radius r swept against a box: the box grown by r along each axis, and its twelve edges as capsules.
        internal static bool SphereBox(Vector3 o, Vector3 d, float r, Vector3 c, Quaternion rot, Vector3 e, out float t)
        {
            t = float.PositiveInfinity;
            float ts;
            for (int i = 0; i < 3; i++)
            {
                Vector3 g = e;
                g[i] += r;
                if (RayBox(o, d, c, rot, g, out ts)) t = Mathf.Min(t, ts);
                int j = (i + 1) % 3, k = (i + 2) % 3;
                for (int sj = -1; sj <= 1; sj += 2)
                    for (int sk = -1; sk <= 1; sk += 2)
                    {
                        Vector3 a = Vector3.zero;
                        a[j] = sj * e[j];
                        a[k] = sk * e[k];
                        Vector3 b = a;
                        a[i] = -e[i];
                        b[i] = e[i];
                        if (RayCapsule(o, d, c + rot * a, c + rot * b, r, out ts)) t = Mathf.Min(t, ts);
                    }
            }
            return !float.IsInfinity(t);
        }
    }
}
