/*
 * Controls one pooled road hazard. When a car enters its trigger, it applies the effect that _Type
 * selects. It returns itself to MapPoolManager once it falls 5 units behind the player or after it
 * has flown away. OnEnable resets its physics and pose each time the pool reactivates it. Player
 * hits roll a 0–99 number against GameManager's _AvoidProbability, give way to invincibility and
 * fever, and differ between multiplay (a time penalty) and other modes (wreck, slip or slowdown).
 */
using UnityEngine;
using System.Collections;

public class Obstacle : MonoBehaviour
{
    /// <summary>
    /// Chooses the behaviour. Only OBSTACLE is reset in OnEnable and only OBSTACLE reacts to enemy
    /// cars.
    /// </summary>
    public ObstacleType _Type = ObstacleType.NONE;

    private Transform Trans;
    /// <summary>
    /// Euler angles reapplied as the local rotation each time an OBSTACLE is re-enabled, which
    /// undoes the spin left by OnFlyingObstacle.
    /// </summary>
    private Vector3 temp_rotation = new Vector3(0, -90, 0);
    private AI_Enemy temp_aienemy;
    private AI_Player temp_aiplayer;
    /// <summary>
    /// OnEnable and OnFlyingObstacle use this for OBSTACLE types without a null check, so it must
    /// be assigned on those prefabs.
    /// </summary>
    public Rigidbody _Rigidbody;

    protected GameManager _gameManagerInstance;



    /// <summary>
    /// Caches the transform and GameManager here because OnEnable and LateUpdate use both, and
    /// Awake runs before the first OnEnable.
    /// </summary>
    void Awake()
    {
        Trans = this.gameObject.transform;
        _gameManagerInstance = GameManager.instance;
    }

    void OnEnable()
    {
        // Stops a fly-away coroutine left over from an earlier use before the reused object is set
        // up again.
        StopAllCoroutines();
        switch(_Type)
        {
            case ObstacleType.OBSTACLE:
                // Clears the motion that AddForce and Rotate gave the obstacle while it flew, so a
                // reused obstacle starts at rest.
                _Rigidbody.velocity = Vector3.zero;
                _Rigidbody.angularVelocity = Vector3.zero;
                _Rigidbody.isKinematic = true;
                _Rigidbody.isKinematic = false;
                Trans.position = Vector3.zero;
                Trans.localRotation = Quaternion.Euler(temp_rotation);
                break;
        }
    }

    void LateUpdate()
    {
        // Returns the obstacle to the pool once it is 5 units behind the player, e.g. player z 100
        // and obstacle z 95 meets the condition.
        if (Trans.position.z <= _gameManagerInstance._PlayerTrans.position.z - 5f)
        {
            MapPoolManager.instance.Remove(this.gameObject, this.gameObject.name);
        }
    }

