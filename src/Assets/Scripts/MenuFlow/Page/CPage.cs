/*
 * Base page that exposes public entry points which start its start, return and end transitions as
 * coroutines. Subclasses override the virtual coroutines, and the base versions just wait one
 * frame.
 */
using UnityEngine;
using System.Collections;

public class CPage : MonoBehaviour
{
    public UISprite _BackGround;

    /// <summary>
    /// The coroutines run on this MonoBehaviour, so they stop if its GameObject is deactivated.
    /// </summary>
    public void OnStartPageEvent()
    {
        StartCoroutine(StartPageEvent());
    }

    public void OnReturnPageEvent()
    {
        StartCoroutine(ReturnPageEvent());
    } 

    public void OnEndPageEvent()
    {
        StartCoroutine(EndPageEvent());
    }

    public void OnEndPageEvent(GameObject obj)
    {
        StartCoroutine(EndPageEvent(obj));
    }

    protected virtual IEnumerator StartPageEvent()
    {
        yield return null;
    }

    protected virtual IEnumerator ReturnPageEvent()
    {
        yield return null;
    } 

    protected virtual IEnumerator EndPageEvent()
    {
        yield return null;
    }

    protected virtual IEnumerator EndPageEvent(GameObject obj)
    {
        yield return null;
    }
}
