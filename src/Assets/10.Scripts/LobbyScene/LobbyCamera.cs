/*
 * Moves the lobby camera when the player drags, and lets it glide with decaying speed after
 * release, pulling it back toward fixed z and x positions. It also turns taps into stage,
 * infinite-mode and versus-search actions, and runs the start-up sequences that hand off to
 * InfinitePage, MultiLobby or the in-game scene. Start must run first, because it caches the
 * camera transform, the layer mask, the backdrop's original colour and the InfinitePage and
 * MultiLobby components on the same GameObject. Once _IsEnteredMission is set, Update and
 * LateUpdate stop reading input, so a started mode can't be triggered twice. _IsDown pairs each
 * press with its release, and _IsSearching records whether the versus button is in its search or
 * cancel state.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;

public class LobbyCamera : MonoBehaviour
{
    public GameObject _camera;
    /// <summary>
    /// Transform of _camera, cached lazily because SetInitPosition may run before Start.
    /// </summary>
    private Transform _cameraTRans;
    public Camera _TouchCamera;
    public Camera _UICamera;
    private Transform _TouchCameraTrans;

    InfinitePage _Infipage;
    MultiLobby _MultiLobby;

    public GameObject _LoadingObj;

    public SplineWalker _StageCarWalker;

    /// <summary>
    /// Horizontal drag limits; while no finger is down, x is also eased back toward 0.
    /// </summary>
    private float _MaxX = 0.8f;
    private float _MinX = -0.8f;
    /// <summary>
    /// Both are -275, so once the finger lifts, z is pulled toward -275 from either side.
    /// </summary>
    private float _MaxZ = -275;
    private float _MinZ = -275;

    /// <summary>
    /// Hard z limits for dragging and gliding: z stays within [-276.4, -273.6].
    /// </summary>
    private float _MaxZ_dis = -273.6f;
    private float _MinZ_dis = -276.4f;

    /// <summary>
    /// Glide speed, set from the last drag frame and decayed each frame while no finger is down.
    /// </summary>
    private float _Velocity = 0;
    public float flictimeoir = 0.01f;
    public float velocityori = 0.1f;
    public float lerp = 0.05f;
    public float mul = 1;
    /// <summary>
    /// Sign of the last vertical drag; it sets which way along z the glide moves.
    /// </summary>
    private bool _IsUp = false;

    /// <summary>
    /// True between a mouse press and its release, so touchClick handles each press and its release
    /// once.
    /// </summary>
    private bool _IsDown = false;

    /// <summary>
    /// Mask of the Wall and Cloud layers; touchClick ignores any press whose UI-camera ray hits
    /// these layers.
    /// </summary>
    private int _layerMask = -1;

    public GameObject _BackRenderer;
    private Color _OriColor;

    /// <summary>
    /// Cached one-second wait, used before StartGame begins loading the scene.
    /// </summary>
    private WaitForSeconds _wait = new WaitForSeconds(1f);

    /// <summary>
    /// Set when a mode starts, by the infinite start button or SearchDone; from then on all touch
    /// handling stops.
    /// </summary>
    private bool _IsEnteredMission = false;

    public Transform _Temp_UI;
    public TweenScale _InfiBtnTweenScale;
    public GameObject _InfiLogoObj;


    public TweenScale _VSSearchBtnTweenScale;
    public GameObject _VSLogoObj;

    public Texture _SearchTex;
    public Texture _CancelTex;
    public Renderer _BtnSearchRenderer;

    public UISprite _ButtonSprite;

    /// <summary>
    /// True while matchmaking runs; the versus button then acts as cancel.
    /// </summary>
    public bool _IsSearching = false;
    public UILabel _MulBtnTxt;
    public BoxCollider _MulBtn;

    public UISprite slider;
    public UILabel _text;

    public bool _IsTutorialShow = false;

    public GameObject _ToastPopup;
    public UILabel _ToastTxt_1;
    public UILabel _ToastTxt_2;

    void Start()
    {
        // Bitwise OR of two shifted bits gives a mask that hits either layer.
        _layerMask = 1 << LayerMask.NameToLayer("Wall") | 1 << LayerMask.NameToLayer("Cloud");

        if (_cameraTRans == null)
        {
            _cameraTRans = _camera.transform;
        }
        _TouchCameraTrans = _TouchCamera.transform;

        _LoadingObj.SetActive(false);

        // Copies the material's starting colour, so the fade coroutines can later rebuild it from
        // alpha 0.
        _OriColor = new Color(_BackRenderer.GetComponent<Renderer>().material.color.r,
            _BackRenderer.GetComponent<Renderer>().material.color.g,
            _BackRenderer.GetComponent<Renderer>().material.color.b,
            _BackRenderer.GetComponent<Renderer>().material.color.a);

        // Starts the backdrop fully transparent; FadeBackAlpha and FadeBackAlphaForVS raise the
        // alpha from here.
        _BackRenderer.GetComponent<Renderer>().material.color = new Color(_OriColor.r, _OriColor.g, _OriColor.b, 0);

        _BackRenderer.SetActive(false);
        // Both components must sit on this same GameObject; the button and fade code uses them
        // without null checks.
        _Infipage = this.gameObject.GetComponent<InfinitePage>();
        _MultiLobby = this.gameObject.GetComponent<MultiLobby>();

        // When the device flag is set, the camera's local y is moved to 3600.
        if (MonoSingleton<GameInfoManager>.instance._IsIPhoneX &&
            _cameraTRans != null)
        {
            Vector3 temp_tr = _cameraTRans.localPosition;
            temp_tr.y = 3600;
            _cameraTRans.localPosition = temp_tr;
        }
    }

    void Update()
    {
        // Input is ignored while GameInfoManager reports _IsActive.
        if (MonoSingleton<GameInfoManager>.instance._IsActive)
        {
            return;
        }
        if (!_IsEnteredMission)
        {
            touchClick();
        }
    }

    public void SetInitPosition(GameObject target)
    {
        // The null check lets this run before Start has cached the transform.
        if (_cameraTRans == null)
        {
            _cameraTRans = _camera.transform;
        }

        Vector3 temp_v = _cameraTRans.position;

        // Only z is taken from the target; x and y keep their current camera values.
        temp_v.z = target.transform.position.z;
        _cameraTRans.position = temp_v;
    }

    void LateUpdate()
    {
        if (MonoSingleton<GameInfoManager>.instance._IsActive)
        {
            return;
        }
        if (_IsEnteredMission)
        {
            return;
        }

        // Only the first touch drives the camera; any other touches are ignored.
        if (Input.touchCount > 0)
        {
            switch (Input.GetTouch(0).phase)
            {
                case TouchPhase.Began:
                    // A new touch stops any glide at once.
                    _Velocity = 0;
                    break;

                case TouchPhase.Moved:
                    Vector3 temp_Pos = _cameraTRans.position;

                    // Scales the pixel delta down; a 20-pixel upward drag gives d = (0, 1).
                    Vector2 d = Input.GetTouch(0).deltaPosition * 0.05f;

                    if (d.y >= 0)
                    {
                        _IsUp = true;
                    }
                    else
                    {
                        _IsUp = false;
                    }

                    // Speed is the squared step length over the frame time; d = (0, 1) at 0.016 s
                    // gives 62.5.
                    float temp_m = Vector2.SqrMagnitude(d);

                    _Velocity = temp_m / Time.smoothDeltaTime;

                    float Xp = temp_Pos.x - (d.x);
                    // Vertical drag moves z 1.5 times as far as horizontal drag moves x, and in
                    // the opposite direction to the finger.
                    float Zp = temp_Pos.z - (d.y * 1.5f);

                    // Clamps x to [-0.8, 0.8] and z to the hard drag limits before applying them.
                    if (Xp >= _MaxX)
                    {
                        Xp = _MaxX;
                    }
                    if (Xp <= _MinX)
                    {
                        Xp = _MinX;
                    }
                    if (Zp >= _MaxZ_dis)
                    {
                        Zp = _MaxZ_dis;
                    }
                    if (Zp <= _MinZ_dis)
                    {
                        Zp = _MinZ_dis;
                    }

                    _cameraTRans.position = new Vector3(Xp, temp_Pos.y, Zp);
                    break;

                case TouchPhase.Ended:
                    // On release, speed is capped at 200 and scaled by velocityori; with the
                    // default 0.1, 62.5 becomes 6.25.
                    if (_Velocity >= 0)
                    {
                        if (_Velocity >= 200)
                        {
                            _Velocity = 200;
                        }

                        _Velocity *= velocityori;
                    }
                    else
                    {
                        _Velocity = 0;
                    }
                    break;

                case TouchPhase.Stationary:
                    break;
            }
        }
        else // touch count zero
        {
            // Glide phase: runs only while some speed is left from the last release.
            if (_Velocity > 0)
            {
                if (_Velocity <= 0)
                {
                    _Velocity = 0;
                }
                else
                {
                    // Each frame keeps (1 - lerp) of the speed; with lerp 0.05, 6.25 becomes about
                    // 5.94 before mul is applied.
                    _Velocity = Mathf.Lerp(_Velocity, 0, lerp);
                }

                _Velocity *= mul;

                // Moves along world z against the last drag direction, matching the sign used
                // while dragging.
                if (_IsUp)
                {
                    _cameraTRans.Translate(0f, 0f, -_Velocity, Space.World);
                }
                else
                {
                    _cameraTRans.Translate(0f, 0f, _Velocity, Space.World);
                }

                Vector3 temp_Posi = _cameraTRans.position;

                // Hard clamp first, then a halfway pull toward -275; for example, z = -274 becomes
                // -274.5 this frame.
                if (temp_Posi.z >= _MaxZ_dis)
                {
                    temp_Posi.z = _MaxZ_dis;
                }

                if (temp_Posi.z <= _MinZ_dis)
                {
                    temp_Posi.z = _MinZ_dis;
                }

                if (temp_Posi.z >= _MaxZ)
                {
                    temp_Posi.z = Mathf.Lerp(temp_Posi.z, _MaxZ, 0.5f);
                }

                if (temp_Posi.z <= _MinZ)
                {
                    temp_Posi.z = Mathf.Lerp(temp_Posi.z, _MinZ, 0.5f);
                }

                _cameraTRans.position = temp_Posi;

                // Eases x 10% toward 0 per glide frame, so a sideways offset fades out while
                // gliding.
                if (_cameraTRans.position.x != 0)
                {
                    Vector3 temp_v = _cameraTRans.position;
                    temp_v.x = Mathf.Lerp(temp_v.x, 0, 0.1f);
                    _cameraTRans.position = temp_v;
                }
            }
            else
            {
                // At rest, z is still pulled halfway to -275 each frame, so the camera settles at
                // -275 after a glide or drag.
                if (_cameraTRans.position.z >= _MaxZ)
                {
                    Vector3 temp_pos = _cameraTRans.position;
                    temp_pos.z = Mathf.Lerp(_cameraTRans.position.z, _MaxZ, 0.5f);
                    _cameraTRans.position = temp_pos;
                }
                if (_cameraTRans.position.z <= _MinZ)
                {
                    Vector3 temp_pos = _cameraTRans.position;
                    temp_pos.z = Mathf.Lerp(_cameraTRans.position.z, _MinZ, 0.5f);
                    _cameraTRans.position = temp_pos;
                }
                _cameraTRans.position = _cameraTRans.position;


                // At rest, x eases back faster (20% per frame) than during a glide.
                if (_cameraTRans.position.x != 0)
                {
                    Vector3 temp_v = _cameraTRans.position;
                    temp_v.x = Mathf.Lerp(temp_v.x, 0, 0.2f);
                    _cameraTRans.position = temp_v;
                }
            }
        }
    }

    public void SetCameraPos(int stagenum)
    {
        Vector3 temp_Posi;

        temp_Posi = Vector3.one;
    }

    private void touchClick()
    {
        // Press: only the first button-down counts until a release clears _IsDown.
        if (Input.GetMouseButtonDown(0) && !_IsDown)
        {
            // Set before the wall check, so a press that hits a wall still lets the release branch
            // run.
            _IsDown = true;

            RaycastHit touchTest;
            Ray eventRay = _UICamera.ScreenPointToRay(Input.mousePosition);

            // Casts from the UI camera against Wall and Cloud only; a hit drops this press before
            // any button is checked.
            bool temp_IsHit = Physics.Raycast(eventRay, out touchTest, Mathf.Infinity, _layerMask);
            if (temp_IsHit)
            {
                return;
            }

            RaycastHit btnHit;
            Ray btnEventRay = _TouchCamera.ScreenPointToRay(Input.mousePosition);
            // Second ray through the touch camera, on all layers, finds the tapped button.
            Physics.Raycast(btnEventRay, out btnHit);
            if (btnHit.collider == null)
            {
                return;
            }

            // A stage button only plays its press tween here; nothing is started on press.
            if (btnHit.collider.gameObject.CompareTag("StageBtn"))
            {
                btnHit.collider.gameObject.GetComponent<StageBtn>().OnTweenScale();
            }
        }

        // Release: actions fire here, and this branch runs no Wall/Cloud check.
        if (Input.GetMouseButtonUp(0) && _IsDown)
        {
            _IsDown = false;

            RaycastHit btnHit;
            Ray btnEventRay = _TouchCamera.ScreenPointToRay(Input.mousePosition);
            Physics.Raycast(btnEventRay, out btnHit);
            if (btnHit.collider == null)
            {
                return;
            }
            ///////////////////////////////////// 무한 모드들어감.
            if (btnHit.collider.gameObject.CompareTag("InfiStartBtn"))
            {
                // Infinite-mode start: input is locked, then the logo flight and fade run side by
                // side; FadeBackAlpha calls StartInfinity when it ends.
                MonoSingleton<SoundManager>.instance.PlayEFMForAndroid(COMMONEFFCLIP.EFF_STARTCAR);
                // Blocks further taps and camera movement from the next frame on.
                _IsEnteredMission = true;
                MonoSingleton<AndroidEscape>.instance.CState = CurrentState.NONE;
                InfiBtnAnimation();
                _Infipage.SetLoadingTipText();
                StartCoroutine(ComeToCamera_WithNum(_InfiLogoObj));

                StartCoroutine(FadeBackAlpha());

                _InfiLogoObj.GetComponent<TitleObj>().OnStartingAnimation();

            }

            // The versus button plays its tween on every release, even with no network.
            if (btnHit.collider.gameObject.CompareTag("VSSearchBtn"))
            {
                VSSearchBtnAnimation();

                // Without network only the toast is shown and the search state is left as it is.
                if (!MonoSingleton<NetworkManager>.instance.CheckNetwork())
                {
                    ShowToastPopup();
                }
                else
                {
                    // Second tap while searching cancels: restores the search texture and label,
                    // then stops matching.
                    if (_IsSearching)
                    {
                        _IsSearching = false;
                        _MulBtnTxt.alpha = 1.0f;

                        _BtnSearchRenderer.material.SetTexture("_MainTex", _SearchTex);
                        MonoSingleton<GameDataManager>.instance.SetTextLanguage(_MulBtnTxt, 8);

                        MonoSingleton<MultiLobby>.instance.StopMatching();
                        VSSearchBtnAnimation();
                    }
                    else
                    {
                        // Before a new search, an ad may be shown when the user has ads and
                        // network; the ad count is then reset and saved.
                        if (!MonoSingleton<UserDataManager>.instance._UserInfo._IsNoADs && MonoSingleton<NetworkManager>.instance.CheckNetwork())
                        {
                            if (MonoSingleton<GameInfoManager>.instance.ShowADsCount())
                            {
                                MonoSingleton<ADsManager>.instance.ShowPlayCountAds(ADsManager.ADsTYPE.PLAYCNT);
                                MonoSingleton<UserDataManager>.instance._UserInfo._ADsCount = 0;
                                MonoSingleton<LocalDatabase>.instance.SetUserData();
                            }
                        }

                        // Switches the button to its cancel look before matchmaking starts.
                        _IsSearching = true;
                        _BtnSearchRenderer.material.SetTexture("_MainTex", _CancelTex);
                        MonoSingleton<GameDataManager>.instance.SetTextLanguage(_MulBtnTxt, 503);


                        _MultiLobby.MatchMakingInit();
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Meant for the point when a match is found: it locks all lobby input and dims and disables
    /// the versus button.
    /// </summary>
    public void SearchDone()
    {
        _IsEnteredMission = true;
        _MulBtnTxt.alpha = 0.2f;
        _MulBtn.enabled = false;
    }

    /// <summary>
    /// Versus counterpart of the infinite start; FadeBackAlphaForVS calls MultiLobby.StartVS when
    /// its fade ends.
    /// </summary>
    public void VSGameStart()
    {
        _MultiLobby.SetLoadingTipText();
        StartCoroutine(ComeToCamera_WithNumForVS(_VSLogoObj));

        StartCoroutine(FadeBackAlphaForVS());
        _VSLogoObj.GetComponent<TitleObj>().OnStartingAnimation();
    }

    public void InfiBtnAnimation()
    {
        _InfiBtnTweenScale.ResetToBeginning();
        _InfiBtnTweenScale.enabled = true;
    }

    public void VSSearchBtnAnimation()
    {
        _VSSearchBtnTweenScale.ResetToBeginning();
        _VSSearchBtnTweenScale.enabled = true;
    }

    public void InfinityPlayStart()
    {
        _Infipage.StartInfinity();
    }

    /// <summary>
    /// Always writes STAGE first, so of the switch cases only the STAGE case runs from here.
    /// </summary>
    public void StartStage(int _mStageNum)
    {
        MonoSingleton<GameInfoManager>.instance._GameMode = GameMode.STAGE;

        switch (MonoSingleton<GameInfoManager>.instance._GameMode)
        {
            case GameMode.NONE:
                break;

            case GameMode.INFINITY:
                MonoSingleton<GameInfoManager>.instance._mCurStage = _mStageNum;
                MonoSingleton<GameInfoManager>.instance._TempUserInfo = default(StageClearedUserInfo);
                MonoSingleton<GameInfoManager>.instance._TempUserInfo._IsSaved = false;

                StartCoroutine("StartGame");
                break;

            case GameMode.MULTIPLAY:
                MonoSingleton<GameInfoManager>.instance._TempMultiUserInfo = default(MultiUserInfo);
                break;

            // Stores the stage number and a fresh default result record, then starts loading
            // through StartGame.
            case GameMode.STAGE:
                MonoSingleton<GameInfoManager>.instance._mCurStage = _mStageNum;
                MonoSingleton<GameInfoManager>.instance._TempUserInfo = default(StageClearedUserInfo);
                MonoSingleton<GameInfoManager>.instance._TempUserInfo._IsSaved = false;

                StartCoroutine("StartGame");
                break;
        }
    }

    /// <summary>
    /// Flies the given title object toward a point 10 below and 5 in front of the touch camera over
    /// about one second, shrinking it toward 0.55 scale.
    /// </summary>
    IEnumerator ComeToCamera_WithNum(GameObject obj)
    {
        for (int i = 0; i < obj.GetComponent<TitleObj>()._mMeshrenderer.Count; i++)
        {
            obj.GetComponent<TitleObj>()._mMeshrenderer[i].gameObject.SetActive(true);
        }

        Transform temp_objTrans = obj.transform;
        Vector3 temp_pos = new Vector3();

        // The goal is read once, so later camera moves don't change where the object goes.
        Vector3 temp_goal = _TouchCameraTrans.position;
        temp_goal.y -= 10;
        temp_goal.z += 5;

        float temp_Time = 0;

        Quaternion temp_quat = Quaternion.Euler(33, 0, 0);

        float temp_scale = 1.0f;
        Vector3 temp_scalev = Vector3.one;

        while (true)
        {
            // Smoothed frame time gives the elapsed time that drives both the lerp factor and the
            // end of the loop.
            temp_Time += Time.smoothDeltaTime;

            // Lerps from the current position, with a factor that grows with time (0.2 at 0.5 s,
            // 0.4 at 1 s), so each frame covers a growing share of the remaining distance.
            temp_pos.x = Mathf.Lerp(temp_objTrans.position.x, temp_goal.x, 0.4f * temp_Time);
            temp_pos.y = Mathf.Lerp(temp_objTrans.position.y, temp_goal.y, 0.4f * temp_Time);
            temp_pos.z = Mathf.Lerp(temp_objTrans.position.z, temp_goal.z, 0.4f * temp_Time);

            temp_scale = Mathf.Lerp(temp_scale, 0.55f, 0.4f * temp_Time);
            temp_objTrans.position = temp_pos;
            temp_objTrans.rotation = temp_quat;
            temp_scalev.x = temp_scale;
            temp_scalev.y = temp_scale;
            temp_scalev.z = temp_scale;
            temp_objTrans.localScale = temp_scalev;

            // Stops after about one second; position and scale are left where the last lerp put
            // them, not snapped to the goal.
            if (temp_Time >= 1.0f)
            {
                break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Same flight as ComeToCamera_WithNum, but it stops 4 in front of the camera and shrinks only
    /// toward 0.9.
    /// </summary>
    IEnumerator ComeToCamera_WithNumForVS(GameObject obj)
    {
        for (int i = 0; i < obj.GetComponent<TitleObj>()._mMeshrenderer.Count; i++)
        {
            obj.GetComponent<TitleObj>()._mMeshrenderer[i].gameObject.SetActive(true);
        }

        Transform temp_objTrans = obj.transform;
        Vector3 temp_pos = new Vector3();

        Vector3 temp_goal = _TouchCameraTrans.position;
        temp_goal.y -= 10;
        temp_goal.z += 4;

        float temp_Time = 0;

        Quaternion temp_quat = Quaternion.Euler(33, 0, 0);

        float temp_scale = 1.0f;
        Vector3 temp_scalev = Vector3.one; ;

        while (true)
        {
            temp_Time += Time.smoothDeltaTime;

            temp_pos.x = Mathf.Lerp(temp_objTrans.position.x, temp_goal.x, 0.4f * temp_Time);
            temp_pos.y = Mathf.Lerp(temp_objTrans.position.y, temp_goal.y, 0.4f * temp_Time);
            temp_pos.z = Mathf.Lerp(temp_objTrans.position.z, temp_goal.z, 0.4f * temp_Time);

            // The target scale is 0.9 here and 0.55 in the infinite version.
            temp_scale = Mathf.Lerp(temp_scale, 0.9f, 0.4f * temp_Time);
            temp_objTrans.position = temp_pos;
            temp_objTrans.rotation = temp_quat;
            temp_scalev.x = temp_scale;
            temp_scalev.y = temp_scale;
            temp_scalev.z = temp_scale;
            temp_objTrans.localScale = temp_scalev;

            if (temp_Time >= 1.0f)
            {
                break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Shows the backdrop and loading panel, disables the versus screen's back and option
    /// colliders, then cross-fades them over half a second before starting the match.
    /// </summary>
    IEnumerator FadeBackAlphaForVS()
    {
        float temp_Time = 0;

        _BackRenderer.SetActive(true);
        Vector4 _temp_v4 = new Vector4(_OriColor.r, _OriColor.g, _OriColor.b, 0);
        _LoadingObj.SetActive(true);

        _MultiLobby._PrevBtn.GetComponent<BoxCollider>().enabled = false;
        _MultiLobby._OptionBtn.GetComponent<BoxCollider>().enabled = false;

        // Short pause so the logo flight is under way before the fade starts.
        yield return new WaitForSeconds(0.3f);

        // Alpha changes at 2 per second, so after about 0.5 s the backdrop and panel are near 1
        // and the lobby buttons near 0.
        float temp_offset = 2;
        while (true)
        {
            temp_Time += Time.smoothDeltaTime;

            _temp_v4.w += Time.smoothDeltaTime * temp_offset;

            _BackRenderer.GetComponent<Renderer>().material.color = _temp_v4;
            _LoadingObj.GetComponent<UIPanel>().alpha += Time.smoothDeltaTime * temp_offset;
            _MultiLobby._PrevBtn.GetComponent<UISprite>().alpha -= Time.smoothDeltaTime * temp_offset;
            _MultiLobby._OptionBtn.GetComponent<UISprite>().alpha -= Time.smoothDeltaTime * temp_offset;
            _MultiLobby._player1info.alpha -= Time.smoothDeltaTime * temp_offset;
            _MultiLobby._player2info.alpha -= Time.smoothDeltaTime * temp_offset;

            _MultiLobby._ShopBtn.alpha -= Time.smoothDeltaTime * temp_offset;

            // Ends by elapsed time, not by alpha, so the final alpha depends on frame timing.
            if (temp_Time >= 0.5f)
            {
                _MultiLobby.StartVS();
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Infinite-mode counterpart of FadeBackAlphaForVS; it also updates the ad counter before
    /// starting the run.
    /// </summary>
    IEnumerator FadeBackAlpha()
    {
        float temp_Time = 0;

        _BackRenderer.SetActive(true);
        Vector4 _temp_v4 = new Vector4(_OriColor.r, _OriColor.g, _OriColor.b, 0);
        _LoadingObj.SetActive(true);

        _Infipage._PrevBtn.GetComponent<BoxCollider>().enabled = false;
        _Infipage._OptionBtn.GetComponent<BoxCollider>().enabled = false;

        // Colliders are disabled before the wait, so back and option can't be tapped during the
        // transition.
        yield return new WaitForSeconds(0.3f);

        float temp_offset = 2;
        while (true)
        {
            temp_Time += Time.smoothDeltaTime;

            _temp_v4.w += Time.smoothDeltaTime * temp_offset;

            _BackRenderer.GetComponent<Renderer>().material.color = _temp_v4;
            _LoadingObj.GetComponent<UIPanel>().alpha += Time.smoothDeltaTime * temp_offset;

            _Infipage._PrevBtn.GetComponent<UISprite>().alpha -= Time.smoothDeltaTime * temp_offset;
            _Infipage._OptionBtn.GetComponent<UISprite>().alpha -= Time.smoothDeltaTime * temp_offset;
            _Infipage._InfiInfo.alpha -= Time.smoothDeltaTime * temp_offset;
            _Infipage._ShopBtn.alpha -= Time.smoothDeltaTime * temp_offset;

            // After about 0.5 s of fading the run starts; this is the only place the infinite
            // start path calls StartInfinity.
            if (temp_Time >= 0.5f)
            {
                // With ads on and network up, either an ad is shown and the count reset, or the
                // count goes up by one; both paths save user data.
                if (!MonoSingleton<UserDataManager>.instance._UserInfo._IsNoADs && MonoSingleton<NetworkManager>.instance.CheckNetwork())
                {
                    if (MonoSingleton<GameInfoManager>.instance.ShowADsCount())
                    {
                        MonoSingleton<ADsManager>.instance.ShowPlayCountAds(ADsManager.ADsTYPE.PLAYCNT);
                        MonoSingleton<UserDataManager>.instance._UserInfo._ADsCount = 0;
                        MonoSingleton<LocalDatabase>.instance.SetUserData();
                    }
                    else
                    {
                        MonoSingleton<UserDataManager>.instance._UserInfo._ADsCount++;
                        MonoSingleton<LocalDatabase>.instance.SetUserData();
                    }
                }

                // Starts the infinite run once the ad counter has been updated.
                _Infipage.StartInfinity();
                break;
            }
            yield return null;
        }
    }


    /// <summary>
    /// Started by name from StartStage, so renaming this method breaks that call; it shows a
    /// progress bar while NewInGame loads.
    /// </summary>
    IEnumerator StartGame()
    {
        slider.fillAmount = 0f;
        _text.text = string.Format("0%");

        // Holds at 0% for one second before loading begins.
        yield return _wait;
        AsyncOperation async = SceneManager.LoadSceneAsync("NewInGame");
        // With activation held, Unity stops reporting progress at 0.9 until activation is allowed.
        async.allowSceneActivation = false;

        while (!async.isDone)
        {
            var temp_progress = async.progress;
            slider.fillAmount = temp_progress;

            int temp_persent = (int)(temp_progress * 100);
            _text.text = string.Format("{0}%", temp_persent.ToString());

            // Exact float comparison against the 0.9 value Unity reports while activation is held;
            // at that point the bar shows 100% and the scene may switch.
            if (temp_progress == 0.9f)
            {
                slider.fillAmount = 1.0f;
                _text.text = "100%";

                // Lets the loaded scene take over; the five-second wait keeps the loop from
                // polling again during the switch.
                async.allowSceneActivation = true;

                yield return new WaitForSeconds(5);
            }
            // Any yielded value waits one frame, the same as yield return null.
            yield return true;
        }
    }

    /// <summary>
    /// Resets the search state like the cancel tap, but sets the label to the literal text SEARCH
    /// instead of a language lookup.
    /// </summary>
    public void CancelSeach()
    {
        _IsSearching = false;
        _MulBtnTxt.alpha = 1.0f;

        _BtnSearchRenderer.material.SetTexture("_MainTex", _SearchTex);
        _MulBtnTxt.text = "SEARCH";

        MonoSingleton<MultiLobby>.instance.StopMatching();
    }

    /// <summary>
    /// Shows the no-network toast with a 0.85 delay; both labels get the same language text.
    /// </summary>
    public void ShowToastPopup()
    {
        MonoSingleton<GameDataManager>.instance.SetTextLanguage(_ToastTxt_1, 723);
        MonoSingleton<GameDataManager>.instance.SetTextLanguage(_ToastTxt_2, 723);

        _ToastPopup.GetComponent<ToastPopup>()._Delay = 0.85f;

        // If the toast is already showing, turning it off and on fires Unity's OnDisable and
        // OnEnable again, so an enable-driven display starts over.
        if (_ToastPopup.activeSelf)
        {
            _ToastPopup.SetActive(false);
            _ToastPopup.SetActive(true);
        }
        else
        {
            _ToastPopup.SetActive(true);
        }
    }
}
