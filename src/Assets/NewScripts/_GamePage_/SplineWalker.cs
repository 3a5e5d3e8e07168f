using UnityEngine;

// 로비 지도의 길(BezierSpline)을 따라 달려서 목표 지점(StageMap 이 정함)에 멈추는 스테이지 차
public class SplineWalker : MonoBehaviour
{
    public BezierSpline _Spline;
    public float _Duration = 5f;    // 길 처음부터 끝까지 가는 시간
    public float _GoalProgress;     // 멈출 곳 (0~1)

    public MultiLobbyEnemyCar _CarParts;

    private float _Progress;

    void Update()
    {
        _Progress = Mathf.Min(_Progress + Time.deltaTime / _Duration, _GoalProgress);

        Vector3 temp_pos = _Spline.GetPoint(_Progress);
        transform.position = temp_pos;
        transform.LookAt(temp_pos + _Spline.GetDirection(_Progress));
    }

    // 유저 스킬 레벨대로 차 부품을 보여줌
    public void SetCostomParts()
    {
        _CarParts.SetCostomParts();
    }
}
