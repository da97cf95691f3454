// Stand-in for the Unity engine's physics (not the real engine): sphere colliders, bodies that move by
// their velocity, contact messages when colliders start to overlap, rays and overlap queries. No solver:
// a body that meets a solid collider stops and rests on it while they touch.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        internal virtual float Radius { get { return 0f; } }
        internal Vector3 Centre { get { return transform.position; } }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override float Radius { get { return radius; } }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public bool isKinematic;
        public float mass = 1f;
        internal Vector3 start;
        internal bool resting;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            // Velocity changes at once in this stub, whereas Unity collects added forces and
            // applies them during the next physics step.
            velocity += mode == ForceMode.Impulse || mode == ForceMode.VelocityChange ? force / (mode == ForceMode.Impulse ? mass : 1f) : force * Time.fixedDeltaTime / (mode == ForceMode.Force ? mass : 1f);
        }

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
        {
            Vector3 dir = transform.position - (explosionPosition - Vector3.up * upwardsModifier);
            float falloff = 1f - Vector3.Distance(transform.position, explosionPosition) / explosionRadius;
            if (falloff <= 0f) return;
            resting = false;
            AddForce(dir.normalized * explosionForce * falloff, mode);
        }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    /// <summary>
    /// Empty in this stub: Unity's Ray carries an origin and a direction.
    /// </summary>
    public struct Ray { }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders()
        {
            return Engine.Live().SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled).ToList();
        }

        static bool Solid(Collider a, Collider b) { return !a.isTrigger && !b.isTrigger; }

        // Distance from the origin to the segment p0-p1.
        static float SegmentDistance(Vector3 p0, Vector3 p1)
        {
            Vector3 d = p1 - p0;
            float t = d.sqrMagnitude < 1e-12f ? 0f : Mathf.Clamp01(-Vector3.Dot(p0, d) / d.sqrMagnitude);
            return (p0 + d * t).magnitude;
        }

        /// <summary>One physics step: bodies move, then colliders that start to touch get their messages.</summary>
        public static void Simulate(float dt)
        {
            List<Rigidbody> bodies = Engine.Live().SelectMany(g => g.GetComponents<Rigidbody>()).ToList();
            foreach (Rigidbody rb in bodies)
            {
                rb.start = rb.transform.position;
                if (rb.isKinematic || rb.resting) continue;
                if (rb.useGravity) rb.velocity += gravity * dt;
                rb.transform.position = rb.transform.position + rb.velocity * dt;
            }
            List<Collider> all = Colliders();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            List<(Collider, Collider)> begun = new List<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if (ra != null && ra == rb) continue;
                    Vector3 moveA = ra != null ? ra.transform.position - ra.start : Vector3.zero;
                    Vector3 moveB = rb != null ? rb.transform.position - rb.start : Vector3.zero;
                    Vector3 rel = a.Centre - b.Centre;
                    if (SegmentDistance(rel - moveA + moveB, rel) > a.Radius + b.Radius) continue;
                    now.Add((a, b));
                    if (!touching.Contains((a, b))) begun.Add((a, b));
                }
            HashSet<Rigidbody> held = new HashSet<Rigidbody>(now.Where(p => Solid(p.Item1, p.Item2)).SelectMany(p => new[] { p.Item1.attachedRigidbody, p.Item2.attachedRigidbody }));
            foreach (Rigidbody body in bodies)
                body.resting = !body.isKinematic && held.Contains(body);
            touching = now;
            // Only the enter messages are sent here, never the stay or exit messages. They go to
            // any pair of colliders, even two without bodies, whereas Unity needs a rigidbody on
            // at least one of them.
            foreach ((Collider a, Collider b) in begun)
            {
                if (Solid(a, b))
                {
                    foreach (Rigidbody body in new[] { a.attachedRigidbody, b.attachedRigidbody })
                        if (body != null && !body.isKinematic) body.velocity = Vector3.zero;
                    Engine.SendToObject(a.gameObject, "OnCollisionEnter", new Collision { collider = b });
                    Engine.SendToObject(b.gameObject, "OnCollisionEnter", new Collision { collider = a });
                }
                else
                {
                    Engine.SendToObject(a.gameObject, "OnTriggerEnter", b);
                    Engine.SendToObject(b.gameObject, "OnTriggerEnter", a);
                }
            }
            foreach (ParticleSystem ps in Engine.Live().SelectMany(g => g.GetComponents<ParticleSystem>()).Where(p => p.isPlaying).ToList())
                if (Raycast(ps.transform.position, ps.transform.forward, out RaycastHit hit, 20f))
                    Engine.SendToObject(ps.gameObject, "OnParticleCollision", hit.collider.gameObject);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            float best = maxDistance;
            foreach (Collider c in Colliders())
            {
                Vector3 oc = origin - c.Centre;
                float r = c.Radius, b = Vector3.Dot(oc, dir), q = oc.sqrMagnitude - r * r;
                if (q <= 0f || b > 0f) continue;
                float disc = b * b - q;
                if (disc < 0f) continue;
                float t = -b - Mathf.Sqrt(disc);
                if (t <= best) { best = t; hitInfo = new RaycastHit { collider = c, distance = t, point = origin + dir * t }; }
            }
            return hitInfo.collider != null;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Colliders().Where(c => Vector3.Distance(c.Centre, position) <= radius + c.Radius).ToArray();
        }

        internal static void Clear() { touching.Clear(); }
    }
}
