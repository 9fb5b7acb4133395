// Stand-in for the Unity engine: 2D bodies that move by velocity and gravity each fixed step, and
// box and circle colliders that raise the trigger/collision Enter messages when they begin to overlap;
// a body bounces off a still collider that has a bouncy material; Raycast tests the same shapes.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public float gravityScale { get; set; } = 1f;
        public float angularDrag { get; set; } = 0.05f;
        public bool isKinematic { get; set; }

        /// <summary>
        /// Mass is not modelled and isKinematic is not checked, so both modes act as for Unity's
        /// default mass of 1, and a kinematic body also gains velocity, where Unity's ignores
        /// forces.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            velocity += mode == ForceMode2D.Impulse ? force : force * Time.fixedDeltaTime;
        }

        internal void Move(float dt)
        {
            // A kinematic body stays still here, while Unity's still moves by its velocity and
            // only ignores gravity and forces.
            if (isKinematic) return;
            velocity += Physics2D.gravity * gravityScale * dt;
            transform.position += (Vector3)(velocity * dt);
            // angularDrag is never applied, so the spin keeps its speed, where Unity slows it by
            // angularDrag.
            if (angularVelocity != 0f) transform.Rotate(0f, 0f, angularVelocity * dt);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public PhysicsMaterial2D sharedMaterial;
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

        /// <summary>The shape's outline in world space (a polygon), or null for a circle.</summary>
        internal virtual Vector2[] Corners() { return null; }
        internal virtual float Radius() { return 0f; }
        internal Vector2 Centre() { return transform.TransformPoint(offset); }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2[] Corners()
        {
            Vector2 h = size / 2f;
            return new[] { new Vector2(-h.x, -h.y), new Vector2(h.x, -h.y), new Vector2(h.x, h.y), new Vector2(-h.x, h.y) }
                .Select(c => (Vector2)transform.TransformPoint(offset + c)).ToArray();
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override float Radius()
        {
            Vector3 s = transform.lossyScale;
            return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
        }
    }

    public enum ForceMode2D { Force, Impulse }

    public class PhysicsMaterial2D : Object
    {
        public float bounciness;
        public float friction = 0.4f;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public Vector2 normal;
        public float distance;
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public static class Physics2D
    {
        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Step(float dt)
        {
            var live = StandInEngine.LiveObjects().Where(g => g.activeInHierarchy).ToList();
            foreach (var body in live.SelectMany(g => g.GetComponents<Rigidbody2D>())) body.Move(dt);
            var colliders = live.SelectMany(g => g.GetComponents<Collider2D>()).Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    // A kinematic body against a static collider still gets OnCollisionEnter2D
                    // here, while Unity reports that contact only with useFullKinematicContacts.
                    if (a.attachedRigidbody == null && b.attachedRigidbody == null) continue;
                    if (!Overlap(a, b)) continue;
                    now.Add((a, b));
                    if (!touching.Contains((a, b))) Enter(a, b);
                }
            touching.Clear();
            touching.UnionWith(now);
        }

        static void Enter(Collider2D a, Collider2D b)
        {
            if (a.isTrigger || b.isTrigger)
            {
                Send(a, "OnTriggerEnter2D", b);
                Send(b, "OnTriggerEnter2D", a);
            }
            else
            {
                Bounce(a, b);
                Bounce(b, a);
                Send(a, "OnCollisionEnter2D", new Collision2D { collider = b, otherCollider = a });
                Send(b, "OnCollisionEnter2D", new Collision2D { collider = a, otherCollider = b });
            }
        }

        /// <summary>A moving body meeting a still collider with a bouncy material turns its velocity about
        /// the contact normal (circles against boxes or circles).</summary>
        static void Bounce(Collider2D mover, Collider2D wall)
        {
            Rigidbody2D body = mover.attachedRigidbody;
            if (body == null || wall.attachedRigidbody != null || wall.sharedMaterial == null || wall.sharedMaterial.bounciness <= 0f) return;
            Vector2 c = mover.Centre(), contact = wall.Corners() == null ? wall.Centre() : Closest(c, wall.Corners());
            Vector2 n = (c - contact).normalized;
            float along = Vector2.Dot(body.velocity, n);
            if (n == Vector2.zero || along >= 0f) return;
            body.velocity -= n * along * (1f + wall.sharedMaterial.bounciness);
        }

        static Vector2 Closest(Vector2 c, Vector2[] p)
        {
            Vector2 best = p[0];
            for (int i = 0; i < p.Length; i++)
            {
                Vector2 a = p[i], ab = p[(i + 1) % p.Length] - a;
                Vector2 q = a + ab * Mathf.Clamp01(Vector2.Dot(c - a, ab) / Vector2.Dot(ab, ab));
                if (Vector2.Distance(q, c) < Vector2.Distance(best, c)) best = q;
            }
            return best;
        }

        /// <summary>The nearest collider on the layers of the mask that the ray meets within distance.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -1)
        {
            Vector2 d = direction.normalized;
            var best = new RaycastHit2D { distance = float.PositiveInfinity };
            foreach (var col in StandInEngine.LiveObjects().Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0)
                         .SelectMany(g => g.GetComponents<Collider2D>()).Where(c => c.enabled))
            {
                Vector2[] p = col.Corners();
                if (p == null)
                {
                    Vector2 m = origin - col.Centre();
                    float b = Vector2.Dot(m, d), disc = b * b - (Vector2.Dot(m, m) - col.Radius() * col.Radius());
                    float t = disc < 0f ? -1f : -b - Mathf.Sqrt(disc);
                    if (t >= 0f && t <= distance && t < best.distance)
                        best = new RaycastHit2D { collider = col, distance = t, point = origin + d * t, normal = (origin + d * t - col.Centre()).normalized };
                    continue;
                }
                for (int i = 0; i < p.Length; i++)
                {
                    Vector2 a = p[i], e = p[(i + 1) % p.Length] - a;
                    float den = d.x * e.y - d.y * e.x;
                    if (Mathf.Abs(den) < 1E-09f) continue;
                    Vector2 w = a - origin;
                    float t = (w.x * e.y - w.y * e.x) / den, u = (w.x * d.y - w.y * d.x) / den;
                    if (t < 0f || t > distance || u < 0f || u > 1f || t >= best.distance) continue;
                    Vector2 n = new Vector2(-e.y, e.x).normalized;
                    best = new RaycastHit2D { collider = col, distance = t, point = origin + d * t, normal = Vector2.Dot(n, d) > 0f ? -n : n };
                }
            }
            return best.collider != null ? best : default(RaycastHit2D);
        }

        static void Send(Collider2D to, string message, object arg)
        {
            if (!to) return;
            // Only active and enabled behaviours get the message here, while Unity sends these
            // messages to disabled MonoBehaviours too.
            foreach (var mb in to.GetComponents<MonoBehaviour>().Where(m => m.isActiveAndEnabled))
                StandInEngine.CallMessage(mb, message, arg);
        }

        /// <summary>Separating-axis test for boxes (any rotation) and circles.</summary>
        internal static bool Overlap(Collider2D a, Collider2D b)
        {
            Vector2[] pa = a.Corners(), pb = b.Corners();
            if (pa == null && pb == null) return Vector2.Distance(a.Centre(), b.Centre()) < a.Radius() + b.Radius();
            if (pa == null) return CirclePolygon(a.Centre(), a.Radius(), pb);
            if (pb == null) return CirclePolygon(b.Centre(), b.Radius(), pa);
            return !Separated(pa, pb) && !Separated(pb, pa);
        }

        static bool Separated(Vector2[] p, Vector2[] q)
        {
            for (int i = 0; i < p.Length; i++)
            {
                Vector2 edge = p[(i + 1) % p.Length] - p[i];
                Vector2 axis = new Vector2(-edge.y, edge.x);
                float minP = p.Min(v => Vector2.Dot(v, axis)), maxP = p.Max(v => Vector2.Dot(v, axis));
                float minQ = q.Min(v => Vector2.Dot(v, axis)), maxQ = q.Max(v => Vector2.Dot(v, axis));
                if (maxP <= minQ || maxQ <= minP) return true;
            }
            return false;
        }

        static bool CirclePolygon(Vector2 c, float r, Vector2[] p)
        {
            bool inside = true;
            for (int i = 0; i < p.Length; i++)
            {
                Vector2 a = p[i], b = p[(i + 1) % p.Length], ab = b - a;
                float t = Mathf.Clamp01(Vector2.Dot(c - a, ab) / Vector2.Dot(ab, ab));
                if (Vector2.Distance(a + ab * t, c) < r) return true;
                if (ab.x * (c.y - a.y) - ab.y * (c.x - a.x) < 0f) inside = false;
            }
            return inside;
        }
    }
}
