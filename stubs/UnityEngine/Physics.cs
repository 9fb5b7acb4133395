// Stand-in for the Unity engine: 3D physics bodies that move by velocity and gravity each fixed step,
// and the colliders (Collider; sphere, and a mesh taken as its bounds box), which raise
// OnCollisionEnter on both objects when a sphere with a body begins to overlap another.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            switch (mode)
            {
                case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                case ForceMode.VelocityChange: velocity += force; break;
            }
        }

        /// <summary>
        /// angularVelocity is kept but never turns the transform, unlike Unity, which rotates the
        /// body by it.
        /// </summary>
        internal void Move(float dt)
        {
            if (isKinematic) return;
            if (useGravity) velocity += Physics.gravity * dt;
            transform.position += velocity * dt;
        }
    }

    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        /// <summary>The world box the collider covers.</summary>
        internal virtual Bounds WorldBounds { get { return new Bounds(transform.position, transform.lossyScale); } }

        /// <summary>The point of the collider nearest to a world point (the point itself when inside).</summary>
        public virtual Vector3 ClosestPoint(Vector3 position)
        {
            Vector3 min = WorldBounds.min, max = WorldBounds.max;
            return new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
        internal float WorldRadius
        {
            get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); }
        }

        public override Vector3 ClosestPoint(Vector3 position)
        {
            Vector3 d = position - WorldCenter;
            return d.magnitude <= WorldRadius ? position : WorldCenter + d.normalized * WorldRadius;
        }
    }

    /// <summary>Takes the shape of its mesh's bounds: a box in the object's own space.</summary>
    public class MeshCollider : Collider
    {
        [SerializeField] Mesh m_Mesh;
        public Mesh sharedMesh
        {
            get { return m_Mesh ?? GetComponent<MeshFilter>()?.sharedMesh; }
            set { m_Mesh = value; }
        }

        public override Vector3 ClosestPoint(Vector3 position)
        {
            Mesh mesh = sharedMesh;
            if (mesh == null) return transform.position;
            Vector3 p = transform.InverseTransformPoint(position), min = mesh.bounds.min, max = mesh.bounds.max;
            p = new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));
            return transform.TransformPoint(p);
        }
    }

    /// <summary>What a collision message tells about the other collider.</summary>
    public class Collision
    {
        internal Collision(Collider other) { collider = other; }
        public Collider collider { get; }
        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return rigidbody != null ? rigidbody.transform : collider.transform; } }
    }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Step(float dt)
        {
            var live = StandInEngine.LiveObjects().Where(g => g.activeInHierarchy).ToList();
            foreach (var body in live.SelectMany(g => g.GetComponents<Rigidbody>()))
                body.Move(dt);

            var colliders = live.SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled && !c.isTrigger)
                .Select(c => (collider: c, body: c.attachedRigidbody)).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var (a, ra) = colliders[i];
                    var (b, rb) = colliders[j];
                    // Pairs where neither collider has a body are skipped, but a kinematic body
                    // still gets messages against a static collider, which Unity does not send.
                    if ((ra == null && rb == null) || ra == rb || !Overlap(a, b)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    // Overlapping bodies are neither stopped nor pushed apart, as Unity's solver
                    // would do; they only get the Enter message, with no Stay or Exit message.
                    Send(a, b);
                    Send(b, a);
                }
            touching = now;
        }

        /// <summary>A sphere against any collider: the other's nearest point lies within the radius.</summary>
        static bool Overlap(Collider a, Collider b)
        {
            if (!(a is SphereCollider s)) { if (!(b is SphereCollider)) return false; s = (SphereCollider)b; b = a; }
            return (b.ClosestPoint(s.WorldCenter) - s.WorldCenter).magnitude <= s.WorldRadius;
        }

        static void Send(Collider self, Collider other)
        {
            if (self.destroyed || other.destroyed) return;
            var collision = new Collision(other);
            foreach (var mb in self.GetComponents<MonoBehaviour>())
                StandInEngine.CallMessage(mb, "OnCollisionEnter", collision);
        }
    }
}
