// Stand-in for Unity's 2D physics (not the real engine): Physics2D's overlap and ray queries, computed from
// the live colliders' circle and box shapes and their GameObjects' layers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics2D
    {
        /// <summary>Every enabled collider on an active GameObject, in the order of the scene's objects.</summary>
        internal static List<Collider2D> LiveColliders()
        {
            var found = new List<Collider2D>();
            foreach (GameObject go in GameObject.Live.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                    if (c is Collider2D col && col.IsLive) found.Add(col);
            }
            return found;
        }

        static bool InMask(Collider2D c, int layerMask) => (layerMask & (1 << c.gameObject.layer)) != 0;

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
        {
            var circle = Shape2D.Circle(new Vector3(point.x, point.y, 0f), radius);
            var hits = new List<Collider2D>();
            foreach (Collider2D c in LiveColliders())
                if (InMask(c, layerMask) && c.WorldShape().Overlaps(circle)) hits.Add(c);
            return hits.ToArray();
        }

        /// <summary>The nearest collider that the ray meets within distance (one that holds the origin is met at
        /// distance 0, as with Unity's default "queries start in colliders").</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var result = new RaycastHit2D();
            float len = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y);
            if (len == 0f) return result;
            float dx = direction.x / len, dy = direction.y / len;
            float best = float.PositiveInfinity;
            foreach (Collider2D c in LiveColliders())
            {
                if (!InMask(c, layerMask)) continue;
                float t = c.WorldShape().RayHit(origin.x, origin.y, dx, dy, distance);
                if (t >= 0f && t < best)
                {
                    best = t;
                    result = new RaycastHit2D(c);
                }
            }
            return result;
        }
    }

    public struct RaycastHit2D
    {
        readonly Collider2D hitCollider;

        internal RaycastHit2D(Collider2D collider) { hitCollider = collider; }

        public Collider2D collider => hitCollider;
        public Transform transform => hitCollider != null ? hitCollider.transform : null;
    }
}