    void OnTriggerEnter(Collider col)
    {
        // During fever every trigger is ignored, so neither cars nor the player are affected.
        if (_gameManagerInstance._IsFever) return;



        if (col.gameObject.CompareTag("Enemy"))
        {
            // Among the enemy cases, only OBSTACLE has an effect; the other types break with
            // nothing done.
            temp_aienemy = col.gameObject.GetComponent<AI_Enemy>();
            switch (_Type)
            {
                case ObstacleType.NONE:
                    break;

                case ObstacleType.OIL:
                    break;

                case ObstacleType.SPEEDBUMP:
                    break;

                case ObstacleType.OBSTACLE:
                    // A collider with this exact name smashes the obstacle instead of being
                    // wrecked by it.
                    if (col.gameObject.name == "DestroyCar_Off5")
                    {
                        _gameManagerInstance.ShowDestroyObstacleEffect(Trans, gameObject, 1.5f);
                    }
                    else
                    {
                        temp_aienemy.ChangeState(AI_Enemy.AISTATE.DESTORY);
                    }
                    break;
            }
        }

        if (col.gameObject.CompareTag("Player"))
        {
            // The int overload gives 0–99. With _AvoidProbability 30, rolls 0–29 (30 of 100) count
            // as a dodge.
            float probabilityTemp = Random.Range(0, 100);

            // Looked up on the root so that a hit on a child collider still finds the player. A
            // root without AI_Player ends the handler.
            temp_aiplayer = col.gameObject.transform.root.GetComponent<AI_Player>();



            if (temp_aiplayer == null) return;

            switch (_Type)
            {
                case ObstacleType.NONE:
                    break;

                case ObstacleType.OBSTACLE:

                    if(GameInfoManager.instance._GameMode == GameMode.MULTIPLAY)
                    {
                        if (_gameManagerInstance._IsInvincibility)
                        {
                            SoundManager.instance.PlayEFMForAndroid(COMMONEFFCLIP.EFF_OBS_BARI);
                            stateDestroy();
                        }
                        else
                        {
                            // Dodge: the obstacle is knocked away and the player is unharmed.
                            if (probabilityTemp < _gameManagerInstance._AvoidProbability)
                            {
                                SoundManager.instance.PlayEFMForAndroid(COMMONEFFCLIP.EFF_OBS_BARI);
                                StartCoroutine(OnFlyingObstacle());
                            }
                            else
                            {
                                // In multiplay a crash takes _ReduceTime off StageTime instead of
                                // wrecking the car.
                                _gameManagerInstance.StageTime -= _gameManagerInstance._ReduceTime;
                                _gameManagerInstance.OnTimeUIScale();

                                SoundManager.instance.PlayEFMForAndroid(COMMONEFFCLIP.EFF_SLIDE_SHORT);

                                GameInfoManager.instance.SetUserInfo(UserInfoType.CRASHCOUNT, 1);

                                _gameManagerInstance.ShowCrushEffedct(col.gameObject.transform);

                                // If the obstacle lies to the right (larger x), IsRightAvoid is
                                // false, otherwise true; e.g. obstacle x 2 and car x 0 gives
                                // false.
                                if (Trans.position.x > col.gameObject.transform.position.x)
                                    col.gameObject.GetComponent<AI_Player>().IsRightAvoid = false;
                                else
                                    col.gameObject.GetComponent<AI_Player>().IsRightAvoid = true;

                                GameCamera.instance.HitShake();

                            }
                        }
                    }
                    else
                    {
                        if (_gameManagerInstance._IsInvincibility)
                        {
                            SoundManager.instance.PlayEFMForAndroid(COMMONEFFCLIP.EFF_OBS_BARI);
                            stateDestroy();
                        }
                        else
                        {
                            if (probabilityTemp < _gameManagerInstance._AvoidProbability)
                            {
                                SoundManager.instance.PlayEFMForAndroid(COMMONEFFCLIP.EFF_OBS_BARI);
                                StartCoroutine(OnFlyingObstacle());
                            }
                            else
                            {
                                GameInfoManager.instance.SetUserInfo(UserInfoType.CRASHCOUNT, 1);
                                GameCamera.instance.HitShake();
                                // Outside multiplay, a hit that is not dodged puts the player into
                                // the DESTORY state.
                                temp_aiplayer.ChangeState(AI_Base.AISTATE.DESTORY);
                            }
                        }
                    }

                    break;

                case ObstacleType.OIL:

                    // Multiplay oil has no dodge roll: without invincibility it always applies the
                    // time penalty.
                    if (GameInfoManager.instance._GameMode == GameMode.MULTIPLAY)
                    {
                        if (!_gameManagerInstance._IsInvincibility)
                        {

                            _gameManagerInstance.BtnReset();

                            _gameManagerInstance.StageTime -= _gameManagerInstance._ReduceTime;
                            _gameManagerInstance.OnTimeUIScale();

                            SoundManager.instance.PlayEFMForAndroid(COMMONEFFCLIP.EFF_SLIDE_SHORT);
                            GameInfoManager.instance.SetUserInfo(UserInfoType.CRASHCOUNT, 1);

                            _gameManagerInstance.ShowCrushEffedct(col.gameObject.transform);

                            if (Trans.position.x > col.gameObject.transform.position.x)
                                col.gameObject.GetComponent<AI_Player>().IsRightAvoid = false;
                            else
                                col.gameObject.GetComponent<AI_Player>().IsRightAvoid = true;

                            GameCamera.instance.HitShake();
                        }
                    }
                    else
                    {
                        if (!_gameManagerInstance._IsInvincibility)
                        {

                            // BtnReset runs before the dodge roll, so it happens even when the
                            // slip is avoided.
                            _gameManagerInstance.BtnReset();

                            if (probabilityTemp < _gameManagerInstance._AvoidProbability) return;

                            // The slip goes away from the oil: oil at larger x sets IsRightSlip
                            // false.
                            if (Trans.position.x > col.gameObject.transform.position.x)
                                temp_aiplayer.IsRightSlip = false;
                            else
                                temp_aiplayer.IsRightSlip = true;

                            SoundManager.instance.PlayEFMForAndroid(COMMONEFFCLIP.EFF_OBS_ECT);

                            temp_aiplayer.ChangeState(AI_Base.AISTATE.SLIP);
                            GameInfoManager.instance.SetUserInfo(UserInfoType.CRASHCOUNT, 1);
                            GameCamera.instance.HitShake();

                        }
                    }
                    break;

                case ObstacleType.SPEEDBUMP:

                    // Speed bumps act the same in every game mode.
                    if (!_gameManagerInstance._IsInvincibility)
                    {
                        if (probabilityTemp < _gameManagerInstance._AvoidProbability) return;

                        SoundManager.instance.PlayEFMForAndroid(COMMONEFFCLIP.EFF_OBS_ECT);

                        // Cuts the current speed to 20%, e.g. 50 becomes 10.
                        temp_aiplayer.currentSpeed *= 0.2f;
                        

                    }
                    break;
            }


        }
    }

    IEnumerator OnFlyingObstacle()
    {
        // The int overloads exclude the max: x lies in -80..79 and y in 20..39, and rotSpeed in
        // 60..119.
        float x = Random.Range(-80, 80);
        float y = Random.Range(20, 40);
        float z = Random.Range(20, 20);
        float rotSpeed = Random.Range(60, 120);

        _Rigidbody.AddForce(x, y, z);

        float temp_time = 0;
        while (true)
        {
            // Spins for about 1.5 s of smoothed frame time, then returns the object to the pool.
            temp_time += Time.smoothDeltaTime;
            if(temp_time >= 1.5f)
            {
                break;
            }
            // Each axis turns rotSpeed*5 degrees per second, e.g. 60 gives 300°/s.
            Trans.Rotate(new Vector3(rotSpeed, rotSpeed, rotSpeed) * Time.smoothDeltaTime * 5, Space.Self);
            yield return null;
        }

        MapPoolManager.instance.Remove(this.gameObject, this.gameObject.name);
    }

    /// <summary>
    /// Explodes the obstacle itself with sound and effect; OnTriggerEnter uses it for hits while
    /// invincible.
    /// </summary>
    public void stateDestroy()
    {
        SoundManager.instance.PlayEFMForAndroid(COMMONEFFCLIP.EFF_ENEMY_EXPLO);
        _gameManagerInstance.ShowDestroyObstacleEffect(Trans, gameObject, 0.5f);
    }
}


/// <summary>
/// Selects the reaction in Obstacle.OnTriggerEnter. NONE has no effect for either cars or the
/// player.
/// </summary>
public enum ObstacleType
{
    NONE, OIL, SPEEDBUMP, OBSTACLE
}
