using UnityEngine;

// 로비("Lobby") 카메라 이동 표시. 튜토리얼은 이것이 있으면 로비 위에 뜬 것으로 보고 스테이지 조명을 씀
public class CameraMoving : MonoBehaviour
{
}
