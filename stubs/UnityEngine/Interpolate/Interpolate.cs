// Stand-in for the Interpolate script (Unify-community style, with a tension argument): a
// Catmull-Rom (cardinal) spline through the given points.
using System.Collections.Generic;
using UnityEngine;

public static class Interpolate
{
    /// <summary>
    /// Walks a spline through points: each segment gives its start point and `slices` points
    /// between, then the last point closes it, so n points give (n-1)*(slices+1)+1 values
    /// (a loop adds the segment back to the first point). Tangents are tension*(next-previous);
    /// 0.5 is the classic Catmull-Rom.
    /// </summary>
    public static IEnumerable<Vector3> NewCatmullRom(Vector3[] points, int slices, bool loop, float tension)
    {
        if (points == null || points.Length == 0) yield break;
        int n = points.Length;
        if (n == 1)
        {
            yield return points[0];
            yield break;
        }
        int segments = loop ? n : n - 1;
        for (int i = 0; i < segments; i++)
        {
            Vector3 p0 = points[i];
            Vector3 p1 = points[(i + 1) % n];
            Vector3 prev = loop ? points[(i - 1 + n) % n] : points[Mathf.Max(i - 1, 0)];
            Vector3 next = loop ? points[(i + 2) % n] : points[Mathf.Min(i + 2, n - 1)];
            Vector3 m0 = (p1 - prev) * tension;
            Vector3 m1 = (next - p0) * tension;
            for (int s = 0; s <= slices; s++)
            {
                float t = (float)s / (slices + 1);
                float t2 = t * t, t3 = t2 * t;
                yield return p0 * (2f * t3 - 3f * t2 + 1f) + m0 * (t3 - 2f * t2 + t)
                    + p1 * (-2f * t3 + 3f * t2) + m1 * (t3 - t2);
            }
        }
        yield return loop ? points[0] : points[n - 1];
    }
}
