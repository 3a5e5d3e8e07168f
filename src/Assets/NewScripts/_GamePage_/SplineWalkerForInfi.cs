using UnityEngine;

// 무한모드 페이지의 차: 길(BezierSpline)을 따라 끝없이 돎
public class SplineWalkerForInfi : MonoBehaviour
{
    public BezierSpline _Spline;
    public float _Duration = 5f;    // 한 바퀴 도는 시간

    public MultiLobbyEnemyCar _CarParts;

    private float _Progress;

    void Update()
    {
        _Progress = Mathf.Repeat(_Progress + Time.deltaTime / _Duration, 1f);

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
