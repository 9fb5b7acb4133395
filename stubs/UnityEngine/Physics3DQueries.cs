// Stand-in for the Unity engine: the box collider, and Physics.Raycast against the colliders' boxes
// (the nearest enabled collider of an active object whose box the ray enters within its length;
// Collider itself is in Physics.cs).
using System.Linq;

namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Bounds WorldBounds
        {
            get { Vector3 s = Vector3.Scale(size, transform.lossyScale); return new Bounds(transform.TransformPoint(center), new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z))); }
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class PhysicsQueries
    {
        extension(Physics)
        {
            public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
            {
                hitInfo = default(RaycastHit);
                Vector3 dir = direction.normalized;
                float best = float.MaxValue;
                foreach (var c in StandInEngine.LiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider>()))
                {
                    if (!c.enabled || !Enter(c.WorldBounds, origin, dir, out float t) || t > maxDistance || t >= best) continue;
                    best = t;
                    hitInfo = new RaycastHit { collider = c, distance = t, point = origin + dir * t };
                }
                return hitInfo.collider != null;
            }
        }

        /// <summary>Where a ray from outside first enters a box (slab test); false for a miss or an origin inside.</summary>
        static bool Enter(Bounds box, Vector3 origin, Vector3 dir, out float enter)
        {
            float near = float.MinValue, far = float.MaxValue;
            Vector3 min = box.min, max = box.max;
            for (int axis = 0; axis < 3; axis++)
            {
                float o = axis == 0 ? origin.x : axis == 1 ? origin.y : origin.z;
                float d = axis == 0 ? dir.x : axis == 1 ? dir.y : dir.z;
                float lo = axis == 0 ? min.x : axis == 1 ? min.y : min.z;
                float hi = axis == 0 ? max.x : axis == 1 ? max.y : max.z;
                if (d == 0f) { if (o < lo || o > hi) { enter = 0f; return false; } continue; }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                near = Mathf.Max(near, Mathf.Min(t1, t2));
                far = Mathf.Min(far, Mathf.Max(t1, t2));
            }
            enter = near;
            return near >= 0f && near <= far;
        }
    }
}
