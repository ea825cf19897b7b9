// Stand-in for the Unity engine: Collider, BoxCollider, SphereCollider, CapsuleCollider, CharacterController and Rigidbody (no simulation).
namespace UnityEngine
{
    public partial class Collider : Component
    {
        bool m_Enabled = true;
        public Collider() { }

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger { get; set; }
        public Bounds bounds { get { return WorldBounds(); } }

        internal virtual Bounds WorldBounds() { return new Bounds(transform.position, Vector3.zero); }
        // Distance t along the unit direction d at which a sphere of radius r from o first touches the collider.
        internal virtual bool Cast(Vector3 o, Vector3 d, float r, out float t) { t = 0f; return false; }
        // The point of the solid nearest to p (p itself when inside).
        internal virtual Vector3 Closest(Vector3 p) { return transform.position; }
        internal virtual Vector3 SurfaceNormal(Vector3 p) { return (p - Closest(p)).normalized; }

        internal static Vector3 AbsScale(Transform t) { Vector3 s = t.lossyScale; return new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)); }
    }

    public partial class BoxCollider : Collider
    {
        public BoxCollider() { }
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        void World(out Vector3 c, out Quaternion rot, out Vector3 e)
        {
            c = transform.TransformPoint(center);
            rot = transform.rotation;
            e = Vector3.Scale(size, AbsScale(transform)) * 0.5f;
            e = new Vector3(Mathf.Abs(e.x), Mathf.Abs(e.y), Mathf.Abs(e.z));
        }

        internal override Bounds WorldBounds()
        {
            Vector3 c, e; Quaternion rot;
            World(out c, out rot, out e);
            Vector3 ax = rot * new Vector3(e.x, 0f, 0f), ay = rot * new Vector3(0f, e.y, 0f), az = rot * new Vector3(0f, 0f, e.z);
            Vector3 w = new Vector3(Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x), Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y),
                Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z));
            return new Bounds(c, w * 2f);
        }
        internal override bool Cast(Vector3 o, Vector3 d, float r, out float t)
        {
            Vector3 c, e; Quaternion rot;
            World(out c, out rot, out e);
            return r > 0f ? Physics.SphereBox(o, d, r, c, rot, e, out t) : Physics.RayBox(o, d, c, rot, e, out t);
        }
        internal override Vector3 Closest(Vector3 p)
        {
            Vector3 c, e; Quaternion rot;
            World(out c, out rot, out e);
            Vector3 l = Quaternion.Inverse(rot) * (p - c);
            return c + rot * Vector3.Min(Vector3.Max(l, -e), e);
        }
        internal override Vector3 SurfaceNormal(Vector3 p)
        {
            Vector3 c, e; Quaternion rot;
            World(out c, out rot, out e);
            Vector3 l = Quaternion.Inverse(rot) * (p - c);
            int best = 0;
            for (int i = 1; i < 3; i++) if (Mathf.Abs(l[i]) - e[i] > Mathf.Abs(l[best]) - e[best]) best = i;
            Vector3 n = Vector3.zero;
            n[best] = l[best] >= 0f ? 1f : -1f;
            return rot * n;
        }
    }

    public partial class SphereCollider : Collider
    {
        public SphereCollider() { }
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
        float WorldRadius { get { Vector3 s = AbsScale(transform); return Mathf.Abs(radius) * Mathf.Max(s.x, Mathf.Max(s.y, s.z)); } }

        internal override Bounds WorldBounds() { float r = WorldRadius; return new Bounds(WorldCenter, new Vector3(r, r, r) * 2f); }
        internal override bool Cast(Vector3 o, Vector3 d, float r, out float t) { return Physics.RaySphere(o, d, WorldCenter, WorldRadius + r, out t); }
        internal override Vector3 Closest(Vector3 p)
        {
            Vector3 c = WorldCenter, v = p - c;
            float r = WorldRadius;
            return v.sqrMagnitude <= r * r ? p : c + v.normalized * r;
        }
        internal override Vector3 SurfaceNormal(Vector3 p) { return (p - WorldCenter).normalized; }
        internal override void Capsule(out Vector3 a, out Vector3 b, out float r) { a = b = WorldCenter; r = WorldRadius; }
    }

    // Shared by CapsuleCollider and CharacterController: a segment a-b swept by radius r, in world space.
    public partial class Collider
    {
        internal virtual void Capsule(out Vector3 a, out Vector3 b, out float r) { a = b = transform.position; r = 0f; }

        internal static void CapsuleOf(Transform tr, Vector3 center, float radius, float height, int direction, bool upright,
            out Vector3 a, out Vector3 b, out float r)
        {
            Vector3 s = AbsScale(tr);
            float sa = s[direction], so = Mathf.Max(s[(direction + 1) % 3], s[(direction + 2) % 3]);
            r = Mathf.Abs(radius) * so;
            float half = Mathf.Max(Mathf.Abs(height) * sa * 0.5f - r, 0f);
            Vector3 axis = Vector3.zero;
            axis[direction] = 1f;
            axis = upright ? axis : tr.rotation * axis;
            Vector3 c = tr.TransformPoint(center);
            a = c - axis * half;
            b = c + axis * half;
        }

        internal Bounds CapsuleBounds()
        {
            Vector3 a, b; float r;
            Capsule(out a, out b, out r);
            Bounds bo = new Bounds(a, Vector3.zero);
            bo.Encapsulate(b);
            bo.Expand(r * 2f);
            return bo;
        }
        internal bool CapsuleCast(Vector3 o, Vector3 d, float rr, out float t)
        {
            Vector3 a, b; float r;
            Capsule(out a, out b, out r);
            return Physics.RayCapsule(o, d, a, b, r + rr, out t);
        }
        internal Vector3 CapsuleClosest(Vector3 p)
        {
            Vector3 a, b; float r;
            Capsule(out a, out b, out r);
            Vector3 s = Physics.ClosestOnSegment(p, a, b), v = p - s;
            return v.sqrMagnitude <= r * r ? p : s + v.normalized * r;
        }
        internal Vector3 CapsuleNormal(Vector3 p)
        {
            Vector3 a, b; float r;
            Capsule(out a, out b, out r);
            return (p - Physics.ClosestOnSegment(p, a, b)).normalized;
        }
    }

    public partial class CapsuleCollider : Collider
    {
        public CapsuleCollider() { }
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;

        internal override void Capsule(out Vector3 a, out Vector3 b, out float r) { CapsuleOf(transform, center, radius, height, direction, false, out a, out b, out r); }
        internal override Bounds WorldBounds() { return CapsuleBounds(); }
        internal override bool Cast(Vector3 o, Vector3 d, float r, out float t) { return CapsuleCast(o, d, r, out t); }
        internal override Vector3 Closest(Vector3 p) { return CapsuleClosest(p); }
        internal override Vector3 SurfaceNormal(Vector3 p) { return CapsuleNormal(p); }
    }

    public partial class CharacterController : Collider
    {
        public CharacterController() { }
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public float slopeLimit { get; set; } = 45f;
        public float stepOffset { get; set; } = 0.3f;
        public float skinWidth { get; set; } = 0.08f;
        /// <summary>
        /// slopeLimit, skinWidth, minMoveDistance and detectCollisions are stored but never read by
        /// Move, whereas Unity's controller refuses slopes steeper than slopeLimit, keeps a
        /// skinWidth gap from colliders and skips moves shorter than minMoveDistance.
        /// </summary>
        public float minMoveDistance { get; set; } = 0.001f;
        public bool detectCollisions { get; set; } = true;
        public bool isGrounded { get; private set; }
        public Vector3 velocity { get; private set; }
        public CollisionFlags collisionFlags { get; private set; }

        // No walls: the sideways motion is applied whole, and so is a rise. Otherwise the foot sphere, lifted by
        // stepOffset, is swept down by the fall: it stops a hair above the first solid collider it meets (the
        // level's ground), which counts as standing on ground; a foot a little inside the ground steps out onto it.
        public CollisionFlags Move(Vector3 motion)
        {
            Vector3 start = transform.position;
            transform.position = start + new Vector3(motion.x, Mathf.Max(motion.y, 0f), motion.z);
            isGrounded = false;
            if (motion.y <= 0f)
            {
                Vector3 a, b; float r, t;
                Capsule(out a, out b, out r);
                float lift = Mathf.Max(stepOffset, 0f), dy = motion.y;
                if (Physics.SweepSolid(this, a + Vector3.up * lift, r, Vector3.down, lift - motion.y + 2f * Physics.ContactGap, out t))
                {
                    dy = lift + Physics.ContactGap - t;
                    isGrounded = true;
                }
                transform.position = transform.position + Vector3.up * dy;
            }
            velocity = Time.deltaTime > 0f ? (transform.position - start) / Time.deltaTime : Vector3.zero;
            // Only Below is ever reported, where Unity also reports Sides and Above when the
            // capsule meets walls or ceilings.
            collisionFlags = isGrounded ? CollisionFlags.Below : CollisionFlags.None;
            return collisionFlags;
        }

        internal override void Capsule(out Vector3 a, out Vector3 b, out float r) { CapsuleOf(transform, center, radius, height, 1, true, out a, out b, out r); }
        internal override Bounds WorldBounds() { return CapsuleBounds(); }
        internal override bool Cast(Vector3 o, Vector3 d, float r, out float t) { return CapsuleCast(o, d, r, out t); }
        internal override Vector3 Closest(Vector3 p) { return CapsuleClosest(p); }
        internal override Vector3 SurfaceNormal(Vector3 p) { return CapsuleNormal(p); }
    }

    public partial class Rigidbody : Component
    {
        public Rigidbody() { }
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public bool freezeRotation { get; set; }
        public CollisionDetectionMode collisionDetectionMode { get; set; }

        // No simulation: a force changes the velocity as one physics step would.
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            float step = Time.fixedDeltaTime;
            switch (mode)
            {
                case ForceMode.Force: velocity += force / mass * step; break;
                case ForceMode.Acceleration: velocity += force * step; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }
        public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddForce(new Vector3(x, y, z), mode); }
    }
}
