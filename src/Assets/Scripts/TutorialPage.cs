using UnityEngine;

// 튜토리얼 스크롤의 한 페이지 (가운데 온 페이지 번호)
public class TutorialPage : MonoBehaviour
{
    /// <summary>
    /// A public field, so Unity serializes it and it defaults to 0.
    /// </summary>
    public int _Page;
}
