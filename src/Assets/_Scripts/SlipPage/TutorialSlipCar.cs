using UnityEngine;

// 미끄러짐 튜토리얼의 차: 기름을 밟고 좌우로 흔들리며 미끄러지다가 ResetCar 로 제자리
public class TutorialSlipCar : MonoBehaviour
{
    public float _SlipAngle = 40f;   // 흔들리는 최대 각도
    public float _SlipSpeed = 6f;    // 흔들리는 빠르기

    private Quaternion _OriRotation;
    private bool _IsSlip;
    private float _Time;

    void Awake()
    {
        _OriRotation = transform.localRotation;
    }

    void Update()
    {
        if (!_IsSlip)
        {
            return;
        }

        _Time += Time.deltaTime;
        transform.localRotation = _OriRotation * Quaternion.Euler(0f, Mathf.Sin(_Time * _SlipSpeed) * _SlipAngle, 0f);
    }

    public void StartAnimation()
    {
        _IsSlip = true;
        _Time = 0f;
    }

    public void ResetCar()
    {
        _IsSlip = false;
        transform.localRotation = _OriRotation;
    }
}
