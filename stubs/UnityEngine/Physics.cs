// Stand-in for the Unity engine: colliders as axis-aligned boxes, rigidbodies and line casts.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        internal virtual Vector3 Center { get { return Vector3.zero; } }
        internal virtual Vector3 HalfSize { get { return Vector3.zero; } }
        internal Vector3 Min { get { return transform.position + Center - HalfSize; } }
        internal Vector3 Max { get { return transform.position + Center + HalfSize; } }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2;
        internal override Vector3 Center { get { return center; } }
        /// <summary>
        /// The capsule is tested as its bounding box, with half-height never below the radius, so
        /// segments can hit its corners, unlike Unity, which uses the rounded shape.
        /// </summary>
        internal override Vector3 HalfSize { get { return new Vector3(radius, Math.Max(height / 2, radius), radius); } }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override Vector3 Center { get { return center; } }
        /// <summary>
        /// Likewise the sphere is its bounding cube, unlike Unity's round collider.
        /// </summary>
        internal override Vector3 HalfSize { get { return new Vector3(radius, radius, radius); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
        internal override Vector3 Center { get { return center; } }
        internal override Vector3 HalfSize { get { return size / 2; } }
    }

    // no mesh here: a point
    public class MeshCollider : Collider { }

    public enum RigidbodyConstraints { None, FreezePosition }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public RigidbodyConstraints constraints;
        public void AddForce(Vector3 force) { velocity += force / mass * Engine.FrameTime; }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        // the nearest collider that the segment enters, leaving out those that it starts inside
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float nearest = float.MaxValue;
            foreach (Collider c in Engine.Colliders())
            {
                float t = Entry(c, start, end);
                if (t < nearest)
                {
                    nearest = t;
                    hitInfo.collider = c;
                }
            }
            return hitInfo.collider != null;
        }

        // where the segment enters the box, as a share of its length, or MaxValue
        static float Entry(Collider c, Vector3 start, Vector3 end)
        {
            float[] s = { start.x, start.y, start.z }, d = { end.x - start.x, end.y - start.y, end.z - start.z };
            float[] min = { c.Min.x, c.Min.y, c.Min.z }, max = { c.Max.x, c.Max.y, c.Max.z };
            if (Enumerable.Range(0, 3).All(i => s[i] >= min[i] && s[i] <= max[i]))
                return float.MaxValue;
            float enter = 0, exit = 1;
            for (int i = 0; i < 3; i++)
            {
                if (d[i] == 0)
                {
                    if (s[i] < min[i] || s[i] > max[i])
                        return float.MaxValue;
                    continue;
                }
                float t1 = (min[i] - s[i]) / d[i], t2 = (max[i] - s[i]) / d[i];
                enter = Math.Max(enter, Math.Min(t1, t2));
                exit = Math.Min(exit, Math.Max(t1, t2));
            }
            return enter <= exit ? enter : float.MaxValue;
        }
    }
}
