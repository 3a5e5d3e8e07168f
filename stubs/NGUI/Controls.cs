// Stand-in for NGUI's controls (Asset Store UI package, not available here): UIToggle (a tap flips it;
// in a group one is on; a change is sent to eventReceiver with UIToggle.current set), UIInput (the typed
// value), UICenterOnChild (moves its panel so the child is at the centre), SpringPanel (holds the game's
// own _isForce/_posX), TypewriterEffect (reveals its label's text over time) and NGUIMath.SpringLerp.
using System;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    public static UIToggle current;

    public int group;
    public GameObject eventReceiver;
    public string functionName;
    [SerializeField] bool m_Value;

    public bool value
    {
        get => m_Value;
        set
        {
            if (m_Value == value) return;
            m_Value = value;
            if (value && group != 0)
                foreach (var other in FindObjectsOfType<UIToggle>())
                    if (other != this && other.group == group) other.value = false;

            var previous = current;
            current = this;
            if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
                eventReceiver.SendMessage(functionName, this, SendMessageOptions.DontRequireReceiver);
            current = previous;
        }
    }

    void OnClick()
    {
        if (group == 0 || !value) value = !value;
    }
}

public class UIInput : MonoBehaviour
{
    public string value = "";
}

public class UICenterOnChild : MonoBehaviour
{
    public GameObject centeredObject { get; private set; }

    // the panel above moves so that the child sits at the centre of its view (the panel's parent's origin)
    public void CenterOn(Transform target)
    {
        centeredObject = target.gameObject;
        var panel = GetComponentInParent<UIPanel>();
        if (panel == null) return;
        Transform view = panel.transform;
        Vector3 offset = view.parent != null ? view.parent.InverseTransformPoint(target.position) : target.position;
        offset.z = 0f;
        view.localPosition -= offset;
    }
}

public class SpringPanel : MonoBehaviour
{
    // the game's own fields, set when the language popup closes
    public bool _isForce;
    public float _posX;
}

public class TypewriterEffect : MonoBehaviour
{
    public int charsPerSecond = 20;

    string m_FullText;
    float m_Shown;

    public bool isActive { get; private set; }

    void OnEnable()
    {
        m_FullText = null;
        isActive = true;
    }

    void Update()
    {
        if (!isActive) return;
        var label = GetComponent<UILabel>();
        if (m_FullText == null) { m_FullText = label.text; m_Shown = 0f; }
        m_Shown += charsPerSecond * Time.deltaTime;
        int count = Math.Min((int)m_Shown, m_FullText.Length);
        label.text = m_FullText.Substring(0, count);
        if (count == m_FullText.Length) isActive = false;
    }
}

public static class NGUIMath
{
    // the spring's share of the way after deltaTime (at most 1 s) at this strength
    public static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime) =>
        Vector3.Lerp(from, to, 1f - MathF.Exp(-strength * Math.Min(deltaTime, 1f)));
}
