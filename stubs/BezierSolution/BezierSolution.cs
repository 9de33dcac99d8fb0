// Stand-in for the BezierSolution package (not the real package): BezierSpline and BezierWalkerWithTime.
using System.Collections.Generic;
using UnityEngine;

namespace BezierSolution
{
    /// <summary>
    /// A curve through its points (given in this object's local space), made of one cubic Bezier
    /// segment between each two neighbouring points; each segment's control points follow the
    /// direction from the point before to the point after (a Catmull-Rom shape).
    /// </summary>
    public class BezierSpline : MonoBehaviour
    {
        public List<Vector3> points = new List<Vector3>();

        /// <summary>The world position at normalizedT (0 = first point, 1 = last point).</summary>
        public Vector3 GetPoint(float normalizedT)
        {
            int count = points.Count;
            if (count == 0) return transform.position;
            if (count == 1) return transform.TransformPoint(points[0]);

            float t = Mathf.Clamp01(normalizedT) * (count - 1);
            int i = System.Math.Min((int)t, count - 2);
            float u = t - i;

            Vector3 p0 = points[i];
            Vector3 p3 = points[i + 1];
            Vector3 before = points[System.Math.Max(i - 1, 0)];
            Vector3 after = points[System.Math.Min(i + 2, count - 1)];
            Vector3 c1 = p0 + (p3 - before) / 6f;
            Vector3 c2 = p3 - (after - p0) / 6f;

            float v = 1f - u;
            Vector3 local = v * v * v * p0 + 3f * v * v * u * c1 + 3f * v * u * u * c2 + u * u * u * p3;
            return transform.TransformPoint(local);
        }
    }

    /// <summary>Moves its transform from the start to the end of the spline in travelTime seconds.</summary>
    public class BezierWalkerWithTime : MonoBehaviour
    {
        public BezierSpline spline;
        public float travelTime = 5f;

        /// <summary>How far along the spline the walker is, from 0 to 1.</summary>
        public float NormalizedT { get; set; }

        private void Update()
        {
            Execute(Time.deltaTime);
        }

        public void Execute(float deltaTime)
        {
            if (spline == null) return;
            NormalizedT = travelTime > 0f ? Mathf.Clamp01(NormalizedT + deltaTime / travelTime) : 1f;
            transform.position = spline.GetPoint(NormalizedT);
        }
    }
}
