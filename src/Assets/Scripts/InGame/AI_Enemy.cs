/*
 * Moves a pooled enemy car relative to the player car. StartState picks a coroutine for the ready,
 * slip, accident and destroy states, and those coroutines go back to DRIVING through ChangeState.
 * In DRIVING no coroutine runs: LateUpdate moves the car along the road at a speed derived from
 * the player's speed, then adds a sideways step chosen by _Enemystatetype and _PType. AI_Foresight
 * writes _Enemystatetype and _ObjectTrans from its trigger events. The car goes back to
 * MapPoolManager once it is 5 units behind the player, or when ReturnToPool is called.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class AI_Enemy : AI_Base
{
    /// <summary>
    /// LateUpdate adds sideways motion only for AVOIDER, STALKER and PSY; NONE, TERMINATE and
    /// AMBULANCE add none there.
    /// </summary>
    public enum PassiveType
    {  
        NONE = 0,      
        AVOIDER = 1,       
        STALKER = 2,       
        PSY = 3,     
        TERMINATE = 4,     
        AMBULANCE = 5,
    }

    public PassiveType _PType;

    protected Transform _PlayerCar;               
    public Transform _ObjectTrans;                 
    protected Renderer[] tempRenderers; 
    protected CPassive _passive; 
    public bool _IsForeSighting;
    /// <summary>
    /// Captured in Awake and restored in OnEnable, so a reused car does not keep the ±30° turn that
    /// stateAccident applies.
    /// </summary>
    private Quaternion _oriquater;
    public EnemyStateType _Enemystatetype;
    protected bool _IsWatched;
    /// <summary>
    /// -1 means no PSY drift; SetPassiveType stores 1 for a _VLeft drift or 2 for a _VRight drift.
    /// </summary>
    private int _PsyDirection = -1;
    public AudioSource _AC; 
    public Rigidbody _Rigidbody;
    public bool _IsBigEnemy;

    protected AI_Enemy _Ai_Enemy;
    protected AI_Player _Ai_Player;

    /// <summary>
    /// Cached so the polling loops do not create a new WaitForSeconds on every pass.
    /// </summary>
    private WaitForSeconds _wait_005 = new WaitForSeconds(0.05f);
    private WaitForSeconds _wait_010 = new WaitForSeconds(0.1f);
    private WaitForSeconds _wait_100 = new WaitForSeconds(1.0f);

    protected float temp_deltaTime;

    public float temp_offset = 0.15f; 
    public Vector3 temp_direction;

    /// <summary>
    /// Runs on every activation, including reuse from the pool, so per-spawn state is reset here
    /// rather than in Awake.
    /// </summary>
    void OnEnable()
    {
        _IsWatched = false;

        Reset();

        StartCoroutineCustom();

        Trans.rotation = _oriquater;

        // The audio source plays only while the local setting _IsOnEFM equals 1; any other value
        // stops it.
        if (_AC != null)
        {
            if(MonoSingleton<LocalDatabase>.instance._IsOnEFM == 1)
                _AC.Play();
            else
                _AC.Stop();
        }
    }

    protected override void stateGlobal()
    {
        base.stateGlobal();
    }

    public override void Awake()
    {
        base.Awake();

        // The player is found by tag once, and AI_Player is then read from the root of that
        // transform.
        if (GameObject.FindWithTag("Player") != null)
        {
            _PlayerCar = GameObject.FindWithTag("Player").transform;
        }

        tempRenderers = gameObject.GetComponentsInChildren<Renderer>(true);
        _Ai_Enemy = gameObject.GetComponent<AI_Enemy>();
        _Ai_Player = _PlayerCar.root.GetComponent<AI_Player>();

        // The Passive child is optional; when it is absent, _passive stays null and ReturnToPool
        // skips it.
        var temp_tr = Trans.Find("Passive");
        if (temp_tr != null)
        {
            _passive = Trans.Find("Passive").gameObject.GetComponent<CPassive>();
        }

        _oriquater = Trans.rotation;
    }

    protected override void StartState(AISTATE state)
    {
        // State values outside 0..9 are ignored, leaving the current state and _isDrive unchanged.
        if (((int)state < 0) || ((int)state >= 10)) return;

        // Cleared for every accepted state, so LateUpdate stops moving the car unless the new
        // state is DRIVING.
        _isDrive = false;

        switch (state)
        {
            case AISTATE.READY: _coroutine = stateReady(); break;
            // DRIVING starts no coroutine; it only lets LateUpdate do the per-frame movement.
            case AISTATE.DRIVING:
                {
                    _isDrive = true;
                }
                break;
            case AISTATE.SLIP: _coroutine = stateSlip(); break;
            case AISTATE.ACCIDENT: _coroutine = stateAccident(); break;
            case AISTATE.DESTORY: _coroutine = stateDestroy(); break;
        }

        if (_coroutine != null)
            StartCoroutine(_coroutine);
    }

    public override void LateUpdate()
    {
        base.LateUpdate();

        if (!_gameManagerInstance._IsGamePlaying)
            return;

        if (!_isDrive)
            return;

        Trans.rotation = preRotation;

        // Signed speed relative to the player. With player speed 20 and player max 30: -(18) +
        // 10*0.6 = -12. With speed 3: -(1) + 27*0.6 = 15.2. The forward step uses the absolute
        // value, but the sideways steps below use the signed value, so their direction flips when
        // it is negative.
        currentSpeed = -(_gameManagerInstance.PlayerCurspeed - 2) + (_gameManagerInstance._PlayerAI.maxspeeed - _gameManagerInstance.PlayerCurspeed) * 0.6f;

        // At player speeds up to 5 the car moves along _VForward; above that it moves along
        // _VBack.
        if (_gameManagerInstance.PlayerCurspeed <= 5f)
        {
            temp_direction = _VForward;
        }
        else
        {
            temp_direction = _VBack;
        }

        temp_deltaTime = Time.deltaTime;

        // Hands the car back to the pool once it is more than 5 units behind the player; the
        // translation below still runs this frame.
        if (Trans.position.z <= _gameManagerInstance._PlayerTrans.position.z - 5.0f)
        {
            MonoSingleton<MapPoolManager>.instance.Remove(this.gameObject, this.gameObject.name);
        }

        Trans.Translate(temp_direction * Mathf.Abs(currentSpeed) * temp_deltaTime, Space.World);

        switch (_Enemystatetype)
        {
            case EnemyStateType.NONE:
            case EnemyStateType.PASSIVE:
                switch (_PType)
                {
                    case PassiveType.NONE:

                        break;
                    // Steps along _VLeft when the car is right of the player's x and along _VRight
                    // otherwise, at currentSpeed * temp_offset per second (0.15 by default);
                    // STALKER uses the mirror of this choice.
                    case PassiveType.AVOIDER:
                        if (Trans.position.x > _PlayerCar.position.x)
                        {
                            Trans.Translate(_VLeft * currentSpeed * temp_offset * temp_deltaTime, Space.World);
                        }
                        else
                        {
                            Trans.Translate(_VRight * currentSpeed * temp_offset * temp_deltaTime, Space.World);
                        }
                        break;
                    case PassiveType.STALKER:
                        if (Trans.position.x > _PlayerCar.position.x)
                        {
                            Trans.Translate(_VRight * currentSpeed * temp_offset * temp_deltaTime, Space.World);
                        }
                        else
                        {
                            Trans.Translate(_VLeft * currentSpeed * temp_offset * temp_deltaTime, Space.World);
                        }
                        break;
                    // PSY ignores the player and drifts in the fixed direction that SetPassiveType
                    // picked.
                    case PassiveType.PSY:
                        if (_PsyDirection == 1)
                        {
                            Trans.Translate(_VLeft * currentSpeed * temp_offset * temp_deltaTime, Space.World);
                        }
                        else if (_PsyDirection == 2)
                        {
                            Trans.Translate(_VRight * currentSpeed * temp_offset * temp_deltaTime, Space.World);
                        }
                        break;
                }
                break;

            // EMERGENCY_AVOID uses the same side choice as AVOIDER, measured against _ObjectTrans;
            // EMERGENCY_RETURN mirrors it. Nothing moves sideways while _ObjectTrans is null.
            case EnemyStateType.EMERGENCY_AVOID:
            case EnemyStateType.EMERGENCY_RETURN:
                if (_ObjectTrans != null)
                {
                    if (_Enemystatetype == EnemyStateType.EMERGENCY_AVOID)
                    {
                        if (Trans.position.x > _ObjectTrans.position.x)
                        {
                            Trans.Translate(_VLeft * currentSpeed * temp_offset * temp_deltaTime, Space.World);
                        }
                        else
                        {
                            Trans.Translate(_VRight * currentSpeed * temp_offset * temp_deltaTime, Space.World);
                        }
                    }
                    else if (_Enemystatetype == EnemyStateType.EMERGENCY_RETURN)
                    {
                        if (Trans.position.x > _ObjectTrans.position.x)
                        {
                            Trans.Translate(_VRight * currentSpeed * temp_offset * temp_deltaTime, Space.World);
                        }
                        else
                        {
                            Trans.Translate(_VLeft * currentSpeed * temp_offset * temp_deltaTime, Space.World);
                        }
                    }
                }
                break;



            // Uses the same side choice as EMERGENCY_RETURN, against the item or obstacle
            // AI_Foresight stored.
            case EnemyStateType.ITEM:
            case EnemyStateType.OBSTACLE:
                if (Trans.position.x > _ObjectTrans.position.x)
                {
                    Trans.Translate(_VRight * currentSpeed * temp_offset * temp_deltaTime, Space.World);
                }
                else
                {
                    Trans.Translate(_VLeft * currentSpeed * temp_offset * temp_deltaTime, Space.World);
                }
                break;
        }
    }

    /// <summary>
    /// Only stops a pending _returnObjProc. OnEnable calls it after Reset, so a return started
    /// before the car was disabled does not carry over.
    /// </summary>
    protected override void StartCoroutineCustom()
    {
        if (_returnObjProc != null)
            StopCoroutine(_returnObjProc);
    }

    /// <summary>
    /// Polls every 0.1 s until the game is playing and not stopped, then switches to DRIVING and
    /// ends.
    /// </summary>
    IEnumerator stateReady()
    {
        while (true)
        {
            yield return _wait_010;   

            if (!_gameManagerInstance._IsGameStop && _gameManagerInstance._IsGamePlaying)
            {
                ChangeState(AISTATE.DRIVING);
                yield break;
            }
        }
    }

    IEnumerator stateDriving()
    {
        while (true)
        {
            temp_deltaTime = Time.deltaTime;

            // Speed grows by acceleration each frame up to maxspeeed. The sideways drift here is
            // 0.65 of that speed rather than temp_offset.
            currentSpeed += acceleration;
            currentSpeed = Mathf.Min(currentSpeed, maxspeeed);

            Trans.Translate(_VForward * currentSpeed * temp_deltaTime, Space.World);

            switch (_PType)
            {
                case PassiveType.NONE:

                    break;
                case PassiveType.AVOIDER:
                    if (Trans.position.x > _PlayerCar.position.x)
                    {
                        Trans.Translate(_VRight * currentSpeed * 0.65f * temp_deltaTime, Space.World);
                    }
                    else
                    {
                        Trans.Translate(_VLeft * currentSpeed * 0.65f * temp_deltaTime, Space.World);
                    }
                    break;
                case PassiveType.STALKER:
                    if (Trans.position.x > _PlayerCar.position.x)
                    {
                        Trans.Translate(_VLeft * currentSpeed * 0.65f * temp_deltaTime, Space.World);
                    }
                    else
                    {
                        Trans.Translate(_VRight * currentSpeed * 0.65f * temp_deltaTime, Space.World);
                    }
                    break;
                case PassiveType.PSY:
                    if (_PsyDirection == 1)
                    {
                        Trans.Translate(_VLeft * currentSpeed * 0.65f * temp_deltaTime, Space.World);
                    }
                    else if (_PsyDirection == 2)
                    {
                        Trans.Translate(_VRight * currentSpeed * 0.65f * temp_deltaTime, Space.World);
                    }
                    break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Escape counters start at zero on each slip, so presses made before it do not count.
    /// </summary>
    protected IEnumerator stateSlip()
    {
        escapeLeft = 0;
        escapeRight = 0;
        ResetClickToRecovery = 0f;

        while (true)
        {
            temp_deltaTime = Time.deltaTime;

            // Held at 80% of maxspeeed. The car slides sideways at 30% of that, while _mtr turns
            // it to -40° or +40° around y, depending on IsRightSlip.
            currentSpeed = maxspeeed * 0.8f;

            ResetClickToRecovery += temp_deltaTime;

            Trans.Translate(_VForward * currentSpeed * temp_deltaTime, Space.World);

            if (!IsRightSlip)
            {
                _mtr.from = _VZero;
                _mtr.to = new Vector3(0, -40, 0);
                _mtr.enabled = true;
                Trans.Translate(_VLeft * currentSpeed * 0.3f * temp_deltaTime, Space.World);
            }
            else if (IsRightSlip)
            {
                _mtr.from = _VZero;
                _mtr.to = new Vector3(0, 40f, 0);
                _mtr.enabled = true;
                Trans.Translate(_VRight * currentSpeed * 0.3f * temp_deltaTime, Space.World);
            }

            // The counters are cleared every second, so escapeLeft and escapeRight must both reach
            // CntToRecovery within the same one-second window.
            if (ResetClickToRecovery >= 1f)
            {
                escapeLeft = 0;
                escapeRight = 0;
                ResetClickToRecovery = 0f;
            }

            if (escapeLeft >= CntToRecovery && escapeRight >= CntToRecovery)
            {
                escapeLeft = 0;
                escapeRight = 0;
                // _mtr is stopped and rewound before DRIVING, so the slip turn does not keep
                // playing during normal driving.
                _mtr.enabled = false;
                _mtr.ResetToBeginning();
                ChangeState(AISTATE.DRIVING);
                break;
            }

            yield return null;
        }
        yield return null;
    }

    /// <summary>
    /// Lasts 0.2 s. Each frame, speed and maxspeeed are both set to the player's speed minus 2, so
    /// maxspeeed stays lowered afterwards. With player speed 12 that is 10, so the sideways slide
    /// is 3.5 units per second.
    /// </summary>
    protected IEnumerator stateAccident()
    {
        ResetAvoidToRecovery = 0f;

        while (true)
        {
            temp_deltaTime = Time.deltaTime;

            ResetAvoidToRecovery += temp_deltaTime;

            currentSpeed = (_gameManagerInstance.PlayerCurspeed - 2f);
            maxspeeed = (_gameManagerInstance.PlayerCurspeed - 2f);

            

            if (!IsRightAvoid)
            {
                Trans.rotation = Quaternion.Euler(0.0f, -30.0f, 0.0f);

                Trans.Translate(_VLeft * currentSpeed * 0.35f * temp_deltaTime, Space.World);
            }
            else if (IsRightAvoid)
            {
                Trans.rotation = Quaternion.Euler(0.0f, 30.0f, 0.0f);

                Trans.Translate(_VRight * currentSpeed * 0.35f * temp_deltaTime, Space.World);
            }

            // The car moves forward while the player is dead and backward otherwise, at the full
            // accident speed.
            if (_gameManagerInstance.IsPlayerDie)
            {
                temp_direction = _VForward;
            }
            else
            {
                temp_direction = _VBack;
            }

            Trans.Translate(temp_direction * currentSpeed * temp_deltaTime, Space.World);

            if (ResetAvoidToRecovery >= 0.2f)
            {
                ResetAvoidToRecovery = 0f;
                _mtr.enabled = false;
                _mtr.ResetToBeginning();
                ChangeState(AISTATE.DRIVING);
                break;
            }

            yield return null;
        }

        yield return null;
    }

    protected override IEnumerator stateDestroy()
    {
        // The explosion sound plays only when the car's z is below 18; the destroy effect is shown
        // either way.
        if (Trans.position.z < 18.0f)
        {
            MonoSingleton<SoundManager>.instance.PlayEFMForAndroid(COMMONEFFCLIP.EFF_ENEMY_EXPLO);
        }

        // Big enemies pass 1.5 to ShowDestroyEnemyEffect; all others pass 1.0.
        if (_IsBigEnemy)
        {
            _gameManagerInstance.ShowDestroyEnemyEffect(Trans, this.gameObject, 1.5f);
        }
        else
        {
            _gameManagerInstance.ShowDestroyEnemyEffect(Trans, this.gameObject, 1.0f);
        }

        yield return null;
    }

    public void SetPassiveType(PassiveType type)
    {
        if (type == PassiveType.PSY)
        {
            // The integer Range excludes its upper bound, so the result is 1 or 2.
            _PsyDirection = UnityEngine.Random.Range(1, 3);
            _PType = type;
        }
        else
        {
            _PsyDirection = -1;
            _PType = type;
        }
    }

    /// <summary>
    /// Every 0.05 s, turns all child renderers on when the car's pivot projects strictly inside the
    /// viewport and in front of the camera, and off otherwise. Only the pivot is tested, not the
    /// mesh bounds.
    /// </summary>
    protected virtual IEnumerator CheckRender()
    {
        while (true)
        {
            Vector3 viewPos = _gameManagerInstance._MainCamera.WorldToViewportPoint(Trans.position);
            if (viewPos.x > 0f && viewPos.x < 1f &&
                viewPos.y > 0f && viewPos.y < 1f &&
                viewPos.z > 0f)
            {
                for (int index = 0; index < tempRenderers.Length; index++)
                {
                    tempRenderers[index].enabled = true;
                }
            }
            else
            {
                for (int index = 0; index < tempRenderers.Length; index++)
                {
                    tempRenderers[index].enabled = false;
                }
            }
            yield return _wait_005; 
        }
    }

    /// <summary>
    /// Coroutines are stopped and their handles cleared before the pool takes the object, so none
    /// of them runs on a pooled instance.
    /// </summary>
    public void ReturnToPool()
    {
        if (_returnObjProc != null)
            StopCoroutine(_returnObjProc);

        if (_checkRenderProc != null)
            StopCoroutine(_checkRenderProc);

        if (_mtr != null)
        {
            _mtr.enabled = false;
            _mtr.ResetToBeginning();
        }

        _returnObjProc = null;
        _checkRenderProc = null;

        if (_passive != null)
        {
            // Stops the Passive child's ResetPosition coroutine and resets its ambulance state
            // before the object is pooled.
            _passive.StopCoroutine("ResetPosition");
            _passive.ResetAmbulance();
        }

        MonoSingleton<MapPoolManager>.instance.Remove(this.gameObject, this.gameObject.name);
    }

    /// <summary>
    /// Sets the type on the Passive child's CPassive, which is separate from _PType, the value
    /// LateUpdate reads.
    /// </summary>
    public void SetPassive(PassiveType type)
    {
        _passive._passivetype = type;
    }
}
