/*
 * Shared controller for a paged tutorial built on NGUI. It fades the screen through _FadePanel,
 * shows the scroll and header, tracks which page the center-on-child component has centered, and
 * starts that page's demo coroutine while stopping the others. Start begins OnFade unless the
 * tutorial is a popup, and it looks up the lobby camera and the stage light that decide the light
 * intensity and what gets switched back on at exit. Update does nothing until _IsReady is set,
 * then passes page changes to SetPageCheck. CloseTutorial runs OnExit, which fades out and flags
 * GameInfoManager that the tutorial was shown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialBase : MonoBehaviour
{
    /// <summary>
    /// -1 means no page has been chosen yet; Update then forces page 0.
    /// </summary>
    protected int _PreIndex = -1;
    public bool _IsPopup;

    public UICenterOnChild _UICOC;
    public List<UISprite> _PageCheck;

    public GameObject _TouchPage;
    public GameObject _ScorePage;
    public GameObject _OilPage;
    public GameObject _SlipPage;
    public GameObject _BoosterPage;
    public GameObject _SlowPage;

    protected int _CurIndex;
    public GameObject _RootObject;

    public CameraMoving _CMoving;

    public Light _TLight;
    public Light _SLight;

    public UIPanel _FadePanel;
    public GameObject _Scroll;
    public GameObject _Upper;
    protected bool _IsReady;

    //=============== Function ==============//

    public virtual void Start()
    {
        // In popup mode the content shows at once, with no fade.
        if (!_IsPopup) { StartCoroutine(OnFade()); }
        else
        {
            _TLight.gameObject.SetActive(true);
            _IsReady = true;
            _Scroll.SetActive(true);
            _Upper.SetActive(true);
        }

        // These lookups run after OnFade has started. OnFade reads _CMoving only after its 0.5 s
        // wait and both fades, so by then the lookup is done.
        GameObject temp_lobj = GameObject.Find("Lobby");
        if (temp_lobj != null) { _CMoving = temp_lobj.GetComponent<CameraMoving>(); }

        GameObject temp_sl = GameObject.Find("StageLight");
        if (temp_sl != null)
        { _SLight = temp_sl.GetComponent<Light>(); }

        // When the lobby is present the stage light is left as it is; without the lobby the stage
        // light is switched on.
        if (_CMoving != null)
        {
        }
        else if (_SLight != null) { _SLight.gameObject.SetActive(true); }
    }

    /// <summary>
    /// Panel alpha rises at 2 per second, so each fade lasts about 0.5 s. The content is switched
    /// on while the panel is fully opaque.
    /// </summary>
    public virtual IEnumerator OnFade()
    {
        _TLight.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.5f);

        while (true)
        {
            _FadePanel.alpha += Time.smoothDeltaTime * 2.0f;
            // Clamped to 1 because the last step usually overshoots.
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

        // The tutorial light is brighter when the tutorial is opened over the lobby.
        if (_CMoving != null)
        { _TLight.intensity = 1.2f; }
        else { _TLight.intensity = 1.0f; }
    }

    public virtual void Update()
    {
        if (!_IsReady) { return; }

        // On the first ready frame page 0 is selected before any centered object is read.
        if (_PreIndex == -1)
        {
            SetPageCheck(0);
            _PreIndex = 0;
        }
        else if (_UICOC.centeredObject != null)
        {
            // Every centered child must carry a TutorialPage; its _Page is the index passed to
            // SetPageCheck.
            _CurIndex = _UICOC.centeredObject.GetComponent<TutorialPage>()._Page;

            // Demos restart only when the page changes, not on every frame.
            if (_PreIndex != _CurIndex)
            {
                SetPageCheck(_CurIndex);
                _PreIndex = _CurIndex;
            }
        }
    }

    public virtual void SetPageCheck(int index)
    {
        // The indicator at the chosen index gets the selected sprite and all others get the normal
        // one. An index past the end of the list leaves every indicator normal.
        for (int i = 0; i < _PageCheck.Count; i++)
        {
            if (i == index) { _PageCheck[i].spriteName = "img_page_sele"; }
            else { _PageCheck[i].spriteName = "img_page_nor"; }
        }

        // A case runs only if that page object is active. It calls the page's Init, starts the
        // demo on that page's own component, then stops the coroutines of every other page.
        // SlipPage also gets ResetSlipPage whenever another page is chosen. Each page object must
        // carry its matching component. An index outside 0 to 5 changes only the indicators.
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

    /// <summary>
    /// OnExit runs as a coroutine on this component.
    /// </summary>
    public virtual void CloseTutorial() { StartCoroutine(OnExit()); }
    
    public virtual IEnumerator OnExit()
    {
        while (true)
        {
            _FadePanel.alpha += Time.smoothDeltaTime * 2.0f;
            if (_FadePanel.alpha >= 1.0f) { _FadePanel.alpha = 1.0f; break; }

            yield return null;
        }

        // Hidden while the panel is opaque, so the change is not seen.
        _Scroll.SetActive(false);
        _Upper.SetActive(false);

        _TLight.intensity = 1.0f;

        while (true)
        {
            _FadePanel.alpha -= Time.smoothDeltaTime * 2.0f;
            if (_FadePanel.alpha <= 0.0f)
            {
                // The tutorial light goes off only once the panel is clear again.
                _TLight.gameObject.SetActive(false);
                _FadePanel.alpha = 0.0f;
                break;
            }

            yield return null;
        }

        yield return new WaitForSeconds(0.25f);

        // Expects _SLight to be set whenever the lobby was found.
        if (_CMoving != null)
        {
            _SLight.gameObject.SetActive(true);
        }

        // Marks the tutorial as shown in the shared game state; no objects are removed here.
        MonoSingleton<GameInfoManager>.instance._IsTutorialShow = true;
    }
}
