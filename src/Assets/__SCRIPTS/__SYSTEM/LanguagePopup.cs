/*
 * Drives the language selection popup. On enable it sets the Android escape state and localizes
 * the title and button labels. ResetChecking marks the language currently applied with a check
 * mark and highlight color, and centers the list on that entry. Cancel and Change both snap the
 * SpringPanel to an x position chosen from the language pending in UILanguageView, then hide the
 * popup. Only Change saves that language to the local database and applies it to GameInfoManager.
 */
using System.Collections.Generic;
using UnityEngine;

public class LanguagePopup : MonoBehaviour
{
    public List<GameObject> _CheckList;
    public List<UILabel> _LabelList;
    /// <summary>
    /// Highlight color for the selected language's label; the other labels are black.
    /// </summary>
    private static Color Sel_Color = new Color(0f, 0.45f, 0.874f, 1f);
    public List<CheckAnimation> _CheckMark;

    public UILabel _TitleTxt;
    public UILabel _CancelBtnTxt;
    public UILabel _ChangeBtnTxt;
    public UICenterOnChild _CenterC;
    public UILanguageView _LangUI;
    public SpringPanel temp_Sp;

    private void OnEnable()
    {
        AndroidEscape.instance.CState = CurrentState.OPTION_LANGUAGE;

        // The numbers are text ids that SetTextLanguage uses to fill each label with localized
        // text.
        GameDataManager.instance.SetTextLanguage(_TitleTxt, 400);
        GameDataManager.instance.SetTextLanguage(_CancelBtnTxt, 707);
        GameDataManager.instance.SetTextLanguage(_ChangeBtnTxt, 708);
    }

    /// <summary>
    /// Clears every check mark and label color first, then marks the entry for GameInfoManager's
    /// current language. Entries follow a fixed index order: KOR 0, ENG 1, CHI 2, ZHO 3, ITA 4, SPA
    /// 5, POR 6, RUS 7, IND 8, JPN 9, FRM 10, GMH 11. Both lists therefore need at least 12 items,
    /// and DEFULT leaves nothing marked.
    /// </summary>
    public void ResetChecking()
    {
        for (int i = 0; i < _CheckList.Count; i++)
        {
            _CheckList[i].SetActive(false);
        }

        for (int i = 0; i < _LabelList.Count; i++)
        {
            _LabelList[i].color = Color.black;
        }

        switch (GameInfoManager.instance._Language)
        {
            // With no language chosen, every entry stays cleared and the list is not centered.
            case LANGUAGE.DEFULT:
                break;

            case LANGUAGE.KOR:
                _CheckList[0].SetActive(true);
                _LabelList[0].color = Sel_Color;
                // Centers the scroll list on the check mark's parent object.
                _CenterC.CenterOn(_CheckList[0].transform.parent);
                break;
            case LANGUAGE.ENG:
                _CheckList[1].SetActive(true);
                _LabelList[1].color = Sel_Color;
                _CenterC.CenterOn(_CheckList[1].transform.parent);
                break;
            case LANGUAGE.CHI:
                _CheckList[2].SetActive(true);
                _LabelList[2].color = Sel_Color;
                _CenterC.CenterOn(_CheckList[2].transform.parent);
                break;

            case LANGUAGE.ZHO:
                _CheckList[3].SetActive(true);
                _LabelList[3].color = Sel_Color;
                _CenterC.CenterOn(_CheckList[3].transform.parent);

                break;

            case LANGUAGE.ITA:
                _CheckList[4].SetActive(true);
                _LabelList[4].color = Sel_Color;
                _CenterC.CenterOn(_CheckList[4].transform.parent);
                break;

            case LANGUAGE.SPA:
                _CheckList[5].SetActive(true);
                _LabelList[5].color = Sel_Color;
                _CenterC.CenterOn(_CheckList[5].transform.parent);

                break;
            case LANGUAGE.POR:

                _CheckList[6].SetActive(true);
                _LabelList[6].color = Sel_Color;
                _CenterC.CenterOn(_CheckList[6].transform.parent);

                break;
            case LANGUAGE.RUS:
                _CheckList[7].SetActive(true);
                _LabelList[7].color = Sel_Color;
                _CenterC.CenterOn(_CheckList[7].transform.parent);

                break;
            case LANGUAGE.IND:
                _CheckList[8].SetActive(true);
                _LabelList[8].color = Sel_Color;
                _CenterC.CenterOn(_CheckList[8].transform.parent);

                break;
            case LANGUAGE.JPN:
                _CheckList[9].SetActive(true);
                _LabelList[9].color = Sel_Color;
                _CenterC.CenterOn(_CheckList[9].transform.parent);
                break;
            case LANGUAGE.FRM:
                _CheckList[10].SetActive(true);
                _LabelList[10].color = Sel_Color;
                _CenterC.CenterOn(_CheckList[10].transform.parent);
                break;

            case LANGUAGE.GMH:
                _CheckList[11].SetActive(true);
                _LabelList[11].color = Sel_Color;
                _CenterC.CenterOn(_CheckList[11].transform.parent);
                break;
        }
    }

