/*
 * The player car, run by AI_Base's state coroutines. StartState records the state, clears _isDrive
 * and starts the matching coroutine; READY has no case, so nothing runs in it. While driving, the
 * car speeds up toward a cap taken from GameManager flags and steers toward the touched half of
 * the screen. SLIP and ACCIDENT push the car sideways and return to DRIVING on their own
 * conditions. Hitting an "Enemy" car destroys that car when invincible; otherwise it knocks the
 * enemy aside and destroys the player. Every sideways move goes through MoveSide, which clamps x
 * to ±_RoadWidth.
 */
using UnityEngine;
using System.Collections;

// 플레이어 차 : 화면 왼쪽/오른쪽을 누르고 있으면 그쪽으로 간다.
// 오일에 미끄러지고(SLIP), 부딪혀 튕기고(ACCIDENT), 터진다(DESTORY)
public class AI_Player : AI_Base
{
    public bool _IsDie;
    public float _RoadWidth = 3.0f;                 // 도로 가운데에서 양쪽 끝까지

    /// <summary>
    /// Exposed through GetCurState.
    /// </summary>
    private AISTATE _curState;
    private float temp_maxspeed;
    private Vector3 temp_pos;

    public AISTATE GetCurState()
    {
        return _curState;
    }

    protected override void StartState(AISTATE state)
    {
        // _isDrive is cleared for every state, and only DRIVING sets it again.
        _curState = state;
        _isDrive = false;

        switch (state)
        {
            case AISTATE.DRIVING:
                _isDrive = true;
                _IsDie = false;
                _coroutine = stateDriving();
                break;
            case AISTATE.SLIP: _coroutine = stateSlip(); break;
            case AISTATE.ACCIDENT: _coroutine = stateAccident(); break;
            case AISTATE.DESTORY: _coroutine = stateDestroy(); break;
        }

        if (_coroutine != null)
            StartCoroutine(_coroutine);
    }

    IEnumerator stateDriving()
    {
        while (true)
        {
            // While not playing, nothing changes, but the loop keeps waiting frame by frame.
            if (_gameManagerInstance._IsGamePlaying)
            {
                // Cap priority: game over gives 0, then invincibility ×1.5, then slow ×_SlowSpeed.
                // For example, maxspeeed 20 with the booster gives a cap of 30.
                temp_maxspeed = maxspeeed;
                if (_gameManagerInstance._IsGameOver)
                    temp_maxspeed = 0f;
                else if (_gameManagerInstance._IsInvincibility)
                    temp_maxspeed = maxspeeed * 1.5f;       // 부스터
                else if (_gameManagerInstance.IsSlowly)
                    temp_maxspeed = maxspeeed * _gameManagerInstance._SlowSpeed;   // 슬로우

                // Acceleration is added once per frame, not per second. Min pulls a higher speed
                // straight down to the cap; for example, 30 drops to 20 when the booster ends.
                currentSpeed += acceleration;
                currentSpeed = Mathf.Min(currentSpeed, temp_maxspeed);

                // Only touch 0 is read. Any touch outside the left half steers right, so the car
                // moves sideways whenever the screen is held.
                if (Input.touchCount > 0)
                {
                    if (IsLeftTouch())
                        MoveSide(_VLeft, 0.3f);
                    else
                        MoveSide(_VRight, 0.3f);
                }
            }
            yield return null;
        }
    }

