/*
 * Drives a garage car model: turning it by drag input, showing the part models that match the
 * user's upgrade levels and animating a part upgrade. Start registers this component with the
 * GCarController on GCarMainTex, caches the headlight transforms and flares, and shows the stored
 * parts. SetCostomParts(type, level) stores a part list in temp_Lists, picks a target angle and
 * starts a coroutine. That coroutine turns the car, swaps or adds a part model when the next level
 * is 4, 6, 8 or 10, and runs OnTwistEffect. Garage buttons go off when an upgrade starts and back
 * on when OnTwistEffect ends; SetTouch gates the headlight work in Update.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Testrotation : MonoBehaviour
{
    /// <summary>
    /// Set in Start, so it is still null on the first OnEnable, which Unity runs before Start;
    /// OnEnable and both coroutines rotate it.
    /// </summary>
    private Transform _Trans;

    private GameObject _MainTex;

    /// <summary>
    /// Changed only through SetTouch; while it is false Update returns at once and the headlight
    /// flares keep whatever brightness they last had.
    /// </summary>
    private bool _IsTouch;

    /// <summary>
    /// Angle that OnEnable restores each time the object is re-enabled after Start has run.
    /// </summary>
    private static float _OriginAngle = -145f;


    /// <summary>
    /// Target local Y angles in degrees. localEulerAngles reads back in the range 0 to 360, so the
    /// coroutines also compare y - 360 against these negative targets; -30 matches a reading of
    /// 330.
    /// </summary>
    private static float _BoosterAngle = -30f;

    private static float _WheelAngle = -90f;

    private static float _BumperAngle = -160f;

    private static float _AntenaAngle = -120f;

    private static float _SpoilerAngle = -100f;

    /// <summary>
    /// The only positive target, so magnet upgrades end on the direct comparison rather than the y
    /// - 360 one.
    /// </summary>
    private static float _MagnetAngle = 90f;

    [Header("헤드라이트")]
    /// <summary>
    /// 좌측 헤드라이트 
    /// </summary>
    public GameObject _LeftHeadLight;
    /// <summary>
    /// 우측 헤드라이트
    /// </summary>
    public GameObject _RightHeadLight;

    /// <summary>
    /// 좌측 헤드라이트 트랜스폼 정보
    /// </summary>
    private Transform _LHLTrans;

    /// <summary>
    /// 우측 헤드라이트 트랜스폼 정보
    /// </summary>
    private Transform _RHLTrans;

    /// <summary>
    /// 좌상 밝기값
    /// </summary>
    private LensFlare _LHLFlare;

    /// <summary>
    /// 우상 밝기값
    /// </summary>
    private LensFlare _RHLFlare;

    /// <summary>
    /// 1.27 브라이트니스 값 오류로 변수 추가
    /// </summary>
    private float MaxBrightness = 7.861966f;

    /// <summary>
    /// Used with MaxBrightness in Update as a linear map: ZdifferenceVlaue is the z span from
    /// 6.138035 to 7.861966, and BdifferenceVlaue is the brightness gained across that span.
    /// </summary>
    private float BdifferenceVlaue = 0.35f;

    private float ZdifferenceVlaue = 1.723931f;


	#region 연출->부품 대사
	[Header("안테나")]
    public List<GameObject> _ListAntenna;

    [Header("브레이크")]
    public List<GameObject> _ListBrake;

    [Header("범퍼")]
    public List<GameObject> _ListBumper;

    [Header("마그넷")]
    public List<GameObject> _ListGauge;

    [Header("머플러")]
    public List<GameObject> _ListMuffler;

    [Header("스포일러")]
    public List<GameObject> _ListSpoiler;

    [Header("파츠 효과")]
    public GameObject _EffAntena;
    public GameObject _EffBreakL;
    public GameObject _EffBreakR;
    public GameObject _EffBumper;
    public GameObject _EffGauge;
    public GameObject _EffMuffler;
    public GameObject _EffSpolier;

    [Header("게이지")]
    public GameObject _GaugeObj;

    /// <summary>
    /// Part list chosen by SetCostomParts(type, level) and read by the running coroutine when it
    /// shows or hides a model; a type with no matching case leaves the earlier list in place.
    /// </summary>
    private List<GameObject> temp_Lists;

    [Header("파츠 장착시 회전 효과")]
    public Transform _TwistEff;

    [Header("차 회전시 부드러움 정도")]
    public float temp_offset = 0.5f;
	#endregion

	#region Unity Function
	/// <summary>
	/// On the first activation _Trans is still null, so only later re-enables reset the car to
	/// _OriginAngle.
	/// </summary>
	private void OnEnable()
    {
        if (_Trans != null)
        {
            Vector3 temp_rotation = new Vector3();

            temp_rotation.y = _OriginAngle;

            _Trans.localEulerAngles = temp_rotation;
        }
    }

    private void Start()
    {
        _Trans = gameObject.transform;
        // Found by name; if GCarMainTex is missing the controller link is skipped, but the rest of
        // Start still runs.
        _MainTex = GameObject.Find("GCarMainTex");
        if (_MainTex != null)
        {
            _MainTex.GetComponent<GCarController>().i =2;
            _MainTex.GetComponent<GCarController>()._TestRotation = this;
        }

        // Both headlight fields must be assigned in the Inspector because they are dereferenced
        // without a null check; Update depends on the transforms and flares cached here.
        _LHLTrans   = _LeftHeadLight.transform;
        _RHLTrans   = _RightHeadLight.transform;

        _LHLFlare   = _LeftHeadLight.GetComponent<LensFlare>();
        _RHLFlare   = _RightHeadLight.GetComponent<LensFlare>();

        // Shows the part models saved in user data as soon as the car is set up.
        SetCostomParts();
    }
	#endregion

	#region 확인 모듈(리위드)
	/// <summary>
	/// 부품업그레이드시(리워드)
	/// </summary>
	public void SetCostomParts(SKILLTYPE type, int level)
    {
        // Switches off the button colliders on UIPages[4], which must carry a GaragePage, so no
        // other garage input starts during the animation; OnTwistEffect switches them back on
        // after its 2 seconds.
        MonoSingleton<MainMenu>.instance.UIPages[4].GetComponent<GaragePage>().SetBtnColliderActive(false);
        // Stays 0 for a type with no case, and temp_Lists then also keeps its earlier value.
        float angle = 0f;
        switch (type)
        {
            case SKILLTYPE.BOOSTER:
                temp_Lists = _ListMuffler;
                angle = _BoosterAngle;
                break;
            case SKILLTYPE.SLOW:
                temp_Lists = _ListBrake;
                angle = _WheelAngle;
                break;
            case SKILLTYPE.TIME:
                temp_Lists = _ListSpoiler;
                angle = _SpoilerAngle;
                break;
            case SKILLTYPE.BUMPER:
                temp_Lists = _ListBumper;
                angle = _BumperAngle;
                break;
            case SKILLTYPE.LUCKY:
                temp_Lists = _ListAntenna;
                angle = _AntenaAngle;
                break;
            case SKILLTYPE.MAGNET:
                temp_Lists = _ListGauge;
                angle = _MagnetAngle;
                break;
        }

        // Magnet gauge pieces stack, so its coroutine only adds the new piece; the other parts
        // replace the previous model with a falling animation.
        if (type == SKILLTYPE.MAGNET)
        {
            // The coroutines work from level + 1, so a call with level 3 plays the swap for level
            // 4.
            StartCoroutine(RotateAngleForMagnet(angle, level - 1, level, type));
        }
        else
        {
            StartCoroutine(RotateAngle(angle, level - 1, level, type));
        }
    }

    /// <summary>
    /// Rebuilds every part model from the saved levels. Each list is hidden first, then one model
    /// is shown per tier: levels 1-3 use index 0, 4-5 index 1, 6-7 index 2, 8-9 index 3, and 10 or
    /// more index 4. A level of 0 or below shows nothing, and a list needs at least five entries
    /// once its level reaches 10.
    /// </summary>
    public void SetCostomParts()
    {
        for (int i = 0; i < _ListAntenna.Count; i++)
        {
            _ListAntenna[i].SetActive(false);
        }

        // Antenna tier comes from _LuckyLevel; level 7 fails the 10 and 8 checks and shows
        // _ListAntenna[2].
        if (MonoSingleton<UserDataManager>.instance._UserInfo._LuckyLevel != 0)
        {
            if (MonoSingleton<UserDataManager>.instance._UserInfo._LuckyLevel >= 10)
            {
                _ListAntenna[4].SetActive(true);
            }
            else if (MonoSingleton<UserDataManager>.instance._UserInfo._LuckyLevel >= 8)
            {
                _ListAntenna[3].SetActive(true);
            }
            else if (MonoSingleton<UserDataManager>.instance._UserInfo._LuckyLevel >= 6)
            {
                _ListAntenna[2].SetActive(true);
            }
            else if (MonoSingleton<UserDataManager>.instance._UserInfo._LuckyLevel >= 4)
            {
                _ListAntenna[1].SetActive(true);
            }
            else if (MonoSingleton<UserDataManager>.instance._UserInfo._LuckyLevel >= 1)
            {
                _ListAntenna[0].SetActive(true);
            }
        }

        // Brake models follow _SlowLevel with the same tiers as the antenna.
        for (int i = 0; i < _ListBrake.Count; i++)
        {
            _ListBrake[i].SetActive(false);
        }

        if (MonoSingleton<UserDataManager>.instance._UserInfo._SlowLevel != 0)
        {
            if (MonoSingleton<UserDataManager>.instance._UserInfo._SlowLevel >= 10)
            {
                _ListBrake[4].SetActive(true);
            }
            else if (MonoSingleton<UserDataManager>.instance._UserInfo._SlowLevel >= 8)
            {
                _ListBrake[3].SetActive(true);
            }
            else if (MonoSingleton<UserDataManager>.instance._UserInfo._SlowLevel >= 6)
            {
                _ListBrake[2].SetActive(true);
            }
            else if (MonoSingleton<UserDataManager>.instance._UserInfo._SlowLevel >= 4)
            {
                _ListBrake[1].SetActive(true);
            }
            else if (MonoSingleton<UserDataManager>.instance._UserInfo._SlowLevel >= 1)
            {
                _ListBrake[0].SetActive(true);
            }
        }

        // Bumper models follow _BumperLevel with the same tiers.
        for (int i = 0; i < _ListBumper.Count; i++)
        {
            _ListBumper[i].SetActive(false);
        }

        if (MonoSingleton<UserDataManager>.instance._UserInfo._BumperLevel != 0)
        {
            if (MonoSingleton<UserDataManager>.instance._UserInfo._BumperLevel >= 10)
            {
                _ListBumper[4].SetActive(true);
            }
            else if (MonoSingleton<UserDataManager>.instance._UserInfo._BumperLevel >= 8)
            {
                _ListBumper[3].SetActive(true);
            }
            else if (MonoSingleton<UserDataManager>.instance._UserInfo._BumperLevel >= 6)
            {
                _ListBumper[2].SetActive(true);
            }
            else if (MonoSingleton<UserDataManager>.instance._UserInfo._BumperLevel >= 4)
            {
                _ListBumper[1].SetActive(true);
            }
            else if (MonoSingleton<UserDataManager>.instance._UserInfo._BumperLevel >= 1)
            {
                _ListBumper[0].SetActive(true);
            }
        }

        // While _IsMagnet is set the whole gauge object is hidden and its pieces are left
        // untouched; otherwise the pieces fill up from the front.
        if (!(MonoSingleton<UserDataManager>.instance._UserInfo._IsMagnet))
        {
            _GaugeObj.SetActive(true);

            for (int i = 0; i < _ListGauge.Count; i++)
            {
                _ListGauge[i].SetActive(false);
            }

            // The gauge shows a count of pieces rather than a single model: for the same tiers it
            // shows Count minus 4, 3, 2, 1 or 0 pieces from the front of the list. With five
            // entries, level 6 shows the first three.
            if (MonoSingleton<UserDataManager>.instance._UserInfo._MagnetLevel  != 0)
            {
                if (MonoSingleton<UserDataManager>.instance._UserInfo._MagnetLevel >= 10)
                {
                    for (int i = 0; i < _ListGauge.Count; i++)
                    {
                        _ListGauge[i].SetActive(true);
                    }
                }
                else if (MonoSingleton<UserDataManager>.instance._UserInfo._MagnetLevel >= 8)
                {
                    for (int i = 0; i < _ListGauge.Count - 1; i++)
                    {
                        _ListGauge[i].SetActive(true);
                    }
                }
                else if (MonoSingleton<UserDataManager>.instance._UserInfo._MagnetLevel >= 6)
                {
                    for (int i = 0; i < _ListGauge.Count - 2; i++)
                    {
                        _ListGauge[i].SetActive(true);
                    }
                }
                else if (MonoSingleton<UserDataManager>.instance._UserInfo._MagnetLevel >= 4)
                {
                    for (int i = 0; i < _ListGauge.Count - 3; i++)
                    {
                        _ListGauge[i].SetActive(true);
                    }
                }
                else if (MonoSingleton<UserDataManager>.instance._UserInfo._MagnetLevel >= 1)
                {
                    // With four or fewer entries this loop runs zero times, so levels 1-3 show no
                    // piece.
                    for (int i = 0; i < _ListGauge.Count - 4; i++)
                    {
                        _ListGauge[i].SetActive(true);
                    }
                }
            }
        }
        else
        {
            _GaugeObj.SetActive(false);
        }
            

        // Muffler models follow _BoosterLevel with the same tiers.
        for (int i = 0; i < _ListMuffler.Count; i++)
        {
            _ListMuffler[i].SetActive(false);
        }

        if (MonoSingleton<UserDataManager>.instance._UserInfo._BoosterLevel != 0 )
        {
            if (MonoSingleton<UserDataManager>.instance._UserInfo._BoosterLevel >= 10)
            {
                _ListMuffler[4].SetActive(true);
            }
            else if (MonoSingleton<UserDataManager>.instance._UserInfo._BoosterLevel >= 8)
            {
                _ListMuffler[3].SetActive(true);
            }
            else if (MonoSingleton<UserDataManager>.instance._UserInfo._BoosterLevel >= 6)
            {
                _ListMuffler[2].SetActive(true);
            }
            else if (MonoSingleton<UserDataManager>.instance._UserInfo._BoosterLevel >= 4)
            {
                _ListMuffler[1].SetActive(true);
            }
            else if (MonoSingleton<UserDataManager>.instance._UserInfo._BoosterLevel >= 1)
            {
                _ListMuffler[0].SetActive(true);
            }
        }

        // Spoiler models follow _TimeLevel with the same tiers.
        for (int i = 0; i < _ListSpoiler.Count; i++)
        {
            _ListSpoiler[i].SetActive(false);
        }

        if (MonoSingleton<UserDataManager>.instance._UserInfo._TimeLevel != 0)
        {
            if (MonoSingleton<UserDataManager>.instance._UserInfo._TimeLevel >= 10)
            {
                _ListSpoiler[4].SetActive(true);
            }
            else if (MonoSingleton<UserDataManager>.instance._UserInfo._TimeLevel >= 8)
            {
                _ListSpoiler[3].SetActive(true);
            }
            else if (MonoSingleton<UserDataManager>.instance._UserInfo._TimeLevel >= 6)
            {
                _ListSpoiler[2].SetActive(true);
            }
            else if (MonoSingleton<UserDataManager>.instance._UserInfo._TimeLevel >= 4)
            {
                _ListSpoiler[1].SetActive(true);
            }
            else if (MonoSingleton<UserDataManager>.instance._UserInfo._TimeLevel >= 1)
            {
                _ListSpoiler[0].SetActive(true);
            }
        }
    }
	#endregion

	#region Update

	/// <summary>
	/// Only does its work while touch mode is on, and then sets each flare from its headlight's
	/// world z every frame.
	/// </summary>
	private void Update()
    {
        if (!(_IsTouch))
        {
            return;
        }

        if (_LHLTrans.position.z <= 6.138035f)
        {
            _LHLFlare.brightness = 0.05f;
        }

        if (_RHLTrans.position.z <= 6.138035f)
        {
            _RHLFlare.brightness = 0.05f;
        }

        if (_LHLTrans.position.z >= 7.861966f)
        {
            _LHLFlare.brightness = 0.4f;
        }

        if (_RHLTrans.position.z >= 7.861966f)
        {
            _RHLFlare.brightness = 0.4f;
        }

        // Linear brightness from world z: 0 at z = 7.861966 and 0.35 at z = 6.138035. At z = 7.0
        // it gives 0.861966 * 0.35 / 1.723931 = 0.175.
        _LHLFlare.brightness = (MaxBrightness - _LHLTrans.position.z) * BdifferenceVlaue / ZdifferenceVlaue;
        _RHLFlare.brightness = (MaxBrightness - _RHLTrans.position.z) * BdifferenceVlaue / ZdifferenceVlaue;
    }
	#endregion
	/// <summary>
	/// Turns around the local Y axis only. The sign flip makes a positive delta.x give a negative
	/// turn, so delta.x 10 at temp_offset 0.5 turns -5 degrees.
	/// </summary>
	public void RotationCar(Vector2 delta)
    {
        _Trans.Rotate(0f, -delta.x * temp_offset, 0f);
    }

	#region 차고 터치 클릭시
	/// <summary>
	/// Headlights are shown only while touch mode is on, and the same flag lets Update set their
	/// flares.
	/// </summary>
	public void SetTouch(bool value)
    {
        _IsTouch = value;
        _LeftHeadLight.SetActive(value);
        _RightHeadLight.SetActive(value);
    }
	#endregion
	#region 연출 ui 보여주지말것
	private void OnPartsUpgradeEffect(SKILLTYPE type)
    {
        int index = 0;
        switch (type)
        {
            case SKILLTYPE.BOOSTER:
                temp_Lists = _ListMuffler;

                index = MonoSingleton<UserDataManager>.instance._UserInfo._BoosterLevel;
                break;
            case SKILLTYPE.SLOW:
                temp_Lists = _ListBrake;

                index = MonoSingleton<UserDataManager>.instance._UserInfo._BoosterLevel;
                break;
            case SKILLTYPE.TIME:
                temp_Lists = _ListSpoiler;

                index = MonoSingleton<UserDataManager>.instance._UserInfo._BoosterLevel;
                break;
            case SKILLTYPE.BUMPER:
                temp_Lists = _ListBumper;

                index = MonoSingleton<UserDataManager>.instance._UserInfo._BoosterLevel;
                break;
            case SKILLTYPE.LUCKY:
                temp_Lists = _ListAntenna;

                index = MonoSingleton<UserDataManager>.instance._UserInfo._BoosterLevel;
                break;
            case SKILLTYPE.MAGNET:
                temp_Lists = _ListGauge;

                index = MonoSingleton<UserDataManager>.instance._UserInfo._BoosterLevel;
                break;
        }
    }
	#endregion
	#region 연출 코루틴
	/// <summary>
	/// Coroutine for a magnet upgrade: it turns the car to angleY, then on a next level of 4, 6, 8
	/// or 10 adds one gauge piece with sound and particles; other levels only play OnTwistEffect.
	/// It reads temp_Lists, so SetCostomParts(type, level) must set that first.
	/// </summary>
	IEnumerator RotateAngleForMagnet(float angleY, int preLevel, int curLevel, SKILLTYPE type)
    {
        float       temp_Time       = 0f;
        float       temp_y          = 0f;
        Vector3     temp_rotation   = new Vector3();
        int         index           = -1;
        // Level after this upgrade; curLevel 5 gives 6, one of the levels that adds a piece.
        int         nextLv          = curLevel + 1;

        Vector3 temp_twistpos = _TwistEff.localPosition;

        while (true)
        {         
            // Ends when the reading matches angleY directly, as happens for the positive magnet
            // angle 90.
            if (Mathf.Abs(_Trans.localEulerAngles.y - angleY) < 0.01f)
            {
                // Short pause before the piece appears, taken only on the levels that add one.
                if (nextLv == 4 || nextLv == 6 || nextLv == 8 || nextLv == 10)
                {
                    yield return new WaitForSeconds(0.2f);
                }

                break;
            }

            // Second test for negative targets: a reading of 330 gives -(360 - 330) = -30.
            if (Mathf.Abs(-(360f - _Trans.localEulerAngles.y) - angleY) < 0.01f)
            {
                if (nextLv == 4 || nextLv == 6 || nextLv == 8 || nextLv == 10)
                {
                    yield return new WaitForSeconds(0.2f);
                }
                break;
            }

            temp_Time += Time.smoothDeltaTime;
            temp_rotation = _Trans.localEulerAngles;
            // Blends from the current angle each frame with t = 2 * elapsed, so the turn slows as
            // it closes in; at 0.1 s the factor is 0.2.
            temp_y = Mathf.LerpAngle(_Trans.localEulerAngles.y, angleY, 2f * temp_Time);
            temp_rotation.y = temp_y;
            _Trans.localEulerAngles = temp_rotation;

            // After 0.25 s the angle is snapped to the target, so the next frame's test can end
            // the loop.
            if (temp_Time >= 0.25f)
            {
                temp_rotation.y = angleY;
                _Trans.localEulerAngles = temp_rotation;
            }

            yield return null;
        }

        if (nextLv == 4 || nextLv == 6 || nextLv == 8 || nextLv == 10)
        {
            if (nextLv != 0)
            {
                // nextLv 4, 6, 8 and 10 map to index 1, 2, 3 and 4, the same tiers
                // SetCostomParts() uses for those levels.
                if (nextLv >= 10)
                {
                    index = 4;
                }
                else if (nextLv >= 8)
                {
                    index = 3;
                }
                else if (nextLv >= 6)
                {
                    index = 2;
                }
                else if (nextLv >= 4)
                {
                    index = 1;
                }
                else if (nextLv >= 1)
                {
                    index = 0;
                }
            }

            // Runs in parallel on its own timer and re-enables the garage buttons 2 seconds after
            // it starts.
            StartCoroutine(OnTwistEffect());

            yield return new WaitForSeconds(0.3f);

            MonoSingleton<SoundManager>.instance.PlayEFM(UEFFCLIP.EFF_PARTS_UPGRADE);

            // Only the new piece is switched on; the pieces before it stay as SetCostomParts()
            // left them.
            GameObject temp_CurObj = temp_Lists[index];
            temp_CurObj.SetActive(true);

            #region 연출부품 파티클
            // One particle object per part type, kept on for the one second waited below.
            switch (type)
            {
                case SKILLTYPE.BOOSTER:
                    _EffMuffler.SetActive(true);
                    break;
                case SKILLTYPE.SLOW:
                    _EffBreakL.SetActive(true);
                    _EffBreakR.SetActive(true);
                    break;
                case SKILLTYPE.TIME:
                    _EffSpolier.SetActive(true);
                    break;
                case SKILLTYPE.BUMPER:
                    _EffBumper.SetActive(true);
                    break;
                case SKILLTYPE.LUCKY:
                    _EffAntena.SetActive(true);
                    break;
                case SKILLTYPE.MAGNET:
                    _EffGauge.SetActive(true);
                    break;
            }
            #endregion

            MonoSingleton<SoundManager>.instance.PlayEFM(UEFFCLIP.EFF_PARTS_TADA);

            yield return new WaitForSeconds(1f);

            #region 연출부품 파티클
            switch (type)
            {
                case SKILLTYPE.BOOSTER:
                    _EffMuffler.SetActive(false);
                    break;
                case SKILLTYPE.SLOW:
                    _EffBreakL.SetActive(false);
                    _EffBreakR.SetActive(false);
                    break;
                case SKILLTYPE.TIME:
                    _EffSpolier.SetActive(false);
                    break;
                case SKILLTYPE.BUMPER:
                    _EffBumper.SetActive(false);
                    break;
                case SKILLTYPE.LUCKY:
                    _EffAntena.SetActive(false);
                    break;
                case SKILLTYPE.MAGNET:
                    _EffGauge.SetActive(false);
                    break;
            }
            #endregion

            yield return null;
        }
        else
        {
            // Levels that add no piece still play the twist and, through it, turn the garage
            // buttons back on.
            StartCoroutine(OnTwistEffect());
            yield return null;
        }
    }


    /// <summary>
    /// Coroutine for every non-magnet part. It turns the car to angleY the same way as
    /// RotateAngleForMagnet. Then, on a next level of 4, 6, 8 or 10, it drops the old model out,
    /// drops the new one in from above, and plays sounds and particles. It reads the temp_Lists
    /// value that SetCostomParts(type, level) stored.
    /// </summary>
    IEnumerator RotateAngle(float angleY, int preLevel, int curLevel, SKILLTYPE type)
    {
        float       temp_Time       = 0f;
        float       temp_y          = 0f;
        Vector3     temp_rotation   = new Vector3();
        int         index           = -1;
        int         nextLv          = curLevel + 1;

        Vector3 temp_twistpos = _TwistEff.localPosition;

        while (true)
        {
            if (Mathf.Abs(_Trans.localEulerAngles.y - angleY) < 0.01f)
            { 
                if (nextLv == 4 || nextLv == 6 || nextLv == 8 || nextLv == 10)
                {
                    yield return new WaitForSeconds(0.2f);
                }
                
                break;
            }

            if (Mathf.Abs(-(360f - _Trans.localEulerAngles.y) - angleY) < 0.01f)
            {
                if (nextLv == 4 || nextLv == 6 || nextLv == 8 || nextLv == 10)
                {
                    yield return new WaitForSeconds(0.2f);
                }
                break;
            }

            temp_Time += Time.smoothDeltaTime;
            temp_rotation = _Trans.localEulerAngles;
            temp_y = Mathf.LerpAngle(_Trans.localEulerAngles.y, angleY, 2f * temp_Time);
            temp_rotation.y = temp_y;
            _Trans.localEulerAngles = temp_rotation;

            if (temp_Time >= 0.25f)
            {
                temp_rotation.y = angleY;
                _Trans.localEulerAngles = temp_rotation;
            }

            yield return null;
        }

        if (nextLv == 4 || nextLv == 6 || nextLv == 8 || nextLv == 10)
        {
            if (nextLv != 0)
            {
                if (nextLv >= 10)
                {
                    index = 4;
                }
                else if (nextLv >= 8)
                {
                    index = 3;
                }
                else if (nextLv >= 6)
                {
                    index = 2;

                }
                else if (nextLv >= 4)
                {
                    index = 1;
                }
                else if (nextLv >= 1)
                {
                    index = 0;
                }
            }

            #region 연출 부품 떨어지는 코드
            temp_Time = 0f;
            // Model of the previous tier; index is 1 to 4 in this branch, so index - 1 is 0 to 3.
            GameObject temp_PreObj = temp_Lists[index - 1];
            // The TweenPosition added here moves the old model down and is destroyed again once
            // the 0.5 s wait ends.
            TweenPosition _Pretweenscale =  temp_PreObj.AddComponent<TweenPosition>();
            SetTweenScaleForVanish(_Pretweenscale, temp_PreObj.transform.localPosition);

            MonoSingleton<SoundManager>.instance.PlayEFM(UEFFCLIP.EFF_PARTS_VANISH);
            while (true)
            {
                temp_Time += Time.smoothDeltaTime;

                // The vanish tween lasts 0.1 s, so by 0.5 s the old model has reached y = -2 and
                // can be hidden.
                if (temp_Time >= 0.5f)
                {
                    temp_PreObj.SetActive(false);
                    Destroy(temp_PreObj.GetComponent<TweenPosition>());
                    #region 연출부품 파티클
                    switch (type)
                    {
                        case SKILLTYPE.BOOSTER:
                            _EffMuffler.SetActive(true);
                            break;
                        case SKILLTYPE.SLOW:
                            _EffBreakL.SetActive(true);
                            _EffBreakR.SetActive(true);
                            break;
                        case SKILLTYPE.TIME:
                            _EffSpolier.SetActive(true);
                            break;
                        case SKILLTYPE.BUMPER:
                            _EffBumper.SetActive(true);
                            break;
                        case SKILLTYPE.LUCKY:
                            _EffAntena.SetActive(true);
                            break;
                        case SKILLTYPE.MAGNET:
                            _EffGauge.SetActive(true);
                            break;
                    }
                    #endregion
                    break;
                }

                yield return null;
            }

            StartCoroutine(OnTwistEffect());

            // Gives the twist effect a head start before the new model appears.
            yield return new WaitForSeconds(0.2f);

            temp_Time = 0f;
            GameObject temp_CurObj = temp_Lists[index];
            Transform temp_CurObjTrans = temp_CurObj.transform;

            Vector3 temp_pos = temp_CurObjTrans.localPosition;
            Vector3 temp_posw = temp_pos;
            // The new model starts at local y = 3 while keeping its rest x and z.
            temp_posw.y = 3f;
            temp_CurObjTrans.localPosition = temp_posw;
            temp_CurObj.SetActive(true);

            Vector3 temp_qy = temp_posw;

            while (true)
            {
                temp_Time += Time.smoothDeltaTime;
                // Falls 40 units per second; with a rest y of 0 it must reach -1, a drop of 4
                // units from y = 3, which takes about 0.1 s.
                temp_qy.y -= Time.smoothDeltaTime * 40f;
                temp_CurObjTrans.localPosition = temp_qy;
                // Lands once it is one unit below rest, and is then put back at the saved rest
                // position.
                if (temp_CurObjTrans.localPosition.y <= temp_pos.y - 1f)
                {
                    MonoSingleton<SoundManager>.instance.PlayEFM(UEFFCLIP.EFF_PARTS_TADA);

                    temp_CurObjTrans.localPosition = temp_pos;
                    TweenPosition _Curtweenscale = temp_CurObj.AddComponent<TweenPosition>();
                    SetTweenForVibe(_Curtweenscale, temp_CurObjTrans.localPosition);

                    // Keeps the particles on for a second after landing before switching them off.
                    yield return new WaitForSeconds(1f);

                    #region 연출부품 파티클
                    switch (type)
                    {
                        case SKILLTYPE.BOOSTER:
                            _EffMuffler.SetActive(false);
                            break;
                        case SKILLTYPE.SLOW:
                            _EffBreakL.SetActive(false);
                            _EffBreakR.SetActive(false);
                            break;
                        case SKILLTYPE.TIME:
                            _EffSpolier.SetActive(false);
                            break;
                        case SKILLTYPE.BUMPER:
                            _EffBumper.SetActive(false);
                            break;
                        case SKILLTYPE.LUCKY:
                            _EffAntena.SetActive(false);
                            break;
                        case SKILLTYPE.MAGNET:
                            _EffGauge.SetActive(false);
                            break;
                    }
                    #endregion
                    break;
                }
                yield return null;
            }
            #endregion
        }
        else
        {
            // Levels without a model swap only play the twist, which still re-enables the garage
            // buttons.
            StartCoroutine(OnTwistEffect());
            yield return null;
        }
    }

    /// <summary>
    /// 부품장착 시 연출효과
    /// </summary>
    IEnumerator OnTwistEffect()
    {
        // Plays the twist particles for 2 seconds and the upgrade sound once at 0.25 s. At the end
        // it stops the particles, hides the object and re-enables the garage buttons that
        // SetCostomParts(type, level) switched off.
        float temp_Time = 0f;

        // Simulate(0f) restarts the system at time zero, so each run begins from its first frame.
        _TwistEff.GetComponent<ParticleSystem>().Simulate(0f);
        _TwistEff.gameObject.SetActive(true);

        bool _isOn = false;

        while (true)
        {
            temp_Time += Time.smoothDeltaTime;
            
            // _isOn makes the sound fire on a single frame only.
            if ((temp_Time >= 0.25f) && !_isOn)
            {
                MonoSingleton<SoundManager>.instance.PlayEFM(UEFFCLIP.EFF_PARTS_UPGRADE);
                _isOn = true;
            }

            if (temp_Time >= 2f)
            {
                _TwistEff.GetComponent<ParticleSystem>().Stop();
                MonoSingleton<MainMenu>.instance.UIPages[4].GetComponent<GaragePage>().SetBtnColliderActive(true);
                _TwistEff.gameObject.SetActive(false);
                break;
            }
            yield return null;
        }
    }

    private void SetTweenForVibe(TweenPosition _tweenposition, Vector3 startpos)
    {
        _tweenposition.from = startpos;
        Vector3 temp_pos = startpos;

        _tweenposition.from = temp_pos;
        _tweenposition.to = startpos;

        _tweenposition.duration = 2f;
        _tweenposition.style = UITweener.Style.Once;
        AnimationCurve curve = new AnimationCurve(new Keyframe(0f, 1.1f),
                                                  new Keyframe(0.5f, -1.05f),
                                                  new Keyframe(0.75f, 1.25f),
                                                  new Keyframe(0.875f, -1.125f),
                                                  new Keyframe(0.9375f, 1.0625f),
                                                  new Keyframe(0.96785f, -1.03125f),
                                                  new Keyframe(0.983475f, 1.015625f));

        Keyframe temp_key = new Keyframe(1f, 1f);

        _tweenposition.animationCurve = curve;
        // ResetToBeginning before PlayForward starts the tween from its first frame.
        _tweenposition.ResetToBeginning();
        _tweenposition.PlayForward();
    }

    /// <summary>
    /// Moves the object from startpos straight down to local y = -2 in 0.1 s, keeping x and z; the
    /// curve runs from 0 to 1, so the tween ends on the to position.
    /// </summary>
    private void SetTweenScaleForVanish(TweenPosition _tweenposition, Vector3 startpos)
    {
        _tweenposition.from = startpos;
        Vector3 temp_startpos = startpos;
        temp_startpos.y = -2f;
        _tweenposition.to = temp_startpos;

        _tweenposition.duration = 0.1f;
        _tweenposition.style    = UITweener.Style.Once;
        AnimationCurve curve = new AnimationCurve(new Keyframe(0f, 0, 0f, 0f),
                                                  new Keyframe(1f, 1, 1f, 1f));
        _tweenposition.animationCurve = curve;
        _tweenposition.ResetToBeginning();
        _tweenposition.PlayForward();
    }

    /// <summary>
    /// Moves from y = 10 above startpos to destpos over 3 s; the curve peaks at 2 at 35% and ends
    /// at 1, so the tween finishes at destpos.
    /// </summary>
    private void SetTweenScaleForAppear(TweenPosition _tweenposition, Vector3 startpos, Vector3 destpos)
    {
        Vector3 temp_startpos = startpos;
        temp_startpos.y = 10f;
        _tweenposition.from = temp_startpos;
        _tweenposition.to = destpos;

        _tweenposition.duration = 3f;
        _tweenposition.style    = UITweener.Style.Once;
        AnimationCurve curve =  new AnimationCurve(new Keyframe(0f, 1f, 1f, 1f),
                                                  new Keyframe(0.35f, 2f,  2f,   2f),
                                                  new Keyframe(0.7f, 1.2f, 1.2f, 1.2f),
                                                  new Keyframe(0.85f, 1.5f, 1.5f, 1.5f),
                                                  new Keyframe(1f, 1f, 1f, 1f));
        _tweenposition.animationCurve = curve;
        _tweenposition.ResetToBeginning();
        _tweenposition.PlayForward();
    }
	#endregion
}
