// Stand-in for the Unity engine's physics (written for this project, not Unity's code), plain:
// each body moves as a sphere, is pushed out of solid colliders and gets trigger messages.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1f;
        [System.NonSerialized] internal Vector3 force;
        [System.NonSerialized] internal HashSet<Collider> triggers = new HashSet<Collider>();

        // ForceMode.Force: summed, applied as velocity += force / mass * dt at the physics step.
        public void AddForce(Vector3 force) => this.force += force;
    }

    public abstract class Collider : Component
    {
        public bool isTrigger;
        public bool enabled = true;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        internal float Scale
        {
            get { Vector3 s = transform.lossyScale; return Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)); }
        }

        // Moves the sphere (p, r) out of this collider; false when they do not overlap.
        internal abstract bool Push(ref Vector3 p, float r);

        // The ray's hit if nearer than max.
        internal abstract bool Cast(Vector3 o, Vector3 dir, float max, ref RaycastHit hit);

        protected bool Hit(ref RaycastHit hit, Vector3 point, Vector3 normal, float distance, int triangle)
        {
            hit = new RaycastHit { point = point, normal = normal, distance = distance, collider = this, triangleIndex = triangle };
            return true;
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        public Vector3 center;

        internal Vector3 WorldCenter => transform.TransformPoint(center);
        internal float WorldRadius => radius * Scale;

        internal override bool Push(ref Vector3 p, float r)
        {
            Vector3 c = WorldCenter;
            float reach = WorldRadius + r, d = (p - c).magnitude;
            if (d >= reach) return false;
            p = c + (d > 1e-5f ? (p - c) / d : Vector3.up) * reach;
            return true;
        }

        // A ray that starts inside the sphere does not hit it.
        internal override bool Cast(Vector3 o, Vector3 dir, float max, ref RaycastHit hit)
        {
            Vector3 oc = o - WorldCenter;
            float R = WorldRadius, b = Vector3.Dot(oc, dir), disc = b * b - oc.sqrMagnitude + R * R;
            if (oc.sqrMagnitude <= R * R || disc < 0) return false;
            float t = -b - Mathf.Sqrt(disc);
            return t >= 0 && t <= max && Hit(ref hit, o + dir * t, (oc + dir * t) / R, t, -1);
        }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;

        // The bounding sphere in world space: an early way out of the triangle loops.
        bool Near(Vector3 p, float r) => sharedMesh != null && (p - transform.TransformPoint(sharedMesh.boundsCenter)).magnitude <= sharedMesh.boundsRadius * Scale + r;

        // World-space triangles with their index in the mesh's whole triangle list.
        IEnumerable<(Vector3 a, Vector3 b, Vector3 c, Vector3 n, int i)> Triangles()
        {
            Vector3[] v = sharedMesh.vertices.Select(transform.TransformPoint).ToArray();
            int index = 0;
            for (int s = 0; s < sharedMesh.subMeshCount; s++)
            {
                int[] t = sharedMesh.GetTriangles(s);
                for (int k = 0; k + 2 < t.Length; k += 3, index++)
                {
                    Vector3 a = v[t[k]], b = v[t[k + 1]], c = v[t[k + 2]], n = Vector3.Cross(b - a, c - a).normalized;
                    if (n != Vector3.zero) yield return (a, b, c, n, index);
                }
            }
        }

        // With a little slack, so that a point on an edge shared by two triangles is in one of them.
        static bool Inside(Vector3 q, Vector3 a, Vector3 b, Vector3 c, Vector3 n) =>
            Vector3.Dot(Vector3.Cross(b - a, q - a), n) >= -1e-3f && Vector3.Dot(Vector3.Cross(c - b, q - b), n) >= -1e-3f && Vector3.Dot(Vector3.Cross(a - c, q - c), n) >= -1e-3f;

        static Vector3 OnSegment(Vector3 p, Vector3 a, Vector3 b) => a + (b - a) * Mathf.Clamp01(Vector3.Dot(p - a, b - a) / (b - a).sqrMagnitude);

        static Vector3 Closest(Vector3 p, Vector3 a, Vector3 b, Vector3 c, Vector3 n)
        {
            Vector3 q = p - n * Vector3.Dot(p - a, n);
            if (Inside(q, a, b, c, n)) return q;
            return new[] { OnSegment(p, a, b), OnSegment(p, b, c), OnSegment(p, c, a) }.OrderBy(x => (x - p).sqrMagnitude).First();
        }

        // Pushed out of each triangle it reaches, to the side its centre is on.
        internal override bool Push(ref Vector3 p, float r)
        {
            if (!Near(p, r)) return false;
            bool pushed = false;
            foreach (var t in Triangles())
            {
                Vector3 q = Closest(p, t.a, t.b, t.c, t.n), away = p - q;
                if (away.sqrMagnitude >= r * r) continue;
                p = q + (away.magnitude > 1e-5f ? away.normalized : t.n) * r;
                pushed = true;
            }
            return pushed;
        }

        // Front faces face against the ray (normal = (b - a) x (c - a)); back faces only when
        // Physics.queriesHitBackfaces.
        internal override bool Cast(Vector3 o, Vector3 dir, float max, ref RaycastHit hit)
        {
            if (sharedMesh == null || !Near(o + dir * Mathf.Clamp(Vector3.Dot(transform.TransformPoint(sharedMesh.boundsCenter) - o, dir), 0, max), 0)) return false;
            bool any = false;
            foreach (var t in Triangles())
            {
                float dn = Vector3.Dot(dir, t.n);
                if (dn == 0 || dn > 0 && !Physics.queriesHitBackfaces) continue;
                float d = Vector3.Dot(t.a - o, t.n) / dn;
                if (d < 0 || d > max || !Inside(o + dir * d, t.a, t.b, t.c, t.n)) continue;
                any = Hit(ref hit, o + dir * d, t.n, d, t.i);
                max = d;
            }
            return any;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
        public int triangleIndex;
    }

    public static class Physics
    {
        public static bool queriesHitBackfaces;

        static IEnumerable<Collider> Colliders(int mask, QueryTriggerInteraction q) =>
            Engine.ActiveComponents<Collider>().Where(c => c.enabled && ((1 << c.gameObject.layer) & mask) != 0 && !(c.isTrigger && q == QueryTriggerInteraction.Ignore));

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = -5, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Raycast(origin, direction, out _, maxDistance, layerMask, queryTriggerInteraction);

        // The nearest hit; UseGlobal hits triggers, as Unity's default queriesHitTriggers does.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = -5, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            hitInfo = default;
            bool any = false;
            foreach (Collider c in Colliders(layerMask, queryTriggerInteraction))
                if (c.Cast(origin, direction.normalized, any ? hitInfo.distance : maxDistance, ref hitInfo)) any = true;
            return any;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Colliders(layerMask, queryTriggerInteraction).Where(c => { Vector3 p = position; return c.Push(ref p, radius); }).ToArray();

        // After each FixedUpdate pass: forces, motion, push-out of solids, trigger enter and exit.
        internal static void Simulate(float step)
        {
            var colliders = Colliders(-1, QueryTriggerInteraction.Collide).Select(c => (c, body: c.attachedRigidbody)).ToList();
            foreach (Rigidbody rb in Engine.ActiveComponents<Rigidbody>())
            {
                rb.velocity += rb.force * (step / rb.mass);
                rb.force = Vector3.zero;
                SphereCollider own = rb.GetComponent<SphereCollider>();
                float r = own != null ? own.WorldRadius : 0.5f;
                Vector3 offset = own != null ? own.WorldCenter - rb.transform.position : Vector3.zero;
                Vector3 p = rb.transform.position + offset + rb.velocity * step;
                var touching = new HashSet<Collider>();
                foreach (var (c, body) in colliders)
                {
                    if (body == rb) continue;
                    Vector3 s = p;
                    if (!c.Push(ref s, r)) continue;
                    if (c.isTrigger) { touching.Add(c); continue; }
                    Vector3 n = (s - p).normalized;
                    p = s;
                    float into = Vector3.Dot(rb.velocity, n);
                    // The speed into the surface is removed; friction (0.6, Unity's default) slows the rest.
                    if (into < 0) rb.velocity = Vector3.MoveTowards(rb.velocity - n * into, Vector3.zero, -0.6f * into);
                }
                rb.transform.position = p - offset;
                foreach (Collider c in touching.Except(rb.triggers).ToList()) Trigger(rb, own, c, "OnTriggerEnter");
                foreach (Collider c in rb.triggers.Except(touching).ToList()) if (c) Trigger(rb, own, c, "OnTriggerExit");
                rb.triggers = touching;
            }
        }

        static void Trigger(Rigidbody rb, Collider own, Collider other, string message)
        {
            foreach (MonoBehaviour mb in rb.GetComponents<MonoBehaviour>()) Engine.Send(mb, message, other);
            foreach (MonoBehaviour mb in other.GetComponents<MonoBehaviour>()) Engine.Send(mb, message, new object[] { own });
        }
    }
}
