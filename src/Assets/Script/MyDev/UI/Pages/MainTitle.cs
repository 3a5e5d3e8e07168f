/*
 * Drives the title screen's entrance and exit animations and routes its button presses to other
 * pages. On each enable it chooses the slow intro (first enable only, tracked by _IsFirstMain) or
 * the quick return. Every sequence rewrites from/to/delay/duration on the same five position
 * tweens before replaying them, so any value a sequence sets stays in effect for later ones that
 * leave it alone. Each sequence is paired with a per-frame loop that steps the inherited
 * _BackGround alpha. Exits fade it to 1, switch off the 3D title props, then hand control to the
 * MainMenu singleton.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MainTitle : CPage {
    /// <summary>
    /// 3D scene pieces of the title screen, switched on during the entrance fades and off once an
    /// exit fade reaches full cover.
    /// </summary>
    public GameObject _MainPropObj;
    public GameObject _CarObj;
    public GameObject _MainLight;
    public GameObject _MainMenuCamera;

    /// <summary>
    /// Each on-screen element is paired with the position tween that moves it; the coroutines below
    /// reconfigure these same tween components rather than creating new ones.
    /// </summary>
    public GameObject _StartBtn;
    public TweenPosition _StartTweenPosition;
    public GameObject _InfinityBtn;
    public TweenPosition _InfinityTweenPosition;
    public GameObject _MultiplayBtn;
    public TweenPosition _MultiplayTweenPosition;
    public GameObject _TitleLogo;
    public TweenPosition _TitleLogoTweenPosition;
    public GameObject _EarthObj;
    public TweenPosition _EarthObjTweenPosition;

    /// <summary>
    /// Platform buttons; OnEnable shows both Google buttons and hides the Game Center one on every
    /// enable.
    /// </summary>
    public GameObject _GoogleAchiBtn;
    public GameObject _GoogleLeaderBtn;
    public GameObject _AppleGameCenterBtn;

    public UILabel _StageLabel;
    public UILabel _VSLabel;
    public UILabel _InfinityLabel;

    public GameObject _ToastPopup;
    public UILabel _ToastTxt_1;
    public UILabel _ToastTxt_2;

    /// <summary>
    /// Only the first enable plays the delayed intro; OnEnable clears this so later enables take
    /// the short ReturnPageEvent path.
    /// </summary>
    private bool _IsFirstMain = true;
    /// <summary>
    /// Shown y of the earth object, shared by every sequence so it rests at the same height whether
    /// it arrives or leaves.
    /// </summary>
    private float _EarthShownY = 22.83877f;

    private void OnEnable()
    {
        _GoogleAchiBtn.SetActive(true);
        _GoogleLeaderBtn.SetActive(true);
        _AppleGameCenterBtn.SetActive(false);

        // The first enable gets the slow intro; every later enable gets the 0.1 s return so coming
        // back to the title feels immediate.
        if (_IsFirstMain)
        {
            StartCoroutine(StartPageEvent());
            _IsFirstMain = false;
        }
        else
            StartCoroutine(ReturnPageEvent());

        // The coroutine has already run up to its first yield, so its tween setup is done before
        // these labels get their localized text.
        MonoSingleton<GameDataManager>.instance.SetTextLanguage(_StageLabel, 0);
        MonoSingleton<GameDataManager>.instance.SetTextLanguage(_VSLabel, 1);
        MonoSingleton<GameDataManager>.instance.SetTextLanguage(_InfinityLabel, 2);
    }

    private void OnDisable()
    {
    }

    public void PositionFinished()
    {
        // Forces the start button sprite fully opaque whatever its alpha tween last left it at.
        _StartBtn.GetComponent<UISprite>().alpha = 1;
    }

    protected override IEnumerator StartPageEvent() //최초 페이지 시작 이벤드
    {
        // All five tweens wait this long after PlayForward, so elements start moving about half a
        // second after the fade passes 0.7.
        float tweenplay = 0.5f;

        //시작 위치 정하기
        _StartTweenPosition.from = new Vector3(0f, 680f, 0f);
        // The start button drops 608 units, from y=680 (off the top) to its resting y=72; duration
        // is not set here, so the tween's existing value is used.
        _StartTweenPosition.to = new Vector3(0f, 72f, 0f);
        _StartTweenPosition.delay = tweenplay;
        _StartTweenPosition.ResetToBeginning();

        _InfinityTweenPosition.from = new Vector3(-530f, -110.5f, 0f);
        _InfinityTweenPosition.to = new Vector3(0f, -110.5f, 0f);
        _InfinityTweenPosition.delay = tweenplay;
        _InfinityTweenPosition.ResetToBeginning();

        _MultiplayTweenPosition.from = new Vector3(530f, -18.91f, 0f);
        _MultiplayTweenPosition.to = new Vector3(0f, -18.91f, 0f);
        _MultiplayTweenPosition.delay = tweenplay;
        _MultiplayTweenPosition.ResetToBeginning();

        _TitleLogoTweenPosition.from = new Vector3(8.5f, 807f, 0f);
        _TitleLogoTweenPosition.to = new Vector3(8.5f, 330f, 0f);
        _TitleLogoTweenPosition.delay = tweenplay;
        _TitleLogoTweenPosition.ResetToBeginning();

        _EarthObjTweenPosition.from = new Vector3(-11.52448f, -8f, 17.06f);
        _EarthObjTweenPosition.to = new Vector3(-11.52448f, _EarthShownY, 17.06f);
        _EarthObjTweenPosition.delay = tweenplay;
        _EarthObjTweenPosition.ResetToBeginning();

        // Hidden up front so nothing shows at its final spot before the fade below reveals it.
        _StartBtn.gameObject.SetActive(false);
        _InfinityBtn.gameObject.SetActive(false);
        _MultiplayBtn.gameObject.SetActive(false);
        _TitleLogo.gameObject.SetActive(false);
        _EarthObj.gameObject.SetActive(false);

        // At rate 1 the fade lasts about one second: at 60 fps smoothDeltaTime is about 0.0167, so
        // alpha hits 0.7 after roughly 18 frames and 0 after about 60.
        _BackGround.alpha = 1f;
        while (true)
        {
            _BackGround.alpha -= Time.smoothDeltaTime;

            // The exit test comes before the 0.7 block, so the frame that reaches 0 does not
            // re-run activation.
            if (_BackGround.alpha <= 0)
                break;

            // Once alpha is at or below 0.7, this block runs again on every remaining frame of the
            // fade, re-activating the objects and calling PlayForward on already started tweens.
            if (_BackGround.alpha <= 0.7f)
            {
                _MainPropObj.SetActive(true);
                _CarObj.SetActive(true);
                _MainLight.SetActive(true);
                _MainMenuCamera.SetActive(true);
                _StartBtn.gameObject.SetActive(true);
                _InfinityBtn.gameObject.SetActive(true);
                _MultiplayBtn.gameObject.SetActive(true);
                _TitleLogo.gameObject.SetActive(true);
                _EarthObj.gameObject.SetActive(true);
                
                _StartBtn.GetComponent<TweenAlpha>().PlayForward();
                _StartTweenPosition.PlayForward();
                _InfinityBtn.GetComponent<TweenAlpha>().PlayForward();
                _InfinityTweenPosition.PlayForward();
                _MultiplayBtn.GetComponent<TweenAlpha>().PlayForward();
                _MultiplayTweenPosition.PlayForward();
                _TitleLogo.GetComponent<TweenAlpha>().PlayForward();
                _TitleLogoTweenPosition.PlayForward();
                _EarthObjTweenPosition.PlayForward();
            }

            // One step per frame; the loop ends only through the break above.
            yield return null;
        }
    }

    /// <summary>
    /// Same layout as the intro but with no delay and 0.1 s tweens, and elements start closer
    /// (start button at y=250, logo at y=580, earth at y=-2) so the motion is short.
    /// </summary>
    protected override IEnumerator ReturnPageEvent()
    {
        //시작 위치 정하기
        _StartTweenPosition.from = new Vector3(0f, 250f, 0f);
        _StartTweenPosition.to = new Vector3(0f, 72f, 0f);
        _StartTweenPosition.delay = 0f;
        _StartTweenPosition.duration = 0.1f;
        _StartTweenPosition.ResetToBeginning();

        _InfinityTweenPosition.from = new Vector3(-530f, -110.5f, 0f);
        _InfinityTweenPosition.to = new Vector3(0f, -110.5f, 0f);
        _InfinityTweenPosition.delay = 0f;
        _InfinityTweenPosition.duration = 0.1f;
        _InfinityTweenPosition.ResetToBeginning();

        _MultiplayTweenPosition.from = new Vector3(530f, -18.91f, 0f);
        _MultiplayTweenPosition.to = new Vector3(0f, -18.91f, 0f);
        _MultiplayTweenPosition.delay = 0f;
        _MultiplayTweenPosition.duration = 0.1f;
        _MultiplayTweenPosition.ResetToBeginning();

        _TitleLogoTweenPosition.from = new Vector3(8.5f, 580f, 0f);
        _TitleLogoTweenPosition.to = new Vector3(8.5f, 330f, 0f);
        _TitleLogoTweenPosition.delay = 0f;
        _TitleLogoTweenPosition.duration = 0.1f;
        _TitleLogoTweenPosition.ResetToBeginning();

        _EarthObjTweenPosition.from = new Vector3(-11.52448f, -2f, 17.06f);
        _EarthObjTweenPosition.to = new Vector3(-11.52448f, _EarthShownY, 17.06f);
        _EarthObjTweenPosition.delay = 0f;
        _EarthObjTweenPosition.duration = 0.1f;
        _EarthObjTweenPosition.ResetToBeginning();

        // Everything is activated and started before the fade, unlike the intro, since the 15x
        // fade below finishes in a few frames.
        _MainPropObj.SetActive(true);
        _CarObj.SetActive(true);
        _MainLight.SetActive(true);
        _MainMenuCamera.SetActive(true);
        _StartBtn.gameObject.SetActive(true);
        _InfinityBtn.gameObject.SetActive(true);
        _MultiplayBtn.gameObject.SetActive(true);
        _TitleLogo.gameObject.SetActive(true);
        _EarthObj.gameObject.SetActive(true);
        _StartTweenPosition.PlayForward();
        _InfinityTweenPosition.PlayForward();
        _MultiplayTweenPosition.PlayForward();
        _TitleLogoTweenPosition.PlayForward();
        _EarthObjTweenPosition.PlayForward();

        _BackGround.alpha = 1f;
        while (true)
        {
            // At 60 fps each step removes about 0.25, so the background clears in roughly four
            // frames.
            _BackGround.alpha -= Time.smoothDeltaTime * 15.0f;

            if (_BackGround.alpha <= 0)
                break;

            yield return null;
        }
    }

    /// <summary>
    /// Reverses the intro: each element slides back off screen in 0.4 s (earth 0.2 s) while the
    /// background fades in, then the lobby page is requested and this page is ended.
    /// </summary>
    protected override IEnumerator EndPageEvent() //페이지 종료 이벤트...
    {
        //시작 위치 정하기
        _StartTweenPosition.from = new Vector3(0f, 72f, 0f);
        _StartTweenPosition.to = new Vector3(0f, 680f, 0f);
        _StartTweenPosition.delay = 0f;
        _StartTweenPosition.duration = 0.4f;
        _StartTweenPosition.ResetToBeginning();

        _InfinityTweenPosition.from = new Vector3(0f, -110.5f, 0f);
        _InfinityTweenPosition.to = new Vector3(-530f, -110.5f, 0f);
        _InfinityTweenPosition.delay = 0f;
        _InfinityTweenPosition.duration = 0.4f;
        _InfinityTweenPosition.ResetToBeginning();

        _MultiplayTweenPosition.from = new Vector3(0f, -18.91f, 0f);
        _MultiplayTweenPosition.to = new Vector3(530f, -18.91f, 0f);
        _MultiplayTweenPosition.delay = 0f;
        _MultiplayTweenPosition.duration = 0.4f;
        _MultiplayTweenPosition.ResetToBeginning();

        _TitleLogoTweenPosition.from = new Vector3(8.5f, 330f, 0f);
        _TitleLogoTweenPosition.to = new Vector3(8.5f, 807f, 0f);
        _TitleLogoTweenPosition.delay = 0f;
        _TitleLogoTweenPosition.duration = 0.4f;
        _TitleLogoTweenPosition.ResetToBeginning();

        // Setting to before from is harmless; ResetToBeginning below applies only after both are
        // assigned.
        _EarthObjTweenPosition.to = new Vector3(-11.52448f, -8f, 17.06f);
        _EarthObjTweenPosition.from = new Vector3(-11.52448f, _EarthShownY, 17.06f);
        _EarthObjTweenPosition.delay = 0f;
        _EarthObjTweenPosition.duration = 0.2f;
        _EarthObjTweenPosition.ResetToBeginning();

        _StartTweenPosition.PlayForward();
        _InfinityTweenPosition.PlayForward();
        _MultiplayTweenPosition.PlayForward();
        _TitleLogoTweenPosition.PlayForward();
        _EarthObjTweenPosition.PlayForward();

        // At 7.5x the cover goes from 0 to 1 in about 0.13 s (eight frames at 60 fps), so it
        // closes before the 0.4 s slides end.
        _BackGround.alpha = 0f;
        while (true)
        {
            _BackGround.alpha += Time.smoothDeltaTime * 7.5f;

            // The 3D props are switched off only under full cover so their disappearance is never
            // seen.
            if (_BackGround.alpha >= 1)
            {
                _MainPropObj.SetActive(false);
                _CarObj.SetActive(false);
                _MainLight.SetActive(false);
                _MainMenuCamera.SetActive(false);

                // The lobby switch happens inside the loop, then EndPage runs after the break;
                // EndPage always follows ChangeLobbyPage here.
                MonoSingleton<MainMenu>.instance.ChangeLobbyPage();
                break;
            }

            yield return null;
        }

        MonoSingleton<MainMenu>.instance.EndPage(gameObject);
    }

    /// <summary>
    /// Same exit as the parameterless version with a slower 0.7 s earth tween, but instead of
    /// requesting the lobby it reveals the given page object during the fade.
    /// </summary>
    protected override IEnumerator EndPageEvent(GameObject obj)
    {
        //시작 위치 정하기
        _StartTweenPosition.from = new Vector3(0f, 72f, 0f);
        _StartTweenPosition.to = new Vector3(0f, 680f, 0f);
        _StartTweenPosition.delay = 0f;
        _StartTweenPosition.duration = 0.4f;
        _StartTweenPosition.ResetToBeginning();

        _InfinityTweenPosition.from = new Vector3(0f, -110.5f, 0f);
        _InfinityTweenPosition.to = new Vector3(-530f, -110.5f, 0f);
        _InfinityTweenPosition.delay = 0f;
        _InfinityTweenPosition.duration = 0.4f;
        _InfinityTweenPosition.ResetToBeginning();

        _MultiplayTweenPosition.from = new Vector3(0f, -18.91f, 0f);
        _MultiplayTweenPosition.to = new Vector3(530f, -18.91f, 0f);
        _MultiplayTweenPosition.delay = 0f;
        _MultiplayTweenPosition.duration = 0.4f;
        _MultiplayTweenPosition.ResetToBeginning();

        _TitleLogoTweenPosition.from = new Vector3(8.5f, 330f, 0f);
        _TitleLogoTweenPosition.to = new Vector3(8.5f, 807f, 0f);
        _TitleLogoTweenPosition.delay = 0f;
        _TitleLogoTweenPosition.duration = 0.4f;
        _TitleLogoTweenPosition.ResetToBeginning();

        _EarthObjTweenPosition.to = new Vector3(-11.52448f, -8f, 17.06f);
        _EarthObjTweenPosition.from = new Vector3(-11.52448f, _EarthShownY, 17.06f);
        _EarthObjTweenPosition.delay = 0f;
        _EarthObjTweenPosition.duration = 0.7f;
        _EarthObjTweenPosition.ResetToBeginning();

        _StartTweenPosition.PlayForward();
        _InfinityTweenPosition.PlayForward();
        _MultiplayTweenPosition.PlayForward();
        _TitleLogoTweenPosition.PlayForward();
        _EarthObjTweenPosition.PlayForward();

        _BackGround.alpha = 0f;
        while (true)
        {
            _BackGround.alpha += Time.smoothDeltaTime * 7.5f;

            if (_BackGround.alpha >= 1)
            {
                _MainPropObj.SetActive(false);
                _CarObj.SetActive(false);
                _MainLight.SetActive(false);
                _MainMenuCamera.SetActive(false);

                break;
            }

            // From 0.7 on, obj is activated under the nearly opaque cover; the activeSelf test
            // keeps this to one SetActive call. The ≥1 branch breaks before this check, so a
            // single frame that jumps from below 0.7 to 1 leaves obj as it was.
            if (_BackGround.alpha >= 0.7f && !obj.activeSelf)
                obj.SetActive(true);

            yield return null;
        }

        // The page is ended only after the loop, once the cover is fully opaque.
        MonoSingleton<MainMenu>.instance.EndPage(gameObject);
    }

    public void ChangeStageMenu()
    {
        // Goes straight to the lobby without the exit animation or the prologue check that
        // StageStart does.
        MonoSingleton<MainMenu>.instance.ChangeLobbyPage();
    }

    /// <summary>
    /// Plays the start button and logo out while the infinity and multiplay tweens are set to move
    /// from off screen to their resting x=0; title and earth keep whatever duration an earlier
    /// sequence left.
    /// </summary>
    IEnumerator ChangeStageAnimation()
    {
        //시작 위치 정하기
        _StartTweenPosition.from = new Vector3(0f, 72f, 0f);
        _StartTweenPosition.to = new Vector3(0f, 680f, 0f);
        _StartTweenPosition.delay = 0f;
        _StartTweenPosition.duration = 0.2f;
        _StartTweenPosition.ResetToBeginning();

        _InfinityTweenPosition.to = new Vector3(0f, -110.5f, 0f);
        _InfinityTweenPosition.from = new Vector3(-530f, -110.5f, 0f);
        _InfinityTweenPosition.delay = 0f;
        _InfinityTweenPosition.duration = 0.2f;
        _InfinityTweenPosition.ResetToBeginning();

        _MultiplayTweenPosition.to = new Vector3(0f, -18.91f, 0f);
        _MultiplayTweenPosition.from = new Vector3(530f, -18.91f, 0f);
        _MultiplayTweenPosition.delay = 0f;
        _MultiplayTweenPosition.duration = 0.2f;
        _MultiplayTweenPosition.ResetToBeginning();

        _TitleLogoTweenPosition.from = new Vector3(8.5f, 330f, 0f);
        _TitleLogoTweenPosition.to = new Vector3(8.5f, 807f, 0f);
        _TitleLogoTweenPosition.delay = 0f;
        _TitleLogoTweenPosition.ResetToBeginning();

        _EarthObjTweenPosition.to = new Vector3(-11.52448f, -8f, 17.06f);
        _EarthObjTweenPosition.from = new Vector3(-11.52448f, _EarthShownY, 17.06f);
        _EarthObjTweenPosition.delay = 0f;
        _EarthObjTweenPosition.ResetToBeginning();

        // These two use TweenPosition components fetched from the button objects, not the
        // _StartTweenPosition/_InfinityTweenPosition fields configured above.
        _StartBtn.GetComponent<TweenPosition>().PlayForward();
        _InfinityBtn.GetComponent<TweenPosition>().PlayForward();
        _MultiplayTweenPosition.PlayForward();
        _TitleLogoTweenPosition.PlayForward();
        _EarthObjTweenPosition.PlayForward();

        _BackGround.alpha = 0f;
        while (true)
        {
            // At 15x the cover closes in about four frames at 60 fps, then the props go off and
            // the lobby is requested.
            _BackGround.alpha += Time.smoothDeltaTime * 15f;

            if (_BackGround.alpha >= 1)
            {
                _MainPropObj.SetActive(false);
                _CarObj.SetActive(false);
                _MainLight.SetActive(false);
                _MainMenuCamera.SetActive(false);

                MonoSingleton<MainMenu>.instance.ChangeLobbyPage();
                break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Restores the intro start and end positions with the 0.5 s delay and plays them at once,
    /// without any fade; duration is left at whatever the last sequence set (0.1 after a return,
    /// 0.4 after an exit).
    /// </summary>
    public void ResetTween()
    {
        //시작 위치 정하기
        _StartTweenPosition.from = new Vector3(0f, 680f, 0f);
        _StartTweenPosition.to = new Vector3(0f, 72f, 0f);
        _StartTweenPosition.delay = 0.5f;
        _StartTweenPosition.ResetToBeginning();

        _InfinityTweenPosition.from = new Vector3(-530f, -110.5f, 0f);
        _InfinityTweenPosition.to = new Vector3(0f, -110.5f, 0f);
        _InfinityTweenPosition.delay = 0.5f;
        _InfinityTweenPosition.ResetToBeginning();

        _MultiplayTweenPosition.from = new Vector3(530f, -18.91f, 0f);
        _MultiplayTweenPosition.to = new Vector3(0f, -18.91f, 0f);
        _MultiplayTweenPosition.delay = 0.5f;
        _MultiplayTweenPosition.ResetToBeginning();

        _TitleLogoTweenPosition.from = new Vector3(8.5f, 807f, 0f);
        _TitleLogoTweenPosition.to = new Vector3(8.5f, 330f, 0f);
        _TitleLogoTweenPosition.delay = 0.5f;
        _TitleLogoTweenPosition.ResetToBeginning();

        _EarthObjTweenPosition.from = new Vector3(-11.52448f, -8f, 17.06f);
        _EarthObjTweenPosition.to = new Vector3(-11.52448f, _EarthShownY, 17.06f);
        _EarthObjTweenPosition.delay = 0.5f;
        _EarthObjTweenPosition.ResetToBeginning();

        _StartTweenPosition.PlayForward();
        _InfinityTweenPosition.PlayForward();
        _MultiplayTweenPosition.PlayForward();
        _TitleLogoTweenPosition.PlayForward();
        _EarthObjTweenPosition.PlayForward();

        // The background is cleared instantly rather than faded, so the scene is visible while the
        // tweens wait out their delay.
        _BackGround.alpha = 0;
    }

    public void ResetPrologue()
    {
        // Passes true to LocalDatabase.SetPrologue; what that stores is decided there.
        MonoSingleton<LocalDatabase>.instance.SetPrologue(true);
    }

    public void RankReset()
    {
        // Passes straight through to GameInfoManager.AllDataReset.
        MonoSingleton<GameInfoManager>.instance.AllDataReset();
    }

    public void SetRankAdd()
    {
        // Passes a fixed 10 to the ranking singleton's AddRanking.
        MonoSingleton<UIRanking>.instance.AddRanking(10);
    }
    
    public void OnGoogleAchievement()
    {
        // Offline, only the toast is shown; online, an authenticated local user sees achievements
        // at once and anyone else goes through MainMenu's login flow tagged with the achievement
        // type.
        if (MonoSingleton<NetworkManager>.instance.CheckNetwork())
        {
            if (Social.localUser.authenticated)
                MonoSingleton<MainMenu>.instance.GPGShowAchivement();
            else
                MonoSingleton<MainMenu>.instance.OnLoginProcessing(LOGINTYPE.LOGIN_ACHIEVEMENT);
        }
        else
            ShowToastPopup();
    }

    public void OnGoogleRanking()
    {
        // Same order of checks as OnGoogleAchievement, with the ranking view and the LOGIN_LANK
        // login type.
        if (MonoSingleton<NetworkManager>.instance.CheckNetwork())
        {
            if (Social.localUser.authenticated)
                MonoSingleton<MainMenu>.instance.GPGShowLank();
            else
                MonoSingleton<MainMenu>.instance.OnLoginProcessing(LOGINTYPE.LOGIN_LANK);
        }
        else
            ShowToastPopup();
    }

    public void OptionPage()
    {
        MonoSingleton<MainMenu>.instance.ChangeOptionPage();
    }

    public void StageStart()
    {
        // A flag value of 1 sends the player through the prologue once: it is set to 2 before the
        // load so later presses skip it.
        if (MonoSingleton<LocalDatabase>.instance._IsOnPrologue == 1)
        {
            MonoSingleton<LocalDatabase>.instance.IsOnPrologue = 2;
            // Additive loading keeps the current scene loaded alongside the prologue.
            UnityEngine.SceneManagement.SceneManager.LoadScene("Prologue", UnityEngine.SceneManagement.LoadSceneMode.Additive);
        }

            // Runs whether or not the prologue was loaded, so the lobby page switch happens in
            // both cases.
            MonoSingleton<MainMenu>.instance.ChangeLobbyPage();
    }

    public void InfinityStart()
    {
        if (MonoSingleton<LocalDatabase>.instance._IsOnPrologue == 1)
        {
            MonoSingleton<LocalDatabase>.instance.IsOnPrologue = 2;
            UnityEngine.SceneManagement.SceneManager.LoadScene("Prologue", UnityEngine.SceneManagement.LoadSceneMode.Additive);
        }

        // Same prologue check as StageStart, then the infinite mode page.
        MonoSingleton<MainMenu>.instance.ChangeInfinitePage();
    }

    public void MultiStart()
    {
        if (MonoSingleton<LocalDatabase>.instance._IsOnPrologue == 1)
        {
            MonoSingleton<LocalDatabase>.instance.IsOnPrologue = 2;
            UnityEngine.SceneManagement.SceneManager.LoadScene("Prologue", UnityEngine.SceneManagement.LoadSceneMode.Additive);
        }

        // Same prologue check as StageStart, then the VS page.
        MonoSingleton<MainMenu>.instance.ChangeVSPage();
    }

    public void ShowToastPopup()
    {
        // Both text labels receive the same localization entry.
        MonoSingleton<GameDataManager>.instance.SetTextLanguage(_ToastTxt_1, 723);
        MonoSingleton<GameDataManager>.instance.SetTextLanguage(_ToastTxt_2, 723);
        _ToastPopup.GetComponent<ToastPopup>()._Delay = 0.85f;

        // If the popup is already showing, turning it off and on makes Unity run its disable and
        // enable callbacks again, so a repeated press re-enters its enable path instead of
        // changing nothing.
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
