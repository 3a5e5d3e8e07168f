/*
 * A base state machine for cars, where each state runs as one coroutine held in _coroutine.
 * ChangeState stops the current coroutine and calls StartState, which subclasses override to
 * choose and start the coroutine for the new state. LateUpdate calls stateGlobal every frame for
 * work that does not depend on the state. Awake caches the transform, the starting rotation and
 * the GameManager instance. Reset sets the speed to zero and goes back to READY.
 */
using UnityEngine;
using System.Collections;

// 차량 AI 의 바탕 : 상태(AISTATE)마다 코루틴 하나를 돌린다. AI_Enemy, AI_Player 가 상속
public class AI_Base : MonoBehaviour
{
    public enum AISTATE
    {
        READY,
        DRIVING,
        SLIP,
        ACCIDENT,
        DESTORY,
    }

    public Transform Trans;
    public bool _isDrive;
    public float currentSpeed;
    public float maxspeeed;
    public float acceleration;

    public bool IsRightSlip;                        // 미끄러지는 방향
    public bool IsRightAvoid;                       // 부딪혀 튕기는 방향
    public int CntToRecovery;                       // 미끄러질 때 좌우를 눌러야 하는 횟수
    public TweenRotation _mtr;                      // 미끄러질 때 차체 회전

    protected GameManager _gameManagerInstance;
    /// <summary>
    /// Holding the IEnumerator lets ChangeState stop exactly this routine with StopCoroutine.
    /// </summary>
    protected IEnumerator _coroutine;
    protected Coroutine _returnObjProc;
    protected Coroutine _checkRenderProc;
    protected Quaternion preRotation;

    protected int escapeLeft;
    protected int escapeRight;
    protected float ResetClickToRecovery;
    protected float ResetAvoidToRecovery;

    protected Vector3 _VForward = Vector3.forward;
    protected Vector3 _VBack = Vector3.back;
    protected Vector3 _VLeft = Vector3.left;
    protected Vector3 _VRight = Vector3.right;
    protected Vector3 _VZero = Vector3.zero;

    public virtual void Awake()
    {
        Trans = transform;
        // Captured once; AI_Player puts this rotation back after the accident tilt.
        preRotation = Trans.rotation;
        _gameManagerInstance = MonoSingleton<GameManager>.instance;
    }

    public virtual void Start()
    {
    }

    public virtual void LateUpdate()
    {
        stateGlobal();
    }

    // 상태와 상관없이 매 프레임 하는 일
    protected virtual void stateGlobal()
    {
    }

    // 풀에서 다시 나올 때 처음 상태로
    protected void Reset()
    {
        currentSpeed = 0f;
        _isDrive = false;
        ChangeState(AISTATE.READY);
    }

    public void ChangeState(AISTATE state)
    {
        // Stopping first keeps a single state coroutine running at a time.
        if (_coroutine != null)
            StopCoroutine(_coroutine);

        // Cleared before StartState, so a state with no coroutine, such as READY in AI_Player,
        // leaves nothing running.
        _coroutine = null;
        StartState(state);
    }

    protected virtual void StartState(AISTATE state)
    {
    }

    protected virtual void StartCoroutineCustom()
    {
    }

    protected virtual IEnumerator stateDestroy()
    {
        yield break;
    }
}
