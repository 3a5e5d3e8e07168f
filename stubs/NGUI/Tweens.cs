// Stand-in for NGUI's tweens (Asset Store UI package, not available here): a tween moves its value from
// `from` to `to` along animationCurve over duration seconds of game time, after delay; a Once tween ends
// on `to`, disables itself and sends callWhenFinished to eventReceiver. Loop restarts, PingPong goes back.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }

    public Style style = Style.Once;
    public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
    public float delay;
    public float duration = 1f;
    public GameObject eventReceiver;
    public string callWhenFinished;

    bool m_Running;
    float m_Time;   // seconds played, less the delay

    public void ResetToBeginning()
    {
        m_Running = false;
        Sample(0f);
    }

    public void PlayForward() => enabled = true;

    void Update()
    {
        if (!m_Running) { m_Running = true; m_Time = -delay; }
        m_Time += Time.deltaTime;
        if (m_Time < 0f) return;

        float factor = duration > 0f ? m_Time / duration : 1f;
        if (style == Style.Loop) factor = Mathf.Repeat(factor, 1f);
        else if (style == Style.PingPong) factor = 1f - Mathf.Abs(Mathf.Repeat(factor, 2f) - 1f);
        else if (factor >= 1f)
        {
            Sample(1f);
            enabled = false;
            if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
                eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
            return;
        }
        Sample(factor);
    }

    void Sample(float factor) => OnUpdate(animationCurve != null ? animationCurve.Evaluate(factor) : factor);

    protected abstract void OnUpdate(float value);
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;

    protected override void OnUpdate(float value) => transform.localPosition = from + (to - from) * value;
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;

    protected override void OnUpdate(float value) => transform.localScale = from + (to - from) * value;
}

// fades the widget or panel on its object
public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;

    protected override void OnUpdate(float value)
    {
        float alpha = from + (to - from) * value;
        var widget = GetComponent<UIWidget>();
        if (widget != null) widget.alpha = alpha;
        else GetComponent<UIPanel>().alpha = alpha;
    }
}

public class TweenRotation : UITweener
{
    public Vector3 from, to;

    protected override void OnUpdate(float value) => transform.localRotation = Quaternion.Euler(from + (to - from) * value);
}
