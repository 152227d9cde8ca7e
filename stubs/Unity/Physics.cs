// Stand-in for Unity's 2D physics queries and the colliders they answer from: Physics2D.Raycast
// tests the active, enabled 2D colliders placed in the scene (by the game or the host), each the
// box its transform puts in the world. No bodies move; nothing collides.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }

        /// <summary>The collider's box in its own transform's space.</summary>
        internal virtual Rect LocalBox { get { return new Rect(offset.x, offset.y, 0, 0); } }

        public bool OverlapPoint(Vector2 point)
        {
            var local = transform.InverseTransformPoint(new Vector3(point.x, point.y, transform.position.z));
            var r = LocalBox;
            return local.x >= r.xMin && local.x <= r.xMax && local.y >= r.yMin && local.y <= r.yMax;
        }

        /// <summary>How far along the ray (origin, unit direction) it enters the box, within distance;
        /// 0 when the origin is inside.</summary>
        internal bool Intersect(Vector2 origin, Vector2 direction, float distance, out float t, out Vector2 normal)
        {
            t = 0f; normal = -direction;
            if (OverlapPoint(origin)) return true;
            if (direction == Vector2.zero) return false;
            float z = transform.position.z;
            var o = transform.InverseTransformPoint(new Vector3(origin.x, origin.y, z));
            var d = transform.InverseTransformPoint(new Vector3(origin.x + direction.x, origin.y + direction.y, z)) - o;
            var r = LocalBox;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity, side = 0;
            int axisIn = 0;
            for (int axis = 0; axis < 2; axis++)
            {
                float oa = o[axis], da = d[axis], lo = r.min[axis], hi = r.max[axis];
                if (Math.Abs(da) < 1e-9f) { if (oa < lo || oa > hi) return false; continue; }
                float t1 = (lo - oa) / da, t2 = (hi - oa) / da, s = -1f;
                if (t1 > t2) { var tmp = t1; t1 = t2; t2 = tmp; s = 1f; }
                if (t1 > tmin) { tmin = t1; axisIn = axis; side = s; }
                tmax = Math.Min(tmax, t2);
            }
            if (tmin > tmax || tmin < 0 || tmin > distance) return false;
            t = tmin;
            normal = ((Vector2)transform.TransformDirection(axisIn == 0 ? new Vector3(side, 0) : new Vector3(0, side))).normalized;
            return true;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        internal override Rect LocalBox { get { return new Rect(offset.x - size.x / 2, offset.y - size.y / 2, size.x, size.y); } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
        public float distance { get; set; }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return Raycast(origin, direction, float.PositiveInfinity, DefaultRaycastLayers); }
        /// <summary>
        /// The nearest collider the ray meets on the layers of layerMask. A zero direction finds a
        /// collider over the origin point; a ray starting inside a collider hits it at distance 0.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var dir = direction.normalized;
            var best = new RaycastHit2D();
            foreach (var c in Object.FindObjectsOfType<Collider2D>())
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (c.Intersect(origin, dir, distance, out float t, out Vector2 n) && (best.collider == null || t < best.distance))
                    best = new RaycastHit2D { collider = c, point = origin + dir * t, normal = n, distance = t };
            }
            return best;
        }
    }

    /// <summary>3D colliders only hold their box, which the game tests against camera planes.</summary>
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        /// <summary>The world box around the collider's eight corners.</summary>
        public override Bounds bounds
        {
            get
            {
                Vector3 h = size * 0.5f, min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
                for (int i = 0; i < 8; i++)
                {
                    var w = transform.TransformPoint(center + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z));
                    min = Vector3.Min(min, w); max = Vector3.Max(max, w);
                }
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }
    }
}