    void OnDisable()
    {
        AndroidEscape.instance.CState = CurrentState.OPTION_PAGE;
    }

    /// <summary>
    /// Clears every check mark and resets every label to black, so no entry appears selected.
    /// </summary>
    public void SelectLanguage(GameObject obj)
    {
        for (int i = 0; i < _CheckList.Count; i++)
        {
            _CheckList[i].SetActive(false);
        }
        for (int i = 0; i < _LabelList.Count; i++)
        {
            _LabelList[i].color = Color.black;
        }
    }

    /// <summary>
    /// Closes without saving: the language pending in UILanguageView only sets where the
    /// SpringPanel snaps, and GameInfoManager keeps its current language.
    /// </summary>
    public void CancelBtn()
    {
        temp_Sp._isForce = true;
        // Maps the pending language to an x position: DEFULT 0, KOR 1, ENG and CHI 15, ZHO 44, ITA
        // 142, SPA 240, POR 338, RUS 436, and 661 for each of IND, JPN, FRM and GMH.
        switch (UILanguageView.instance._TempLangauge)
        {
            case LANGUAGE.DEFULT:
                temp_Sp._posX = 0;
                break;

            case LANGUAGE.KOR:
                temp_Sp._posX = 1;
                break;

            case LANGUAGE.ENG:
                temp_Sp._posX = 15;
                break;
            case LANGUAGE.CHI:
                temp_Sp._posX = 15;
                break;
            case LANGUAGE.ZHO:
                temp_Sp._posX = 44;
                break;
            case LANGUAGE.ITA:
                temp_Sp._posX = 142;
                break;
            case LANGUAGE.SPA:
                temp_Sp._posX = 240;
                break;
            case LANGUAGE.POR:
                temp_Sp._posX = 338;
                break;
            case LANGUAGE.RUS:
                temp_Sp._posX = 436;
                break;
            case LANGUAGE.IND:
                temp_Sp._posX = 661;
                break;
            case LANGUAGE.JPN:
                temp_Sp._posX = 661;
                break;
            case LANGUAGE.FRM:
                temp_Sp._posX = 661;
                break;

            case LANGUAGE.GMH:
                temp_Sp._posX = 661;
                break;
        }
        // Disabling the popup runs OnDisable, which sets the Android escape state back to the
        // options page.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Uses the same snap positions as CancelBtn, then commits the pending language.
    /// </summary>
    public void ChangeBtn()
    {
        temp_Sp._isForce = true;
        switch (UILanguageView.instance._TempLangauge)
        {
            case LANGUAGE.DEFULT:
                temp_Sp._posX = 0;
                break;

            case LANGUAGE.KOR:
                temp_Sp._posX = 1;
                break;

            case LANGUAGE.ENG:
                temp_Sp._posX = 15;
                break;
            case LANGUAGE.CHI:
                temp_Sp._posX = 15;
                break;
            case LANGUAGE.ZHO:
                temp_Sp._posX = 44;
                break;
            case LANGUAGE.ITA:
                temp_Sp._posX = 142;
                break;
            case LANGUAGE.SPA:
                temp_Sp._posX = 240;
                break;
            case LANGUAGE.POR:
                temp_Sp._posX = 338;
                break;
            case LANGUAGE.RUS:
                temp_Sp._posX = 436;
                break;
            case LANGUAGE.IND:
                temp_Sp._posX = 661;
                break;
            case LANGUAGE.JPN:
                temp_Sp._posX = 661;
                break;
            case LANGUAGE.FRM:
                temp_Sp._posX = 661;
                break;

            case LANGUAGE.GMH:
                temp_Sp._posX = 661;
                break;
        }

        // Saved as its integer enum value before it is applied, so the stored value matches the
        // language now in use.
        LocalDatabase.instance.SetIsLanguage((int)UILanguageView.instance._TempLangauge);
        GameInfoManager.instance._Language = UILanguageView.instance._TempLangauge;
        gameObject.SetActive(false);
    }
}
