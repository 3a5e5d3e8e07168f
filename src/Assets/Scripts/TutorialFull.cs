/*
 * Six-page version of the tutorial, covering the touch, score, oil, slip, booster and slow pages.
 * Start stops the looping sound, localizes six labels and, over the lobby, switches the stage
 * light off. The fade, page tracking and exit follow TutorialBase's order. SetPageCheck first
 * clears _IsActive on every page, then starts the chosen page's demo and stops the others,
 * resetting the slip page whenever it is left. OnExit fades out and marks the tutorial as shown
 * but leaves its objects in place.
 */
using UnityEngine;
using System.Collections;

public class TutorialFull : TutorialBase
{
    public UILabel _PageBoosterTxt;
    public UILabel _PageSlowTxt;
    public UILabel _PageSlipTxt;

    public UILabel _PageOneTxt;
    public UILabel _PageTwoTxt;
    public UILabel _PageThreeTxt;

    public override void Start()
    {
        // Stops the looping sound before the tutorial appears.
        MonoSingleton<SoundManager>.instance.StopLoopSound();

        // Text ids 204, 205 and 203 fill the booster, slow and slip labels; ids 200 to 202 fill
        // the first three pages.
        MonoSingleton<GameDataManager>.instance.SetTextLanguage(_PageBoosterTxt, 204);
        MonoSingleton<GameDataManager>.instance.SetTextLanguage(_PageSlowTxt, 205);
        MonoSingleton<GameDataManager>.instance.SetTextLanguage(_PageSlipTxt, 203);

        MonoSingleton<GameDataManager>.instance.SetTextLanguage(_PageOneTxt, 200);
        MonoSingleton<GameDataManager>.instance.SetTextLanguage(_PageTwoTxt, 201);
        MonoSingleton<GameDataManager>.instance.SetTextLanguage(_PageThreeTxt, 202);

        if (!_IsPopup) { StartCoroutine(OnFade()); }
        else
        {
            // Popup mode switches the tutorial light on here, because OnFade, which would
            // otherwise do it, is skipped.
            _TLight.gameObject.SetActive(true);
            _IsReady = true;
            _Scroll.SetActive(true);
            _Upper.SetActive(true);
        }

        GameObject temp_lobj = GameObject.Find("Lobby");
        if (temp_lobj != null) { _CMoving = temp_lobj.GetComponent<CameraMoving>(); }

        GameObject temp_sl = GameObject.Find("StageLight");
        if (temp_sl != null)
        { _SLight = temp_sl.GetComponent<Light>(); }

        // Over the lobby only the stage light is switched off; _TLight is switched on by OnFade or
        // by the popup branch.
        if (_CMoving != null)
        {
            if (_SLight != null)
            {
                _SLight.gameObject.SetActive(false);
            }
        }
        else if (_SLight != null) { _SLight.gameObject.SetActive(true); }
    }

    /// <summary>
    /// After a 0.5 s wait the panel rises at 2 alpha per second until it is opaque, then the light
    /// and content come on and the panel falls back to 0. At 60 fps each fade takes about 30
    /// frames.
    /// </summary>
    public override IEnumerator OnFade()
    {
        _TLight.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.5f);

        while (true)
        {
            _FadePanel.alpha += Time.smoothDeltaTime * 2.0f;
            if (_FadePanel.alpha >= 1.0f)
            {
                _TLight.gameObject.SetActive(true);
                _FadePanel.alpha = 1.0f;
                break;
            }

            yield return null;
        }

        _IsReady = true;
        _Scroll.SetActive(true);
        _Upper.SetActive(true);

        while (true)
        {
            _FadePanel.alpha -= Time.smoothDeltaTime * 2.0f;
            if (_FadePanel.alpha <= 0.0f) { _FadePanel.alpha = 0.0f; break; }

            yield return null;
        }

