// Stand-in for Unity's colliders and Rigidbody: sphere, box and capsule shapes in world space, each
// able to give its closest point and to meet a ray; a Rigidbody integrates velocity, gravity and
// forces each fixed step.
using System;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public abstract class Collider : Component
    {
        internal bool isEnabled = true;

        public bool enabled { get => isEnabled; set => isEnabled = value; }
        public bool isTrigger;
        public Rigidbody attachedRigidbody => gameObject.GetComponentInParent<Rigidbody>();

        internal bool Live => isEnabled && !destroyed && gameObject.activeInHierarchy;

        /// <summary>The point of the shape nearest to p (p itself when inside).</summary>
        internal abstract Vector3 ClosestPoint(Vector3 p);
        /// <summary>Distance along a unit ray to the surface, entered from outside.</summary>
        internal abstract bool Ray(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal);
        internal abstract Vector3 Center { get; }
        internal abstract float BoundingRadius { get; }
        internal virtual bool Contains(Vector3 p) => (ClosestPoint(p) - p).sqrMagnitude < 1e-10f;

        protected float MaxScale
        {
            get { var s = transform.lossyScale; return Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
        }

        /// <summary>Ray against a sphere, from outside only.</summary>
        internal static bool RaySphere(Vector3 o, Vector3 d, Vector3 c, float r, out float t, out Vector3 n)
        {
            t = 0; n = Vector3.zero;
            Vector3 oc = o - c;
            float b = Vector3.Dot(oc, d), cc = oc.sqrMagnitude - r * r;
            if (cc <= 0) return false;
            float disc = b * b - cc;
            if (disc < 0 || b > 0) return false;
            t = -b - (float)Math.Sqrt(disc);
            n = (o + d * t - c).normalized;
            return true;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override Vector3 Center => transform.TransformPoint(center);
        internal float WorldRadius => radius * MaxScale;
        internal override float BoundingRadius => WorldRadius;

        internal override Vector3 ClosestPoint(Vector3 p)
        {
            Vector3 c = Center, d = p - c;
            float r = WorldRadius;
            return d.sqrMagnitude <= r * r ? p : c + d.normalized * r;
        }

        internal override bool Ray(Vector3 o, Vector3 d, out float t, out Vector3 n) => RaySphere(o, d, Center, WorldRadius, out t, out n);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override Vector3 Center => transform.TransformPoint(center);
        Vector3 Half => Vector3.Scale(size * 0.5f, Abs(transform.lossyScale));
        static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
        internal override float BoundingRadius => Half.magnitude;

        Vector3 ToLocal(Vector3 p) => Quaternion.Inverse(transform.rotation) * (p - Center);
        Vector3 ToWorld(Vector3 p) => Center + transform.rotation * p;

        internal override Vector3 ClosestPoint(Vector3 p)
        {
            Vector3 l = ToLocal(p), h = Half;
            return ToWorld(new Vector3(Mathf.Clamp(l.x, -h.x, h.x), Mathf.Clamp(l.y, -h.y, h.y), Mathf.Clamp(l.z, -h.z, h.z)));
        }

        /// <summary>The outward normal of the face nearest to a point inside the box, and the depth.</summary>
        internal Vector3 NearestFace(Vector3 p, out float depth)
        {
            Vector3 l = ToLocal(p), h = Half;
            depth = float.MaxValue; Vector3 n = Vector3.up;
            for (int i = 0; i < 3; i++)
            {
                float dPos = h[i] - l[i], dNeg = l[i] + h[i];
                if (dPos < depth) { depth = dPos; n = Vector3.zero; n[i] = 1; }
                if (dNeg < depth) { depth = dNeg; n = Vector3.zero; n[i] = -1; }
            }
            return transform.rotation * n;
        }

        internal override bool Ray(Vector3 o, Vector3 d, out float t, out Vector3 n)
        {
            t = 0; n = Vector3.zero;
            Vector3 lo = ToLocal(o), ld = Quaternion.Inverse(transform.rotation) * d, h = Half;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity; int axis = -1; float sign = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ld[i]) < 1e-9f)
                {
                    if (lo[i] < -h[i] || lo[i] > h[i]) return false;
                    continue;
                }
                float t1 = (-h[i] - lo[i]) / ld[i], t2 = (h[i] - lo[i]) / ld[i];
                float s = -1;
                if (t1 > t2) { var x = t1; t1 = t2; t2 = x; s = 1; }
                if (t1 > tmin) { tmin = t1; axis = i; sign = s; }
                tmax = Math.Min(tmax, t2);
            }
            if (tmin > tmax || tmin <= 0 || axis < 0) return false;
            t = tmin;
            Vector3 ln = Vector3.zero; ln[axis] = sign;
            n = transform.rotation * ln;
            return true;
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2;
        public int direction = 1;

        internal override Vector3 Center => transform.TransformPoint(center);
        internal float WorldRadius => radius * MaxScale;
        internal override float BoundingRadius => Math.Max(WorldRadius, height * MaxScale / 2);

        internal void Segment(out Vector3 a, out Vector3 b)
        {
            Vector3 axis = Vector3.zero; axis[direction] = 1;
            float half = Math.Max(0, height / 2 - radius);
            a = transform.TransformPoint(center + axis * half);
            b = transform.TransformPoint(center - axis * half);
        }

        internal static Vector3 OnSegment(Vector3 a, Vector3 b, Vector3 p)
        {
            Vector3 ab = b - a;
            float len = ab.sqrMagnitude;
            return len < 1e-12f ? a : a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / len);
        }

        internal override Vector3 ClosestPoint(Vector3 p)
        {
            Segment(out var a, out var b);
            Vector3 s = OnSegment(a, b, p), d = p - s;
            float r = WorldRadius;
            return d.sqrMagnitude <= r * r ? p : s + d.normalized * r;
        }

        internal override bool Ray(Vector3 o, Vector3 d, out float t, out Vector3 n)
        {
            t = 0; n = Vector3.zero;
            if (Contains(o)) return false;
            // March along the ray by the distance to the shape: exact enough for a convex capsule.
            Segment(out var a, out var b);
            float r = WorldRadius, travelled = 0;
            for (int i = 0; i < 64 && travelled < 1e5f; i++)
            {
                Vector3 p = o + d * travelled;
                Vector3 s = OnSegment(a, b, p);
                float dist = (p - s).magnitude - r;
                if (dist < 1e-4f) { t = travelled; n = (p - s).normalized; return true; }
                travelled += dist;
            }
            return false;
        }
    }

    public class MeshCollider : Collider
    {
        internal override Vector3 Center => transform.position;
        internal override float BoundingRadius => 0;
        internal override Vector3 ClosestPoint(Vector3 p) => Center;
        /// <summary>
        /// Any ray misses a MeshCollider here, and its closest point is its transform's position
        /// for any query point, unlike Unity, which tests rays and points against the actual mesh.
        /// </summary>
        internal override bool Ray(Vector3 o, Vector3 d, out float t, out Vector3 n) { t = 0; n = Vector3.zero; return false; }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public float drag;
        public bool useGravity = true;
        public bool isKinematic;
        internal Vector3 force;

        public void AddForce(Vector3 f) => AddForce(f, ForceMode.Force);
        public void AddForce(Vector3 f, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: force += f / mass; break;
                case ForceMode.Acceleration: force += f; break;
                case ForceMode.Impulse: velocity += f / mass; break;
                default: velocity += f; break;
            }
        }
        public void AddForce(float x, float y, float z) => AddForce(new Vector3(x, y, z));
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
        /// <summary>
        /// This is the collider's own transform even when a Rigidbody on a parent holds the
        /// collider, unlike Unity, which gives the Rigidbody's transform whenever one is attached.
        /// </summary>
        public Transform transform => collider != null ? collider.transform : null;
        public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Rigidbody rigidbody => collider.attachedRigidbody;
        public Vector3 relativeVelocity;
        /// <summary>
        /// This array stays empty here, because the physics step never fills it, unlike Unity,
        /// which lists the contact points of the collision.
        /// </summary>
        public ContactPoint[] contacts = new ContactPoint[0];
    }

    public struct ContactPoint
    {
        public Vector3 point;
        public Vector3 normal;
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }
}
