/*
 * Shows a pooled floating HUD item over a world target. StaticHudUI maps the target's position
 * from the main camera's viewport to the UI camera's world space, and LateUpdate then drifts the
 * object upward by itself. Init runs on every enable: it detaches the object, clears the target
 * and rewinds all three tweens, restarting alpha and scale, so a reused instance starts fresh.
 * Ddestory returns the object to the map pool.
 */
using UnityEngine;

public class HudObject : MonoBehaviour
{
    public TweenAlpha _ta;
    public TweenPosition _tp;
    public TweenScale _ts;
    public Transform _target;

    private Transform _transform;
    private Camera _mainCamera;
    private Camera _uiCamera;
    public UILabel _label;
    public UILabel _slabel;
    private Vector3 _NewPos;
    public GameObject _NonSkill;
    public GameObject _Skill;

    private Vector3 _offset = new Vector3();

    private void Awake()
    {
        _transform = transform;
        _mainCamera = GameManager.instance._MainCamera;
        _uiCamera = GameManager.instance._UiCamera;
    }

    private void OnEnable()
    {
        Init();
    }

    private void LateUpdate()
    {
        // Translate works in local space by default, so the object rises 0.25 units per second
        // along its own up axis, whatever the frame rate.
        _transform.Translate(Vector3.up * Time.deltaTime * 0.25f);
    }

    public void StaticHudUI()
    {
        if (_uiCamera == null)
        {
            _uiCamera = GameManager.instance._UiCamera;
        }

        if (_target != null && _uiCamera && _mainCamera)
        {
            _NewPos = _mainCamera.WorldToViewportPoint(_target.position);
            _NewPos.z = 0;
            _NewPos = _uiCamera.ViewportToWorldPoint(_NewPos) + _offset;

            _transform.position = _NewPos;
        }
    }

    public void Ddestory()
    {
        MapPoolManager.instance.Remove(gameObject, gameObject.name);
    }

    private void Init()
    {
        _transform.parent = null;
        _transform.position = Vector3.zero;
        _transform.localPosition = Vector3.zero;
        _transform.localScale = Vector3.one;

        _target = null;

        _ta.ResetToBeginning();
        _tp.ResetToBeginning();
        _ts.ResetToBeginning();

        _ta.enabled = true;
        _ts.enabled = true;
    }
}