        // Intensity is 1.2 over the lobby and 1.0 otherwise.
        if (_CMoving != null)
        { _TLight.intensity = 1.2f; }
        else { _TLight.intensity = 1.0f; }
    }

    public override void Update()
    {
        // Nothing runs until a fade or the popup branch sets _IsReady.
        if (!_IsReady) { return; }

        if (_PreIndex == -1)
        {
            SetPageCheck(0);
            // The first ready frame selects page 0, since nothing has been centered yet.
            _PreIndex = 0;
        }
        else if (_UICOC.centeredObject != null)
        {
            // Compared with _PreIndex so that a page restarts only when it changes.
            _CurIndex = _UICOC.centeredObject.GetComponent<TutorialPage>()._Page;

            if (_PreIndex != _CurIndex)
            {
                SetPageCheck(_CurIndex);
                _PreIndex = _CurIndex;
            }
        }
    }

    public override void SetPageCheck(int index)
    {
        // Every page's flag is cleared first, so only the chosen page's Init can set one again.
        // TouchPage.Init sets its flag true. If the chosen page object is inactive, all flags stay
        // false.
        _SlowPage.GetComponent<SlowPage>()._IsActive = false;
        _SlipPage.GetComponent<SlipPage>()._IsActive = false;
        _TouchPage.GetComponent<TouchPage>()._IsActive = false;
        _ScorePage.GetComponent<ScorePage>()._IsActive = false;
        _OilPage.GetComponent<OilPage>()._IsActive = false;
        _BoosterPage.GetComponent<BoosterPage>()._IsActive = false;

        for (int i = 0; i < _PageCheck.Count; i++)
        {
            if (i == index) { _PageCheck[i].spriteName = "img_page_sele"; }
            else { _PageCheck[i].spriteName = "img_page_nor"; }
        }

        // Cases 0 to 5 map to the touch, score, oil, slip, booster and slow pages; each runs only
        // when that page object is active.
        switch (index)
        {
            case 0:
                if (_TouchPage.activeSelf)
                {
                    _TouchPage.GetComponent<TouchPage>().Init();
                    _TouchPage.GetComponent<TouchPage>().StartCoroutine(_TouchPage.GetComponent<TouchPage>().OnTouchTutorial());

                    _ScorePage.GetComponent<ScorePage>().StopAllCoroutines();
                    _OilPage.GetComponent<OilPage>().StopAllCoroutines();
                    _SlipPage.GetComponent<SlipPage>().StopAllCoroutines();
                    _SlipPage.GetComponent<SlipPage>().ResetSlipPage();
                    _BoosterPage.GetComponent<BoosterPage>().StopAllCoroutines();
                    _SlowPage.GetComponent<SlowPage>().StopAllCoroutines();
                }

                break;
            case 1:
                if (_ScorePage.activeSelf)
                {
                    _ScorePage.GetComponent<ScorePage>().Init();
                    _ScorePage.GetComponent<ScorePage>().StartCoroutine(_ScorePage.GetComponent<ScorePage>().OnScoreTutorial());

                    _TouchPage.GetComponent<TouchPage>().StopAllCoroutines();
                    _OilPage.GetComponent<OilPage>().StopAllCoroutines();
                    _SlipPage.GetComponent<SlipPage>().StopAllCoroutines();
                    _SlipPage.GetComponent<SlipPage>().ResetSlipPage();
                    _BoosterPage.GetComponent<BoosterPage>().StopAllCoroutines();
                    _SlowPage.GetComponent<SlowPage>().StopAllCoroutines();
                }

                break;
            case 2:
                if (_OilPage.activeSelf)
                {
                    _OilPage.GetComponent<OilPage>().Init();
                    _OilPage.GetComponent<OilPage>().StartCoroutine(_OilPage.GetComponent<OilPage>().OnOilTutorial());

                    _TouchPage.GetComponent<TouchPage>().StopAllCoroutines();
                    _ScorePage.GetComponent<ScorePage>().StopAllCoroutines();
                    _SlipPage.GetComponent<SlipPage>().StopAllCoroutines();
                    _SlipPage.GetComponent<SlipPage>().ResetSlipPage();
                    _BoosterPage.GetComponent<BoosterPage>().StopAllCoroutines();
                    _SlowPage.GetComponent<SlowPage>().StopAllCoroutines();
                }

                break;
            case 3:
                if (_SlipPage.activeSelf)
                {
                    // Here the slip page is started through Init rather than reset. Every other
                    // case calls ResetSlipPage after stopping it.
                    _SlipPage.GetComponent<SlipPage>().Init();
                    _SlipPage.GetComponent<SlipPage>().StartCoroutine(_SlipPage.GetComponent<SlipPage>().OnSlipTutorial());

                    _TouchPage.GetComponent<TouchPage>().StopAllCoroutines();
                    _ScorePage.GetComponent<ScorePage>().StopAllCoroutines();
                    _OilPage.GetComponent<OilPage>().StopAllCoroutines();
                    _BoosterPage.GetComponent<BoosterPage>().StopAllCoroutines();
                    _SlowPage.GetComponent<SlowPage>().StopAllCoroutines();
                }

                break;
            case 4:
                if (_BoosterPage.activeSelf)
                {
                    _BoosterPage.GetComponent<BoosterPage>().Init();
                    _BoosterPage.GetComponent<BoosterPage>().StartCoroutine(_BoosterPage.GetComponent<BoosterPage>().OnBoosterTutorial());

                    _SlipPage.GetComponent<SlipPage>().StopAllCoroutines();
                    _SlipPage.GetComponent<SlipPage>().ResetSlipPage();
                    _TouchPage.GetComponent<TouchPage>().StopAllCoroutines();
                    _ScorePage.GetComponent<ScorePage>().StopAllCoroutines();
                    _OilPage.GetComponent<OilPage>().StopAllCoroutines();
                    _SlowPage.GetComponent<SlowPage>().StopAllCoroutines();
                }

                break;
            case 5:
                if (_SlowPage.activeSelf)
                {
                    _SlowPage.GetComponent<SlowPage>().Init();
                    _SlowPage.GetComponent<SlowPage>().StartCoroutine(_SlowPage.GetComponent<SlowPage>().OnSlowTutorial());

                    _SlipPage.GetComponent<SlipPage>().StopAllCoroutines();
                    _SlipPage.GetComponent<SlipPage>().ResetSlipPage();
                    _TouchPage.GetComponent<TouchPage>().StopAllCoroutines();
                    _ScorePage.GetComponent<ScorePage>().StopAllCoroutines();
                    _OilPage.GetComponent<OilPage>().StopAllCoroutines();
                    _BoosterPage.GetComponent<BoosterPage>().StopAllCoroutines();
                }

                break;

            default:
                break;
        }
    }

    public override void CloseTutorial() { StartCoroutine(OnExit()); }

    /// <summary>
    /// Same exit as TutorialBase: fade to opaque, hide the content, set the intensity back to 1.0,
    /// fade clear, switch off the tutorial light, wait 0.25 s, then restore the stage light over
    /// the lobby.
    /// </summary>
    public override IEnumerator OnExit()
    {
        while (true)
        {
            _FadePanel.alpha += Time.smoothDeltaTime * 2.0f;
            if (_FadePanel.alpha >= 1.0f) { _FadePanel.alpha = 1.0f; break; }

            yield return null;
        }

        _Scroll.SetActive(false);
        _Upper.SetActive(false);

        _TLight.intensity = 1.0f;

        while (true)
        {
            _FadePanel.alpha -= Time.smoothDeltaTime * 2.0f;
            if (_FadePanel.alpha <= 0.0f)
            {
                _TLight.gameObject.SetActive(false);
                _FadePanel.alpha = 0.0f;
                break;
            }

            yield return null;
        }

        yield return new WaitForSeconds(0.25f);

        if (_CMoving != null)
        {
            _SLight.gameObject.SetActive(true);
        }

        // Sets only the shown flag. Unlike TutorialBasic, it neither clears _IsShowTutorial nor
        // destroys _RootObject.
        MonoSingleton<GameInfoManager>.instance._IsTutorialShow = true;
    }
}
