// Stand-in for Unity's 2D physics (not the real engine): Collider2D and the circle and box shapes, held as
// values and placed in the world by their transform (position, rotation about z, lossy scale) and offset.
using System;

namespace UnityEngine
{
    public partial class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }

        /// <summary>The world-space axis-aligned box around the shape.</summary>
        public Bounds bounds
        {
            get
            {
                Shape2D s = WorldShape();
                Vector2 e = s.AabbHalf;
                return new Bounds(new Vector3(s.cx, s.cy, transform.position.z), new Vector3(e.x * 2f, e.y * 2f, 0f));
            }
        }

        /// <summary>A collider takes part in queries and triggers while it is enabled on an active, live object.</summary>
        internal bool IsLive => !destroyed && enabled && gameObject != null && !gameObject.destroyed && gameObject.activeInHierarchy;

        internal virtual Shape2D WorldShape() => Shape2D.Box(Center(), 0f, 0f, 0f);

        internal Vector3 Center() => transform.TransformPoint(new Vector3(offset.x, offset.y, 0f));

        internal float Angle() => transform.rotation.eulerAngles.z * Mathf.PI / 180f;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        internal override Shape2D WorldShape()
        {
            Vector3 s = transform.lossyScale;
            return Shape2D.Circle(Center(), radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)));
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);

        internal override Shape2D WorldShape()
        {
            Vector3 s = transform.lossyScale;
            return Shape2D.Box(Center(), Math.Abs(size.x * s.x) / 2f, Math.Abs(size.y * s.y) / 2f, Angle());
        }
    }

    /// <summary>Holds its force value; the stand-in applies no effector forces.</summary>
    public class PointEffector2D : Behaviour
    {
        public float forceMagnitude { get; set; }
    }
}
