/*
 * Shows a pooled label over a world target; the label fades out and then the object returns itself
 * to the map pool. StaticHudUI places it by mapping the target from the main camera's viewport
 * into the UI camera's world space. Init runs on every enable: it rebinds the animator, resets the
 * transform and target, and restores full alpha so the fade in LateUpdate starts over.
 */
using UnityEngine;

public class OilLackHudObject : MonoBehaviour
{
    public Transform _target;

    private Transform _transform;
    private Camera _mainCamera;
    private Camera _uiCamera;
    public Animator _Animator;
    public UILabel _label;
    private Vector3 _NewPos;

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
        // Fades at 2 per second, so starting from alpha 1 the label reaches 0 after about half a
        // second and the object goes back to the pool.
        _label.alpha -= Time.deltaTime * 2.0f;
        if (_label.alpha <= 0)
        {
            _label.alpha = 0;
            Ddestory();
        }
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
        // Rebind restores the animator's bindings and default state for the reused instance.
        _Animator.Rebind();
        _transform.parent = null;
        _transform.position = Vector3.zero;
        _transform.localPosition = Vector3.zero;
        _transform.localScale = Vector3.one;

        _target = null;
        _label.alpha = 1;
    }
}
