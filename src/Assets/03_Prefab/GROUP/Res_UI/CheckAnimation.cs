using UnityEngine;

// 버튼을 누르는 동안 뜨는 체크 표시
public class CheckAnimation : MonoBehaviour
{
    public void SetActiveTrue()
    {
        gameObject.SetActive(true);
    }

    public void SetActiveFalse()
    {
        gameObject.SetActive(false);
    }
}
