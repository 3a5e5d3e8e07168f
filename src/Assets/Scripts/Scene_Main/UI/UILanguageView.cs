/*
 * Singleton popup listing twelve selectable languages through a CUIListView, which gets the row
 * count and each row's contents from the two callbacks wired in Awake. Every activation rebuilds
 * the list, focuses the saved language and plays a short scale pulse. Row clicks call RefreshInfo,
 * which rebuilds without refocusing and makes rows highlight the pending _TempLangauge instead of
 * the saved language.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class UILanguageView : MonoSingleton<UILanguageView>
{

    /// <summary>
    /// Pending choice written by LanguageItem.ClickBtn; rows compare against it once _IsFirst is
    /// false.
    /// </summary>
    public LANGUAGE _TempLangauge;

    public SpringPanel _Springpanel = null;

    public GameObject _popup;

    private static Vector3 _smallScale = new Vector3(1.1f, 1.1f, 1.1f);
    private Vector3 _startScale;

    public CUIListView _listView = null;
    public UIInput _name;

    private List<ITEM_INFO> _ItemInfo = new List<ITEM_INFO>();

    public Transform _PopupTrans;

    /// <summary>
    /// True means rows highlight the saved language; only RefreshInfo sets it false, and Awake,
    /// Open, OnEnable and OnDisable set it back to true.
    /// </summary>
    private bool _IsFirst = true;
    private float _speed = 7.0f;

    protected override void Awake()
    {
        base.Awake();
        // Callbacks are assigned before _listView.Init and before this class's Init, which
        // refreshes the list.
        _listView.OnGetItemCount = OnGetItemCount;
        _listView.OnUpdateItem = OnUpdateItem;
        _listView.Init();

        _IsFirst = true;
        _popup.SetActive(true);
        Init();
    }

    public int OnGetItemCount()
    {
        return _ItemInfo.Count;
    }

    public void OnUpdateItem(int index, GameObject item)
    {
        item.GetComponent<LanguageItem>().Init(_ItemInfo[index], _IsFirst);
    }

    public void Open()
    {
        _IsFirst = true;
        _popup.SetActive(true);
        Init();
    }

    public void OnEnable()
    {
        StartCoroutine(OnClickedScale());

        _IsFirst = true;
        _popup.SetActive(true);
        Init();
    }

    public override void OnDisable()
    {
        _IsFirst = true;
    }

    private void Init()
    {
        _ItemInfo.Clear();

        // Keys are the names shown on the rows, each written in its own language; Add throws on a
        // repeated key, so every name must stay distinct.
        Dictionary< string, LANGUAGE> cData = new Dictionary<string, LANGUAGE>();
        cData.Add( "한국어",  LANGUAGE.KOR );
        cData.Add( "English", LANGUAGE.ENG );
        cData.Add( "中國語(繁體)", LANGUAGE.CHI );
        cData.Add( "中国语(简体)", LANGUAGE.ZHO );
        
        cData.Add( "Italiano", LANGUAGE.ITA );
        cData.Add( "Español", LANGUAGE.SPA );
        cData.Add( "Portugues", LANGUAGE.POR );
        
        cData.Add( "Русский", LANGUAGE.RUS );
        cData.Add( "Indonesia", LANGUAGE.IND );

        cData.Add("日本語", LANGUAGE.JPN);
        cData.Add("Français", LANGUAGE.FRM);
        cData.Add("Deutsch", LANGUAGE.GMH);

        // Rows follow the dictionary's key enumeration, and each row's language is looked up by
        // its name.
        IEnumerator iter = cData.Keys.GetEnumerator();

        while (iter.MoveNext())
        {
            ITEM_INFO info = new ITEM_INFO();
            info._name = (string)iter.Current;
            info._Lang = cData[ info._name ];
            _ItemInfo.Add(info);
        }
    
        // The focused row is the saved language's numeric value minus one; a value of 3 focuses
        // index 2.
        _listView.SetFocus( (int)MonoSingleton<GameInfoManager>.instance._Language -1 );
        _listView.Refresh();   
    }

    public void RefreshInfo()
    {
        // Set before the rows are refilled so OnUpdateItem passes false and rows highlight
        // _TempLangauge.
        _IsFirst = false;
        _ItemInfo.Clear();

        Dictionary<string, LANGUAGE> cData = new Dictionary<string, LANGUAGE>();
        cData.Add( "한국어",  LANGUAGE.KOR );
        cData.Add( "English", LANGUAGE.ENG );
        cData.Add( "中國語(繁體)", LANGUAGE.CHI );
        cData.Add( "中国语(简体)", LANGUAGE.ZHO );

        cData.Add( "Italiano", LANGUAGE.ITA );
        cData.Add( "Español", LANGUAGE.SPA );
        cData.Add( "Portugues", LANGUAGE.POR );

        cData.Add( "Русский", LANGUAGE.RUS );
        cData.Add( "Indonesia", LANGUAGE.IND );

        cData.Add("日本語", LANGUAGE.JPN);
        cData.Add("Français", LANGUAGE.FRM);
        cData.Add("Deutsch", LANGUAGE.GMH);

        IEnumerator iter = cData.Keys.GetEnumerator();

        while (iter.MoveNext())
        {
            ITEM_INFO info = new ITEM_INFO();
            info._name = (string)iter.Current;
            info._Lang = cData[ info._name ];
            _ItemInfo.Add(info);
        }

        _listView.Refresh();  
    }

    public void ClickBtn( LANGUAGE temp_lang )
    {
    }

    public void RankUIActive()
    {
        if (_popup.activeSelf == false)
        {
            Open();
        }
    }

    void Close(string param)
    {
        _popup.SetActive(false);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    IEnumerator OnClickedScale()
    {
        // Unscaled time keeps the pulse running when Time.timeScale is zero; the scale springs up
        // to 1.1 and back, each half taking about a seventh of a second, then snaps to the
        // starting scale.
        _startScale = _PopupTrans.localScale;

        float fs = 0f;
        while (fs < 1f)
        {
            fs += Time.unscaledDeltaTime * _speed;
            _PopupTrans.localScale = NGUIMath.SpringLerp(this._startScale, UILanguageView._smallScale, 8f, fs);
            yield return null;
        }

        fs = 0f;
        while (fs < 1f)
        {
            fs += Time.unscaledDeltaTime * _speed;
            _PopupTrans.localScale = NGUIMath.SpringLerp(UILanguageView._smallScale, this._startScale, 8f, fs);
            yield return null;
        }
        _PopupTrans.localScale = this._startScale;
    }
}
