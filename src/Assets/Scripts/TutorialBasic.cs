/*
 * Three-page version of the tutorial. It localizes three page labels, unlocks an achievement when
 * opened, and drives only the touch, score and oil pages. It keeps TutorialBase's order of fade,
 * page tracking and exit. On exit it also clears GameInfoManager's _IsShowTutorial and destroys
 * _RootObject once the fade ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialBasic : TutorialBase
{
    public UILabel _PageOneTxt;
    public UILabel _PageTwoTxt;
    public UILabel _PageThreeTxt;

    public override void Start()
    {
        // Text ids 200 to 202 fill the three page labels through GameDataManager.
        MonoSingleton<GameDataManager>.instance.SetTextLanguage(_PageOneTxt, 200);
        MonoSingleton<GameDataManager>.instance.SetTextLanguage(_PageTwoTxt, 201);
        MonoSingleton<GameDataManager>.instance.SetTextLanguage(_PageThreeTxt, 202);

        // Unlike the base class, the popup branch here does not switch _TLight on.
        if (!_IsPopup) { StartCoroutine(OnFade()); }
        else
        {
            _IsReady = true;
            _Scroll.SetActive(true);
            _Upper.SetActive(true);
        }

        GameObject temp_lobj = GameObject.Find("Lobby");
        if (temp_lobj != null) { _CMoving = temp_lobj.GetComponent<CameraMoving>(); }

        GameObject temp_sl = GameObject.Find("StageLight");
        if (temp_sl != null)
        { _SLight = temp_sl.GetComponent<Light>(); }

        // Over the lobby the stage light is swapped for the tutorial light; elsewhere the stage
        // light is switched on.
        if (_CMoving != null)
        {
            if (_SLight != null)
            {
                _SLight.gameObject.SetActive(false);
                _TLight.gameObject.SetActive(true);
            }
        }
        else if (_SLight != null) { _SLight.gameObject.SetActive(true); }

        // Unlocks the achievement through GPGSManager only while the user's achievement_achi_01
        // flag is false.
        if (!MonoSingleton<UserDataManager>.instance._UserInfo.achievement_achi_01)
        { MonoSingleton<GPGSManager>.instance.UnlockAchievement("ACHIEVEMENT_ID_PLACEHOLDER"); }
    }

    /// <summary>
    /// Same timing as TutorialBase.OnFade: a 0.5 s wait, a fade in at 2 alpha per second, the
    /// content shown, a fade out, then the intensity set.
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

        if (_CMoving != null)
        { _TLight.intensity = 1.2f; }
        else { _TLight.intensity = 1.0f; }
    }

    /// <summary>
    /// Same page tracking as the base class: idle until ready, page 0 forced first, then a restart
    /// only on a change of page.
    /// </summary>
    public override void Update()
    {
        if (!_IsReady) { return; }

        if (_PreIndex == -1)
        {
            SetPageCheck(0);
            _PreIndex = 0;
        }
        else if (_UICOC.centeredObject != null)
        {
            _CurIndex = _UICOC.centeredObject.GetComponent<TutorialPage>()._Page;

            if (_PreIndex != _CurIndex)
            {
                SetPageCheck(_CurIndex);
                _PreIndex = _CurIndex;
            }
        }
    }

    /// <summary>
    /// Only pages 0 to 2 exist here, so only the touch, score and oil demos are started or stopped.
    /// Any other index changes just the indicators.
    /// </summary>
    public override void SetPageCheck(int index)
    {
        for (int i = 0; i < _PageCheck.Count; i++)
        {
            if (i == index) { _PageCheck[i].spriteName = "img_page_sele"; }
            else { _PageCheck[i].spriteName = "img_page_nor"; }
        }

        switch (index)
        {
            case 0:
                if (_TouchPage.activeSelf)
                {
                    _TouchPage.GetComponent<TouchPage>().Init();
                    _TouchPage.GetComponent<TouchPage>().StartCoroutine(_TouchPage.GetComponent<TouchPage>().OnTouchTutorial());

                    _ScorePage.GetComponent<ScorePage>().StopAllCoroutines();
                    _OilPage.GetComponent<OilPage>().StopAllCoroutines();
                }

                break;
            case 1:
                if (_ScorePage.activeSelf)
                {
                    _ScorePage.GetComponent<ScorePage>().Init();
                    _ScorePage.GetComponent<ScorePage>().StartCoroutine(_ScorePage.GetComponent<ScorePage>().OnScoreTutorial());

                    _TouchPage.GetComponent<TouchPage>().StopAllCoroutines();
                    _OilPage.GetComponent<OilPage>().StopAllCoroutines();
                }

                break;
            case 2:
                if (_OilPage.activeSelf)
                {
                    _OilPage.GetComponent<OilPage>().Init();
                    _OilPage.GetComponent<OilPage>().StartCoroutine(_OilPage.GetComponent<OilPage>().OnOilTutorial());

                    _TouchPage.GetComponent<TouchPage>().StopAllCoroutines();
                    _ScorePage.GetComponent<ScorePage>().StopAllCoroutines();
                }

                break;

            default:
                break;
        }
    }

    public override void CloseTutorial() { StartCoroutine(OnExit()); }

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
                // Over the lobby the stage light comes back at the end of the fade, before the
                // 0.25 s pause.
                if(_CMoving != null)
                {
                    _SLight.gameObject.SetActive(true);
                }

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

        MonoSingleton<GameInfoManager>.instance._IsTutorialShow = true;
        // Besides setting _IsTutorialShow, this clears _IsShowTutorial. It then destroys
        // _RootObject immediately, which removes the tutorial's objects at the close of the exit.
        MonoSingleton<GameInfoManager>.instance._IsShowTutorial = false;
        DestroyImmediate(_RootObject);
    }
}
