/*
 * Fills one row of the language list: sets the display name, highlights the row when its language
 * is the selected one, and picks a bitmap font for that name. Clicking the row stores its language
 * as the pending choice in UILanguageView and asks that view to rebuild its rows, where IsFirst is
 * then false so the highlight follows the clicked language.
 */
using UnityEngine;
using System.Text;

public class LanguageItem : MonoBehaviour 
{
    public UILabel _name;
    private LANGUAGE _Lang;

    public GameObject _Checking = null;

    public LanguageToggle _LangToggle = null;

    public ITEM_INFO _itemInfo { get; private set; }
    private StringBuilder _sb = new StringBuilder();

    /// <summary>
    /// Highlight color RGB (0, 115, 223) out of 255 at full opacity.
    /// </summary>
    private static Color Sel_Color = new Color(0.0f/255.0f, 115.0f/255.0f, 223.0f/255.0f, 255.0f/255.0f);

    public UIButtonClick _UIBtnClick = null;

    public void Init(ITEM_INFO info, bool IsFirst)
    {
        _itemInfo = info;

        _sb.Length = 0;
        _sb.AppendFormat("{0}", _itemInfo._name);
        _name.text = _sb.ToString();
        _Lang = _itemInfo._Lang;
        _LangToggle._language = _itemInfo._Lang;

        // On the first fill the saved language in GameInfoManager decides the highlight; after a
        // click the pending _TempLangauge in UILanguageView does.
        if (IsFirst)
        {
            if (MonoSingleton<GameInfoManager>.instance._Language == _itemInfo._Lang)
            {
                _name.color = Sel_Color;
                _Checking.SetActive(true);
            }
            else
            {
                _name.color = Color.black;
                _Checking.SetActive(false);
            }
        }
        else
        {
            if (MonoSingleton<UILanguageView>.instance._TempLangauge == _itemInfo._Lang)
            {
                _name.color = Sel_Color;
                _Checking.SetActive(true);
            }
            else
            {
                _name.color = Color.black;
                _Checking.SetActive(false);
            }
        }

        // KOR and DEFULT use Namsan, RUS NotoSansBold, CHI, ZHO and JPN their NotoSansCJK
        // variants, the rest CurseCasual; an unlisted value keeps the label's current font.
        switch( _itemInfo._Lang )
        {
            case LANGUAGE.DEFULT:
                _name.bitmapFont = MonoSingleton<GameDataManager>.instance.Namsan;
                break;

            case LANGUAGE.KOR:
                _name.bitmapFont = MonoSingleton<GameDataManager>.instance.Namsan;
                break;

            case LANGUAGE.ENG:
                _name.bitmapFont = MonoSingleton<GameDataManager>.instance.CurseCasual;
                break;

            case LANGUAGE.CHI:
                _name.bitmapFont = MonoSingleton<GameDataManager>.instance.NotoSansCJKtc;
                break;

            case LANGUAGE.ZHO:
                _name.bitmapFont = MonoSingleton<GameDataManager>.instance.NotoSansCJKsc;
                break;

            case LANGUAGE.ITA:
                _name.bitmapFont = MonoSingleton<GameDataManager>.instance.CurseCasual;
                break;

            case LANGUAGE.SPA:
                _name.bitmapFont = MonoSingleton<GameDataManager>.instance.CurseCasual;
                break;

            case LANGUAGE.POR:
                _name.bitmapFont = MonoSingleton<GameDataManager>.instance.CurseCasual;
                break;

            case LANGUAGE.RUS:
                _name.bitmapFont = MonoSingleton<GameDataManager>.instance.NotoSansBold;
                break;

            case LANGUAGE.IND:
                _name.bitmapFont = MonoSingleton<GameDataManager>.instance.CurseCasual;
                break;

            case LANGUAGE.JPN:
                _name.bitmapFont = MonoSingleton<GameDataManager>.instance.NotoSansCJKjp;
                break;

            case LANGUAGE.FRM:
                _name.bitmapFont = MonoSingleton<GameDataManager>.instance.CurseCasual;
                break;

            case LANGUAGE.GMH:
                _name.bitmapFont = MonoSingleton<GameDataManager>.instance.CurseCasual;
                break;

            default:
            break;
        }
    }   

    /// <summary>
    /// Passes this row's name to GameInfoManager.DelRankData, then refreshes UIRanking.
    /// </summary>
    public void DelRank()
    {
        MonoSingleton<GameInfoManager>.instance.DelRankData( _itemInfo._name );
        MonoSingleton<UIRanking>.instance.RefreshInfo();
    }
    
    public void ClickBtn()
    {
        // _Lang is copied from the item in Init, so Init must run before a click.
        MonoSingleton<UILanguageView>.instance._TempLangauge = _Lang;
        MonoSingleton<UILanguageView>.instance.RefreshInfo();
    }
}
