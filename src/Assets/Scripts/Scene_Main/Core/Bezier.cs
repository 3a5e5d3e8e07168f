/*
 * Evaluates quadratic and cubic Bezier curves and their first derivatives in Bernstein form from
 * three or four control points; BezierCurve uses the cubic pair.
 */
using UnityEngine;

public static class Bezier
{
    public static Vector3 GetPoint(Vector3 p0, Vector3 p1, Vector3 p2, float t)
    {
        t = Mathf.Clamp01(t);
        float OneMinusT = 1 - t;

        return OneMinusT * OneMinusT * p0 + 2 * OneMinusT * t * p1 + t * t * p2;
    }

    public static Vector3 GetFirstDerivative(Vector3 p0, Vector3 p1, Vector3 p2, float t)
    {
        return 2f * (1f - t) * (p1 - p0) + 2f * t * (p2 - p1);
    }

    public static Vector3 GetPoint(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
    {
        t = Mathf.Clamp01(t);
        float OneMinusT = 1 - t;

        // With control points at x = 1, 2, 3, 4 and t = 0.5 the weights are 0.125, 0.375, 0.375,
        // 0.125, giving x = 2.5.
        return OneMinusT * OneMinusT * OneMinusT * p0 + 3 * OneMinusT * OneMinusT * t * p1 + 3 * OneMinusT * t * t * p2 + t * t * t * p3;
    }

    public static Vector3 GetFirstDerivative(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
    {
        t = Mathf.Clamp01(t);
        float OneMinusT = 1 - t;

        return 3 * OneMinusT * OneMinusT * (p1 - p0) + 6 * OneMinusT * t * (p2 - p1) + 3 * t * t * (p3 - p2);
    }
}
