/*
 * Positions a pooled help marker over a world target each time StaticHudUI is called. The target,
 * raised by 0.5 on z, is projected from the main camera's viewport into the UI camera's world
 * space. Awake caches both cameras from GameManager, and because Awake runs before the first
 * OnEnable, Init can use the cached transform. Init detaches the object, clears the target and
 * restarts the scale tween for reuse. Ddestory reactivates the left and right objects before
 * returning the object to the map pool.
 */
using UnityEngine;

public class HelpHud : MonoBehaviour
{
    public TweenAlpha _ta;
    public TweenScale _ts;
    public Transform _target;

    private Transform _transform;
    private Camera _mainCamera;
    private Camera _uiCamera;
    private Vector3 _NewPos;
    public GameObject _LeftObj;
    public GameObject _RightObj;

    private Vector3 _offset = new Vector3();
    private Vector3 temp_v = new Vector3();
    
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

    public void StaticHudUI()
    {
        if (_uiCamera == null)
        {
            _uiCamera = GameManager.instance._UiCamera;
        }

        if (_target != null && _uiCamera && _mainCamera)
        {
            temp_v = _target.position;
            temp_v.z += 0.5f;
            _NewPos = _mainCamera.WorldToViewportPoint(temp_v);
            _NewPos.z = 0;

            _NewPos = _uiCamera.ViewportToWorldPoint(_NewPos) + _offset;

            _transform.position = _NewPos;
        }
    }

    public void Ddestory()
    {
        _LeftObj.SetActive(true);
        _RightObj.SetActive(true);

        MapPoolManager.instance.Remove(gameObject, gameObject.name);
    }

    private void Init()
    {
        _transform.parent = null;
        _transform.position = Vector3.zero;
        _transform.localPosition = Vector3.zero;
        _transform.localScale = Vector3.one;

        _target = null;

        _ts.ResetToBeginning();
        _ts.enabled = true;
    }
}