    // 미끄러지는 동안 왼쪽, 오른쪽을 1초 안에 CntToRecovery 번씩 눌러야 빠져 나온다
    IEnumerator stateSlip()
    {
        // The escape counters and timer restart each time a slip begins.
        escapeLeft = 0;
        escapeRight = 0;
        ResetClickToRecovery = 0f;

        _mtr.from = _VZero;
        // The body tween swings from zero to 40° yaw toward the slip side, or -40° for the left.
        _mtr.to = new Vector3(0, IsRightSlip ? 40f : -40f, 0);
        _mtr.ResetToBeginning();
        _mtr.enabled = true;

        while (true)
        {
            if (_gameManagerInstance._IsGamePlaying)
            {
                // Speed is held at 80% of maxspeeed during a slip, whatever boost or slow is
                // active.
                currentSpeed = maxspeeed * 0.8f;
                ResetClickToRecovery += Time.deltaTime;

                MoveSide(IsRightSlip ? _VRight : _VLeft, 0.3f);

                // Only new touches (Began) count, sorted into left and right by screen half.
                if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    if (IsLeftTouch())
                        escapeLeft++;
                    else
                        escapeRight++;
                }

                // This runs before the success check. Counts are wiped each second, so both sides
                // need CntToRecovery taps within the same window; with 3, the player needs at
                // least 3 left and 3 right taps before the timer reaches 1.
                if (ResetClickToRecovery >= 1f)
                {
                    escapeLeft = 0;
                    escapeRight = 0;
                    ResetClickToRecovery = 0f;
                }

                if (escapeLeft >= CntToRecovery && escapeRight >= CntToRecovery)
                {
                    // The tween is stopped and rewound so the body returns to its start angle
                    // before driving resumes.
                    _mtr.enabled = false;
                    _mtr.ResetToBeginning();
                    ChangeState(AISTATE.DRIVING);
                }
            }
            yield return null;
        }
    }

    // 부딪히면 잠깐 옆으로 튕겼다가 다시 달린다
    IEnumerator stateAccident()
    {
        ResetAvoidToRecovery = 0f;

        while (true)
        {
            if (_gameManagerInstance._IsGamePlaying)
            {
                ResetAvoidToRecovery += Time.deltaTime;

                // The tilt is set again every frame: 30° yaw when knocked right, -30° when knocked
                // left.
                Trans.rotation = Quaternion.Euler(0.0f, IsRightAvoid ? 30.0f : -30.0f, 0.0f);
                MoveSide(IsRightAvoid ? _VRight : _VLeft, 0.35f);

                // After 0.2 s of play time the rotation captured in Awake is restored and driving
                // resumes.
                if (ResetAvoidToRecovery >= 0.2f)
                {
                    Trans.rotation = preRotation;
                    ChangeState(AISTATE.DRIVING);
                }
            }
            yield return null;
        }
    }

    protected override IEnumerator stateDestroy()
    {
        // Setting _IsDie also makes OnCollisionEnter ignore further enemies. The bomb effect plays
        // once, and the coroutine ends after one frame.
        _IsDie = true;
        currentSpeed = 0f;
        MonoSingleton<SoundManager>.instance.PlayEFMForAndroid(COMMONEFFCLIP.EFF_BOMB);
        yield return null;
    }

    // 적 차와 부딪히면 : 부스터 중이면 적 차가 터지고, 아니면 적 차는 옆으로 튕기고 내 차가 터진다 (피버 중에는 지나간다)
    void OnCollisionEnter(Collision col)
    {
        // Non-enemy hits, hits on a destroyed player, and hits during fever are all ignored.
        if (!col.gameObject.CompareTag("Enemy") || _IsDie || _gameManagerInstance._IsFever)
            return;

        AI_Enemy temp_enemy = col.gameObject.GetComponent<AI_Enemy>();
        // When invincible, only the enemy changes state, and the player keeps driving.
        if (_gameManagerInstance._IsInvincibility)
        {
            temp_enemy.ChangeState(AISTATE.DESTORY);
            return;
        }

        // The enemy is knocked away from the player; for example, an enemy at x 1.0 and a player
        // at 0.5 sends the enemy right.
        temp_enemy.IsRightAvoid = temp_enemy.Trans.position.x > Trans.position.x;
        temp_enemy.ChangeState(AISTATE.ACCIDENT);
        GameCamera.instance.HitShake();
        ChangeState(AISTATE.DESTORY);
    }

    bool IsLeftTouch()
    {
        // The test is strictly less than half the width, so a touch exactly at the center counts
        // as right.
        return Input.GetTouch(0).position.x < Screen.width * 0.5f;
    }

    // 옆으로 가되 도로 밖으로는 나가지 않는다
    void MoveSide(Vector3 dir, float rate)
    {
        // Sideways distance per frame is speed × rate × deltaTime; for example, 20 × 0.3 × 1/60 =
        // 0.1 units.
        Trans.Translate(dir * currentSpeed * rate * Time.deltaTime, Space.World);

        temp_pos = Trans.position;
        // Clamping after the move keeps the car within ±3 of center by default.
        temp_pos.x = Mathf.Clamp(temp_pos.x, -_RoadWidth, _RoadWidth);
        Trans.position = temp_pos;
    }
}
