// Stand-in for Unity's 2D physics (not the real engine): the plain geometry of circles and (rotated) boxes
// that the queries and trigger checks use.
using System;

namespace UnityEngine
{
    internal struct Shape2D
    {
        public bool circle;
        public float cx, cy;      // world centre
        public float r;           // circle radius
        public float hx, hy;      // box half size along its own axes
        public float cos, sin;    // box rotation

        public static Shape2D Circle(Vector3 c, float radius) => new Shape2D { circle = true, cx = c.x, cy = c.y, r = radius, cos = 1f };
        public static Shape2D Box(Vector3 c, float halfX, float halfY, float angle)
            => new Shape2D { cx = c.x, cy = c.y, hx = halfX, hy = halfY, cos = (float)Math.Cos(angle), sin = (float)Math.Sin(angle) };

        public Vector2 AabbHalf => circle ? new Vector2(r, r)
            : new Vector2(Math.Abs(cos) * hx + Math.Abs(sin) * hy, Math.Abs(sin) * hx + Math.Abs(cos) * hy);

        // World point to the box's own frame (relative to its centre).
        void ToLocal(float x, float y, out float lx, out float ly)
        {
            float dx = x - cx, dy = y - cy;
            lx = dx * cos + dy * sin;
            ly = -dx * sin + dy * cos;
        }

        /// <summary>Distance from a point to the shape (0 inside).</summary>
        public float DistanceTo(float x, float y)
        {
            if (circle) return Math.Max(0f, Hypot(x - cx, y - cy) - r);
            ToLocal(x, y, out float lx, out float ly);
            float ox = Math.Max(Math.Abs(lx) - hx, 0f), oy = Math.Max(Math.Abs(ly) - hy, 0f);
            return Hypot(ox, oy);
        }

        public bool Overlaps(Shape2D o)
        {
            if (circle) return o.DistanceTo(cx, cy) <= r;
            if (o.circle) return DistanceTo(o.cx, o.cy) <= o.r;
            // Two boxes: separating axis test on the four edge normals.
            return !Separated(this, o) && !Separated(o, this);
        }

        static bool Separated(Shape2D a, Shape2D b)
        {
            float[] axes = { a.cos, a.sin, -a.sin, a.cos };
            for (int i = 0; i < 4; i += 2)
            {
                float ax = axes[i], ay = axes[i + 1];
                float ra = i == 0 ? a.hx : a.hy;
                float rb = b.hx * Math.Abs(b.cos * ax + b.sin * ay) + b.hy * Math.Abs(-b.sin * ax + b.cos * ay);
                float d = Math.Abs((b.cx - a.cx) * ax + (b.cy - a.cy) * ay);
                if (d > ra + rb) return true;
            }
            return false;
        }

        /// <summary>The distance along a unit direction at which a ray from (ox, oy) first meets the shape,
        /// 0 when it starts inside, or -1 when it misses within maxDistance.</summary>
        public float RayHit(float ox, float oy, float dx, float dy, float maxDistance)
        {
            if (DistanceTo(ox, oy) <= 0f) return 0f;
            float t;
            if (circle)
            {
                float px = ox - cx, py = oy - cy;
                float b = px * dx + py * dy, c = px * px + py * py - r * r;
                float disc = b * b - c;
                if (disc < 0f) return -1f;
                t = -b - (float)Math.Sqrt(disc);
                if (t < 0f) return -1f;
            }
            else
            {
                ToLocal(ox, oy, out float lx, out float ly);
                float ldx = dx * cos + dy * sin, ldy = -dx * sin + dy * cos;
                float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
                if (!Slab(lx, ldx, hx, ref tMin, ref tMax) || !Slab(ly, ldy, hy, ref tMin, ref tMax)) return -1f;
                if (tMin < 0f) return -1f;
                t = tMin;
            }
            return t <= maxDistance ? t : -1f;
        }

        static bool Slab(float o, float d, float h, ref float tMin, ref float tMax)
        {
            if (Math.Abs(d) < 1e-9f) return Math.Abs(o) <= h;
            float t1 = (-h - o) / d, t2 = (h - o) / d;
            if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
            tMin = Math.Max(tMin, t1);
            tMax = Math.Min(tMax, t2);
            return tMin <= tMax;
        }

        static float Hypot(float x, float y) => (float)Math.Sqrt(x * x + y * y);
    }
}
