/*
 * Adds a TweenScale at start that bumps the object's scale with a multi-peak curve, then, after a
 * random pause of 1 to 4 seconds, plays it again, and keeps repeating.
 */
using UnityEngine;
using System.Collections;

public class RandomLoopingScale : MonoBehaviour
{
    TweenScale _tweenscale;
    // Start is called before the first frame update
    void Start()
    {
        _tweenscale = gameObject.AddComponent<TweenScale>();
        SetTweenScale();
    }

    private void OnEnable()
    {
        // On the first enable the tween doesn't exist yet, so Start creates and plays it; later
        // enables restart it.
        if(_tweenscale != null)
        {
            SetTweenScale();
        }
    }

    void SetTweenScale()
    {
        _tweenscale.from = Vector3.one;
        _tweenscale.to = new Vector3(1.1f, 1.1f, 1.1f);
        _tweenscale.duration = 1.0f;
        _tweenscale.style = UITweener.Style.Once;

        AnimationCurve _curve = new AnimationCurve(new Keyframe(0f, 1f, 1f, 1f), new Keyframe(.35f, 2f, 2f, 2f), new Keyframe(.7f, 1.2f, 1.2f, 1.2f), new Keyframe(.85f, 1.5f, 1.5f, 1.5f), new Keyframe(1f, 1f, 1f, 1f));
        _tweenscale.animationCurve = _curve;
        // When a single play ends, the tween calls ReAnimationObj on this GameObject, which sets
        // up the next pause and replay.
        _tweenscale.eventReceiver = _tweenscale.gameObject;
        _tweenscale.callWhenFinished = "ReAnimationObj";

        _tweenscale.ResetToBeginning();
        _tweenscale.PlayForward();
    }

    public void ReAnimationObj()
    {
        StartCoroutine(ResetTweenScale());
    }

    IEnumerator ResetTweenScale()
    {
        // Each pause is drawn anew, so objects sharing this script drift out of step.
        float temp_Sec = Random.Range(1.0f, 4.0f);

        yield return new WaitForSeconds(temp_Sec);

        _tweenscale.ResetToBeginning();
        _tweenscale.PlayForward();
    }
}
