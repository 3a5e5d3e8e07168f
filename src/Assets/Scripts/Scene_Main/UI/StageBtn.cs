using UnityEngine;

// 로비 지도 위의 3D 스테이지 버튼 (LobbyCamera 가 레이캐스트로 누름)
public class StageBtn : MonoBehaviour
{
    public int _mStageNum;
    public UILabel _Num;

    private TweenScale _tweenscale;

    // 눌리면 커졌다가 돌아온 뒤 그 스테이지를 시작
    public void OnTweenScale()
    {
        if (_tweenscale == null)
        {
            _tweenscale = gameObject.AddComponent<TweenScale>();
            _tweenscale.to = transform.localScale;
            _tweenscale.from = transform.localScale * 1.2f;
            _tweenscale.duration = 0.2f;
            _tweenscale.eventReceiver = gameObject;
            _tweenscale.callWhenFinished = "OnTweenFinished";
        }

        _tweenscale.ResetToBeginning();
        _tweenscale.PlayForward();
    }

    // 로딩 화면을 켜고 시작 (스테이지 번호는 1 부터, 버튼 글자와 같음)
    void OnTweenFinished()
    {
        LobbyCamera temp_camera = FindObjectOfType<LobbyCamera>();
        temp_camera._LoadingObj.SetActive(true);
        FindObjectOfType<LobbyPage>().SetLoadingTipText();
        temp_camera.StartStage(_mStageNum + 1);
    }
}
