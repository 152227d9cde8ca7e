// Stand-in for Unity's 2D physics queries and the colliders they answer from: Physics2D.Raycast
// and OverlapPoint test the active, enabled 2D colliders placed in the scene (by the game or the
// host), each as the box its transform puts in the world. No bodies move; nothing collides.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
        public bool isTrigger { get; set; }
        public bool usedByEffector { get; set; }
        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

        /// <summary>The collider's box in its own transform's space: offset ± half size.</summary>
        internal virtual Rect LocalBox { get { return new Rect(offset.x, offset.y, 0, 0); } }

        public Bounds bounds
        {
            get
            {
                var r = LocalBox;
                var pts = new[] { new Vector3(r.xMin, r.yMin), new Vector3(r.xMin, r.yMax), new Vector3(r.xMax, r.yMax), new Vector3(r.xMax, r.yMin) }
                    .Select(p => transform.TransformPoint(p)).ToArray();
                Vector3 min = pts[0], max = pts[0];
                foreach (var p in pts) { min = Vector3.Min(min, p); max = Vector3.Max(max, p); }
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }

        public bool OverlapPoint(Vector2 point)
        {
            var local = transform.InverseTransformPoint(new Vector3(point.x, point.y, transform.position.z));
            var r = LocalBox;
            return local.x >= r.xMin && local.x <= r.xMax && local.y >= r.yMin && local.y <= r.yMax;
        }

        /// <summary>Where a ray from origin along direction enters the box, within distance.</summary>
        internal bool Intersect(Vector2 origin, Vector2 direction, float distance, out float t, out Vector2 normal)
        {
            t = 0f; normal = -direction;
            if (OverlapPoint(origin)) return true;
            if (direction == Vector2.zero) return false;
            float z = transform.position.z;
            var o = transform.InverseTransformPoint(new Vector3(origin.x, origin.y, z));
            var d = transform.InverseTransformPoint(new Vector3(origin.x + direction.x, origin.y + direction.y, z)) - o;
            var r = LocalBox;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            int axisIn = -1; float signIn = 0;
            for (int axis = 0; axis < 2; axis++)
            {
                float oa = o[axis], da = d[axis], lo = axis == 0 ? r.xMin : r.yMin, hi = axis == 0 ? r.xMax : r.yMax;
                if (Math.Abs(da) < 1e-9f) { if (oa < lo || oa > hi) return false; continue; }
                float t1 = (lo - oa) / da, t2 = (hi - oa) / da;
                float s = -1f;
                if (t1 > t2) { var tmp = t1; t1 = t2; t2 = tmp; s = 1f; }
                if (t1 > tmin) { tmin = t1; axisIn = axis; signIn = s; }
                tmax = Math.Min(tmax, t2);
            }
            if (tmin > tmax || tmin < 0 || tmin > distance) return false;
            t = tmin;
            var ln = axisIn == 0 ? new Vector3(signIn, 0) : new Vector3(0, signIn);
            normal = ((Vector2)transform.TransformDirection(ln)).normalized;
            return true;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        public float edgeRadius { get; set; }
        public bool autoTiling { get; set; }
        internal override Rect LocalBox { get { return new Rect(offset.x - size.x / 2, offset.y - size.y / 2, size.x, size.y); } }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        internal override Rect LocalBox { get { return new Rect(offset.x - radius, offset.y - radius, radius * 2, radius * 2); } }
    }

    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType { get; set; }
        public bool isKinematic { get { return bodyType == RigidbodyType2D.Kinematic; } set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; } }
        public Vector2 velocity { get; set; }
        public float gravityScale { get; set; } = 1f;
        public bool simulated { get; set; } = true;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
        public Vector2 centroid { get; set; }
        public float distance { get; set; }
        public float fraction { get; set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public Rigidbody2D rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;
        public static bool queriesHitTriggers { get; set; } = true;
        public static bool queriesStartInColliders { get; set; } = true;
        public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);

        static IEnumerable<Collider2D> Colliders(int layerMask)
        {
            return Object.FindObjectsOfType<Collider2D>()
                .Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && (queriesHitTriggers || !c.isTrigger));
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return Raycast(origin, direction, float.PositiveInfinity, DefaultRaycastLayers); }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) { return Raycast(origin, direction, distance, DefaultRaycastLayers); }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var all = RaycastAll(origin, direction, distance, layerMask);
            return all.Length > 0 ? all[0] : new RaycastHit2D();
        }

        /// <summary>
        /// Every collider the ray meets, nearest first. A zero direction finds the colliders over
        /// the origin point; a ray starting inside a collider hits it at distance 0.
        /// </summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var dir = direction.normalized;
            var hits = new List<RaycastHit2D>();
            foreach (var c in Colliders(layerMask))
            {
                if (!queriesStartInColliders && c.OverlapPoint(origin)) continue;
                if (c.Intersect(origin, dir, distance, out float t, out Vector2 n))
                {
                    var p = origin + dir * t;
                    hits.Add(new RaycastHit2D
                    {
                        collider = c, point = p, centroid = p, normal = n, distance = t,
                        fraction = float.IsInfinity(distance) || distance == 0 ? 0f : t / distance
                    });
                }
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static Collider2D OverlapPoint(Vector2 point) { return OverlapPoint(point, DefaultRaycastLayers); }
        public static Collider2D OverlapPoint(Vector2 point, int layerMask) { return Colliders(layerMask).FirstOrDefault(c => c.OverlapPoint(point)); }
        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = DefaultRaycastLayers) { return Colliders(layerMask).Where(c => c.OverlapPoint(point)).ToArray(); }
    }

    /// <summary>3D colliders only hold their box, which the game tests against camera planes.</summary>
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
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
                    var local = center + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z);
                    var w = transform.TransformPoint(local);
                    min = Vector3.Min(min, w); max = Vector3.Max(max, w);
                }
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }
    }
}
