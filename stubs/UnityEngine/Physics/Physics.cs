// Stand-in for UnityEngine.Physics and LayerMask: a small real physics. Each fixed step it moves the
// rigidbodies, pushes solid colliders apart, and sends OnTriggerEnter/Exit and OnCollisionEnter/Exit
// to both sides when a pair with a Rigidbody on one side starts or stops touching; raycasts and
// overlap queries honour layer masks, and IgnoreLayerCollision honours ignored layer pairs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        // The layer table: Unity's built-in layers and the project layers the code names.
        static readonly string[] names = new string[32];

        static LayerMask()
        {
            names[0] = "Default"; names[1] = "TransparentFX"; names[2] = "Ignore Raycast"; names[4] = "Water"; names[5] = "UI";
            names[8] = "World"; names[9] = "Shootable";
        }

        public int value;

        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };

        public static int NameToLayer(string name) => Array.IndexOf(names, name);
        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (var n in layerNames) { int l = NameToLayer(n); if (l >= 0) mask |= 1 << l; }
            return mask;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public const int AllLayers = ~0;
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        public static bool queriesHitTriggers = true;

        static readonly bool[,] ignored = new bool[32, 32];
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Reset()
        {
            Array.Clear(ignored, 0, ignored.Length);
            touching.Clear();
            gravity = new Vector3(0, -9.81f, 0);
        }

        public static void IgnoreLayerCollision(int layer1, int layer2) => IgnoreLayerCollision(layer1, layer2, true);
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
            ignored[layer1, layer2] = ignore;
            ignored[layer2, layer1] = ignore;
        }

        static List<Collider> Live() => Engine.colliders.Where(c => c.Live).ToList();

        public static bool Raycast(Vector3 origin, Vector3 direction) => Raycast(origin, direction, out _, Mathf.Infinity, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) => Raycast(origin, direction, out _, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) => Raycast(origin, direction, out _, maxDistance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) => Raycast(origin, direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) =>
            Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            var hits = RaycastAll(origin, direction, maxDistance, layerMask);
            hitInfo = hits.Length > 0 ? hits[0] : default;
            return hits.Length > 0;
        }

        /// <summary>Every collider the ray enters from outside, nearest first.</summary>
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            Vector3 d = direction.normalized;
            var hits = new List<RaycastHit>();
            if (d == Vector3.zero) return hits.ToArray();
            foreach (var c in Engine.colliders)
            {
                // The hits are sorted by distance, nearest first, which Unity's RaycastAll does
                // not promise: there the order of the results is undefined.
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || (c.isTrigger && !queriesHitTriggers) || !c.Live) continue;
                if (c.Ray(origin, d, out float t, out Vector3 n) && t <= maxDistance)
                    hits.Add(new RaycastHit { point = origin + d * t, normal = n, distance = t, collider = c });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius) => OverlapSphere(position, radius, AllLayers);
        /// <summary>
        /// Triggers are returned whatever queriesHitTriggers says, unlike Unity, where that setting
        /// decides by default. A MeshCollider matches only when the sphere reaches its transform's
        /// position.
        /// </summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) =>
            Engine.colliders.Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && c.Live && (c.ClosestPoint(position) - position).sqrMagnitude <= radius * radius).ToArray();

        /// <summary>The nearest points of two convex shapes, by alternating projection.</summary>
        static float Gap(Collider a, Collider b)
        {
            Vector3 pb = b.Center, pa = a.ClosestPoint(pb);
            for (int i = 0; i < 24; i++)
            {
                pb = b.ClosestPoint(pa);
                Vector3 next = a.ClosestPoint(pb);
                if ((next - pa).sqrMagnitude < 1e-10f) { pa = next; break; }
                pa = next;
            }
            return (pa - pb).magnitude;
        }

        static bool Ignored(Collider a, Collider b) => ignored[a.gameObject.layer, b.gameObject.layer];

        internal static void Step(float dt)
        {
            foreach (var rb in Engine.bodies.ToArray())
            {
                if (rb.destroyed || !rb.gameObject.activeInHierarchy) continue;
                if (!rb.isKinematic)
                {
                    rb.velocity += ((rb.useGravity ? gravity : Vector3.zero) + rb.force) * dt;
                    if (rb.drag > 0) rb.velocity *= 1 / (1 + rb.drag * dt);
                    rb.transform.position += rb.velocity * dt;
                }
                rb.force = Vector3.zero;
            }

            // Sweep along x: only colliders whose bounding spheres overlap on x are paired.
            var colliders = Live().Select(c => (c, center: c.Center, r: c.BoundingRadius + 0.01f, rb: c.attachedRigidbody))
                .OrderBy(e => e.center.x - e.r).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count && colliders[j].center.x - colliders[j].r <= colliders[i].center.x + colliders[i].r; j++)
                {
                    Collider a = colliders[i].c, b = colliders[j].c;
                    Rigidbody ra = colliders[i].rb, rb = colliders[j].rb;
                    if ((ra == null && rb == null) || (ra != null && ra == rb) || Ignored(a, b)) continue;
                    float reach = colliders[i].r + colliders[j].r;
                    if ((colliders[i].center - colliders[j].center).sqrMagnitude > reach * reach) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    // A gap of float noise (overlapping shapes that touch at their rims) is touching.
                    float gap = Gap(a, b);
                    if (gap > (trigger ? 1e-4f : 0.01f)) continue;
                    // A solid pair where neither side can move, such as a kinematic body against a
                    // static or kinematic collider, is still recorded and gets
                    // OnCollisionEnter/Exit here. Unity sends collision messages only when a
                    // non-kinematic Rigidbody is involved.
                    if (!trigger) Separate(a, ra, b, rb);
                    // One order for a pair however the sweep sorts it, so a meeting stays one pair.
                    now.Add(a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a));
                }

            // Only Enter and Exit messages are sent. A pair that keeps touching gets nothing more,
            // unlike Unity, which also sends OnTriggerStay or OnCollisionStay each step.
            foreach (var pair in now)
                if (!touching.Contains(pair)) Notify(pair, true);
            foreach (var pair in touching)
                if (!now.Contains(pair) && pair.Item1.Live && pair.Item2.Live) Notify(pair, false);
            touching.Clear();
            touching.UnionWith(now);
        }

        static void Notify((Collider a, Collider b) pair, bool enter)
        {
            var (a, b) = pair;
            if (a.isTrigger || b.isTrigger)
            {
                string m = enter ? "OnTriggerEnter" : "OnTriggerExit";
                Send(a, m, b);
                Send(b, m, a);
            }
            else
            {
                string m = enter ? "OnCollisionEnter" : "OnCollisionExit";
                Vector3 va = a.attachedRigidbody?.velocity ?? Vector3.zero, vb = b.attachedRigidbody?.velocity ?? Vector3.zero;
                Send(a, m, new Collision { collider = b, relativeVelocity = vb - va });
                Send(b, m, new Collision { collider = a, relativeVelocity = va - vb });
            }
        }

        static void Send(Collider to, string message, object arg)
        {
            if (!to || !to.gameObject.activeInHierarchy) return;
            var targets = new List<GameObject> { to.gameObject };
            var rb = to.attachedRigidbody;
            if (rb != null && rb.gameObject != to.gameObject) targets.Add(rb.gameObject);
            foreach (var go in targets)
                foreach (var c in go.components.ToArray())
                    if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Messages.Send(mb, message, arg, true);
        }

        /// <summary>Pushes the moving side (or both) out of a solid contact and stops motion into it.</summary>
        static void Separate(Collider a, Rigidbody ra, Collider b, Rigidbody rb)
        {
            bool moveA = ra != null && !ra.isKinematic, moveB = rb != null && !rb.isKinematic;
            if (!moveA && !moveB) return;
            Vector3 push = moveA ? Push(a, b) : -Push(b, a);
            if (push == Vector3.zero) return;
            float shareA = moveA && moveB ? 0.5f : moveA ? 1 : 0;
            Vector3 n = push.normalized;
            if (moveA)
            {
                ra.transform.position += push * shareA;
                float into = Vector3.Dot(ra.velocity, n);
                if (into < 0) ra.velocity -= n * into;
            }
            if (moveB)
            {
                rb.transform.position -= push * (1 - shareA);
                float into = Vector3.Dot(rb.velocity, -n);
                if (into < 0) rb.velocity += n * into;
            }
        }

        /// <summary>How far to move a (as a sphere or capsule) so that it no longer goes into b.</summary>
        static Vector3 Push(Collider a, Collider b)
        {
            Vector3 c; float r;
            switch (a)
            {
                case SphereCollider s: c = s.Center; r = s.WorldRadius; break;
                case CapsuleCollider cap:
                    cap.Segment(out var p0, out var p1);
                    c = CapsuleCollider.OnSegment(p0, p1, b.Center);
                    for (int i = 0; i < 8; i++) c = CapsuleCollider.OnSegment(p0, p1, b.ClosestPoint(c));
                    r = cap.WorldRadius;
                    break;
                case BoxCollider box:
                    c = box.Center;
                    var h = Vector3.Scale(box.size * 0.5f, box.transform.lossyScale);
                    r = Math.Min(Math.Abs(h.x), Math.Min(Math.Abs(h.y), Math.Abs(h.z)));
                    break;
                default: return Vector3.zero;
            }
            Vector3 q = b.ClosestPoint(c), d = c - q;
            float dist = d.magnitude;
            if (dist > 1e-5f) return dist < r ? d / dist * (r - dist) : Vector3.zero;
            if (b is BoxCollider bb)
            {
                Vector3 n = bb.NearestFace(c, out float depth);
                return n * (depth + r);
            }
            Vector3 away = c - b.Center;
            if (away == Vector3.zero) away = Vector3.up;
            float br = b is SphereCollider sb ? sb.WorldRadius : b is CapsuleCollider cb ? cb.WorldRadius : 0;
            return away.normalized * (br + r - away.magnitude);
        }
    }
}
