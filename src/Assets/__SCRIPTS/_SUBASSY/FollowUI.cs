/*
 * Places a pooled UI element over a world-space target: StaticHudUI projects the target through
 * the main camera into viewport space, then back out through the UI camera, and adds a fixed
 * offset. Init runs on each enable, resetting the position and applying a slightly stretched
 * scale. Ddestory hands the object back to the map pool.
 */
using UnityEngine;


public class FollowUI : MonoBehaviour
{
    public Transform _target;

    private Transform _transform;
    public Camera _mainCamera;
    public Camera _uiCamera;
    private Vector3 _NewPos;

    /// <summary>
    /// Added after the unprojection, so it is measured in UI camera world units.
    /// </summary>
    private Vector3 _offset = new Vector3(0.0f, -439.0685f, 0.0f);

    private void Awake()
    {
        _transform = transform;
    }

    private void OnEnable()
    {
        Init();
    }

    private void LateUpdate()
    {
        if (_uiCamera == null)
        {
            _uiCamera = GameManager.instance._UiCamera;
        }

        if (_target != null && _uiCamera && _mainCamera)
        {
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
            // This depth decides how far from the UI camera the viewport point is unprojected.
            _NewPos.z = -90;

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
        _transform.position = Vector3.zero;
        _transform.localPosition = Vector3.zero;
        _transform.localScale = new Vector3(1.05f, 1.15f, 1.05f);
    }
}
