using UnityEngine;

// 여러 구간의 베지어 곡선. points 는 3 * 구간수 + 1 개 (이웃한 구간이 끝점을 같이 씀)
public class BezierSpline : MonoBehaviour
{
    public Vector3[] points;

    // 끝점이 첫점으로 이어진 닫힌 길인지
    public bool Loop;

    public Vector3 GetPoint(float t)
    {
        int i = GetCurveIndex(ref t);
        return transform.TransformPoint(Bezier.GetPoint(points[i], points[i + 1], points[i + 2], points[i + 3], t));
    }

    public Vector3 GetVelocity(float t)
    {
        int i = GetCurveIndex(ref t);
        return transform.TransformPoint(Bezier.GetFirstDerivative(points[i], points[i + 1], points[i + 2], points[i + 3], t)) - transform.position;
    }

    public Vector3 GetDirection(float t)
    {
        return GetVelocity(t).normalized;
    }

    // 전체 t(0~1)를 구간의 첫 점 인덱스와 그 구간 안의 t 로 바꿈
    private int GetCurveIndex(ref float t)
    {
        if (t >= 1f)
        {
            t = 1f;
            return points.Length - 4;
        }

        t = Mathf.Clamp01(t) * ((points.Length - 1) / 3);
        int i = (int)t;
        t -= i;
        return i * 3;
    }
}
