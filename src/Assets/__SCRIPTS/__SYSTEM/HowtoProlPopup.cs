/*
 * Runs an options popup that switches between a prologue view and a tutorial view using two
 * toggles. Enabling the popup pulses its scale, sets the Android escape state and selects the
 * prologue toggle. The toggle callbacks then instantiate the chosen prefab and destroy the other
 * view's clone, which they find by name. Disabling restores the options-page escape state and
 * stops the looping sound, and ExitPopup clears both toggles and destroys any remaining clone.
 */
using System.Collections;
using UnityEngine;

public class HowtoProlPopup : MonoBehaviour
{
    public GameObject _ProloguePopup;
    public GameObject _TutorialPopup;
    public UIToggle _ProToggle;
    public UIToggle _HowToggle;
    public GameObject _PrologueScreen;

    /// <summary>
    /// Separates the first enable, where the prologue toggle is simply switched on, from every
    /// later enable.
    /// </summary>
    private bool _isFirst = true;

    private static Vector3 _smallScale = new Vector3(1.1f, 1.1f, 1.1f);

    private Vector3 _startScale;
    public Transform _PopupTrans;
    private float _speed = 7;

    private void OnEnable()
    {
        StartCoroutine(OnClickedScale());
        AndroidEscape.instance.CState = CurrentState.OPTION_INFO;

        if (_isFirst)
        {
            _ProToggle.value = true;
            _isFirst = false;
        }
        else
        {
            if (_ProToggle.value == false)
            {
                _ProToggle.value = true;
                return;
            }

            // Reached only when the prologue toggle is already on; setting its value would change
            // nothing, so the view is rebuilt by calling ChangeToggle directly.
            ChangeToggle(_ProToggle);
        }
    }

    private void OnDisable()
    {
        AndroidEscape.instance.CState = CurrentState.OPTION_PAGE;
        SoundManager.instance.StopLoopSound();
    }

    public void ExitPopup()
    {
        _HowToggle.value = false;
        _ProToggle.value = false;

        // Unity adds a "(Clone)" suffix to the names of instantiated copies, so these lookups find
        // the views created by the toggle handlers.
        if (GameObject.Find("TUtorial_Full(Clone)") != null)
        {
            DestroyImmediate(GameObject.Find("TUtorial_Full(Clone)"));
        }

        if (GameObject.Find("Prologue(Clone)") != null)
        {
            DestroyImmediate(GameObject.Find("Prologue(Clone)"));
        }

        gameObject.SetActive(false);
    }

    public void ChangeToggle(UIToggle current)
    {
        // Toggles also report when they are switched off; only the newly selected toggle builds
        // its view.
        if (!current.value)
        {
            return;
        }

        // Chooses the view from the toggle's GameObject name.
        switch (current.name)
        {
            case "PrologueBtn_2":
            {
                _PrologueScreen.SetActive(true);
                GameObject temp_Obj = Instantiate(_ProloguePopup);
                temp_Obj.transform.localPosition = new Vector3(-31.07f, 0, 0.0f);

                if (GameObject.Find("TUtorial_Full(Clone)") != null)
                {
                    GameObject temp = GameObject.Find("TUtorial_Full(Clone)");
                    DestroyImmediate(temp);
                }

                break;
            }
            case "HowToBtn_2":
            {
                _PrologueScreen.SetActive(false);

                GameObject temp_Obj = Instantiate(_TutorialPopup);
                temp_Obj.transform.localPosition = new Vector3(0, 0, 0.0f);
                if (GameObject.Find("Prologue(Clone)") != null)
                {
                    GameObject temp = GameObject.Find("Prologue(Clone)");
                    DestroyImmediate(temp);
                }

                break;
            }
        }
    }

    public void OnChangeToggle()
    {
        // Handles toggles the same way as ChangeToggle, but reads the toggle from NGUI's
        // UIToggle.current, which is set while a toggle callback runs.
        UIToggle current = UIToggle.current;
        if (!current.value)
        {
            return;
        }

        switch (current.name)
        {
            case "PrologueBtn_2":
            {
                _PrologueScreen.SetActive(true);
                GameObject temp_Obj = Instantiate(_ProloguePopup);
                temp_Obj.transform.localPosition = new Vector3(-31.07f, 0, 0.0f);

                if (GameObject.Find("TUtorial_Full(Clone)") != null)
                {
                    GameObject temp = GameObject.Find("TUtorial_Full(Clone)");
                    DestroyImmediate(temp);
                }

                break;
            }
            case "HowToBtn_2":
            {
                _PrologueScreen.SetActive(false);

                GameObject temp_Obj = Instantiate(_TutorialPopup);
                temp_Obj.transform.localPosition = new Vector3(0, 0, 0.0f);
                if (GameObject.Find("Prologue(Clone)") != null)
                {
                    GameObject temp = GameObject.Find("Prologue(Clone)");
                    DestroyImmediate(temp);
                }

                break;
            }
        }
    }

    /// <summary>
    /// Scales the popup up to 1.1 and back to its starting scale in two spring-eased phases. Each
    /// phase advances fs by unscaled time multiplied by 7, so it lasts about 1/7 second even when
    /// the time scale is 0. The final assignment sets the starting scale exactly.
    /// </summary>
    private IEnumerator OnClickedScale()
    {
        _startScale = _PopupTrans.localScale;
        float fs = 0;

        while (fs < 1)
        {
            fs += Time.unscaledDeltaTime * _speed;
            _PopupTrans.localScale = NGUIMath.SpringLerp(_startScale, _smallScale, 8, fs);

            yield return null;
        }

        fs = 0;

        while (fs < 1)
        {
            fs += Time.unscaledDeltaTime * _speed;
            _PopupTrans.localScale = NGUIMath.SpringLerp(_smallScale, _startScale, 8, fs);

            yield return null;
        }
        _PopupTrans.localScale = _startScale;
    }
}
