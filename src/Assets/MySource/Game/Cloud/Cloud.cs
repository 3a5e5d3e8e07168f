/*
 * Moves one pooled cloud across the play area. Init places it, sets its sideways speed, an
 * optional random tilt, its render queue, and a transparency and shadow tier that rises with the
 * stage number or with the game manager's infinitytemp value. LateUpdate then drifts the cloud
 * left at that speed while pushing it back at the player's current speed. When the cloud leaves
 * the area it returns itself to MapPoolManager and lowers CloudManager's live count, which is what
 * lets CloudManager spawn the next cloud.
 */
using UnityEngine;

public class Cloud : MonoBehaviour
{
    private Transform Trans;
    public MeshRenderer _Mrenderer;
    private float _Speed = 1.5f;
    private float _BackSpeed = 1f;
    private float temp_DeltaTime = 0.0f;
    private Vector3 _VBack = Vector3.back;
    private Vector3 _VLeft = Vector3.left;
    protected GameManager _gameManagerInstance;

    private void Awake()
    {
        Trans = this.gameObject.transform;
        _gameManagerInstance = MonoSingleton<GameManager>.instance;
    }

    /// <summary>
    /// The cloud is frozen while the game is stopped or not yet playing. Once the player dies only
    /// the backward scroll stops, so the cloud keeps drifting sideways.
    /// </summary>
    void LateUpdate()
    {
        // 게임이 끝났으면 구름도 정지
        if (_gameManagerInstance._IsGameStop)
        {
            return;
        }

        if (!_gameManagerInstance._IsGamePlaying)
        {
            return;
        }

        if (_gameManagerInstance.IsPlayerDie)
        {
            _BackSpeed = 0f;
        }
        else
        {
            _BackSpeed = _gameManagerInstance.PlayerCurspeed;
        }

        temp_DeltaTime = Time.smoothDeltaTime;
        Trans.Translate(_VLeft * _Speed * temp_DeltaTime, Space.World);

        // The bounds check sits between the two moves, so the backward move still runs in the
        // frame the cloud is returned to the pool.
        if (Trans.position.x <= -15f || Trans.position.z <= -30f)
        {
            MonoSingleton<MapPoolManager>.instance.Remove(gameObject, gameObject.name);
            MonoSingleton<CloudManager>.instance._ExistentCloudCnt--;
        }
        Trans.Translate(_VBack * _BackSpeed * temp_DeltaTime, Space.World);
    }

    /// <summary>
    /// Must run after Awake because it uses Trans and the cached game manager. Reading material
    /// rather than sharedMaterial gives this renderer its own material instance, so the queue and
    /// alpha changes affect only this cloud.
    /// </summary>
    public void Init(float spd, Vector3 pos, Quaternion rot, bool isrotate)
    {
        _Mrenderer.material.renderQueue = 4000;

        _Speed = spd;
        Trans.position = pos;
        Trans.rotation = rot;

        if (isrotate)
        {
            // The int overload of Random.Range excludes its maximum, so the tilt is a whole number
            // of degrees from 0 to 179 about the x axis.
            Trans.localRotation = Quaternion.Euler(Random.Range(0, 180), 0f, 0f);
        }

        // Each mode has three thresholds, and higher values give a more opaque cloud that casts
        // shadows. Below the lowest threshold the cloud gets SetAlpha(150f) and ShadowsOnly, so
        // Unity draws only its shadow. For example, stage 75 falls in the 60 tier with alpha
        // 0.7254, and an infinity run at infinitytemp 1200 falls in the 1000 tier with alpha
        // 0.5882.
        if (MonoSingleton<GameInfoManager>.instance._GameMode == GameMode.STAGE)
        {
            if (_gameManagerInstance._StageNum >= 90)
            {
                Color temp_color = _Mrenderer.material.color;
                temp_color.a = 0.8627f;
                _Mrenderer.material.color = temp_color;
                _Mrenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
            }
            else if (_gameManagerInstance._StageNum >= 60)
            {
                Color temp_color = _Mrenderer.material.color;
                temp_color.a = 0.7254f;
                _Mrenderer.material.color = temp_color;
                _Mrenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
            }
            else if (_gameManagerInstance._StageNum >= 30)
            {
                Color temp_color = _Mrenderer.material.color;
                temp_color.a = 0.5882f;
                _Mrenderer.material.color = temp_color;
                _Mrenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
            }
            else
            {
                _Mrenderer.material.SetAlpha(150f);
                _Mrenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.ShadowsOnly;
            }
        }
        else if (MonoSingleton<GameInfoManager>.instance._GameMode == GameMode.INFINITY)
        {
            if (_gameManagerInstance.infinitytemp >= 2000f)
            {
                Color temp_color = _Mrenderer.material.color;
                temp_color.a = 0.8627f;
                _Mrenderer.material.color = temp_color;
                _Mrenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
            }
            else if (_gameManagerInstance.infinitytemp >= 1500f)
            {
                Color temp_color = _Mrenderer.material.color;
                temp_color.a = 0.7254f;
                _Mrenderer.material.color = temp_color;
                _Mrenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
            }
            else if (_gameManagerInstance.infinitytemp >= 1000f)
            {
                Color temp_color = _Mrenderer.material.color;
                temp_color.a = 0.5882f;
                _Mrenderer.material.color = temp_color;
                _Mrenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
            }
            else
            {
                _Mrenderer.material.SetAlpha(150f);
                _Mrenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.ShadowsOnly;
            }
        }
        else if (MonoSingleton<GameInfoManager>.instance._GameMode == GameMode.MULTIPLAY)
        {
            if (_gameManagerInstance.infinitytemp >= 900f)
            {
                Color temp_color = _Mrenderer.material.color;
                temp_color.a = 0.8627f;
                _Mrenderer.material.color = temp_color;
                _Mrenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
            }
            else if (_gameManagerInstance.infinitytemp >= 700f)
            {
                Color temp_color = _Mrenderer.material.color;
                temp_color.a = 0.7254f;
                _Mrenderer.material.color = temp_color;
                _Mrenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
            }
            else if (_gameManagerInstance.infinitytemp >= 500f)
            {
                Color temp_color = _Mrenderer.material.color;
                temp_color.a = 0.5882f;
                _Mrenderer.material.color = temp_color;
                _Mrenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
            }
            else
            {
                _Mrenderer.material.SetAlpha(150f);
                _Mrenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.ShadowsOnly;
            }
        }
    }
}
