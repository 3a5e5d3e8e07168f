/*
 * Holds the game's data tables as public int-keyed dictionaries, and adds a shared random source,
 * a scene-wide message broadcast and a set of label localisation helpers. Apart from
 * _GameTextData, which the text methods read, no code here fills or reads the tables. Each text
 * method maps the current GameInfoManager language to a font and to a column from 0 to 12 in a
 * _GameTextData row. It then resizes the label from a font size cached on first use and writes the
 * text. Init must run before any SetTextLanguage call, because until then the UIFont fields are
 * null and get assigned to labels as null.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Like every row type below, this is a struct, so a dictionary indexer hands back a copy, and
/// changing a field means writing the whole value back, as in data = dict[k]; data._index = 1;
/// dict[k] = data.
/// </summary>
public struct CarTypeData
{
    public int _index { get; set; }
    public string _typename { get; set; }
    public List<int> _probabilityList { get; set; }
}

/// <summary>
/// Has the same shape as CarPassiveProbData, but the two are distinct types kept in the separate
/// dictionaries _CarPassivedata and _CarPassiveProbdata.
/// </summary>
public struct CarPassiveData
{	
	public int _index { get; set; }
	public string _name { get; set; }
	public List<int> _probabilityList { get; set; }
}

public struct CarPassiveProbData
{	
	public int _index { get; set; }
	public string _name { get; set; }
	public List<int> _probabilityList { get; set; }
}

/// <summary>
/// One row per stage, with only int fields; nothing in this class resolves the index-named fields
/// against the other tables.
/// </summary>
public struct StageData
{
    public int _index { get; set; }
    public int _stagenum { get; set; }
    public int _mapindex { get; set; }
    public int _objectCntindex { get; set; }
    public int _cartypeindex { get; set; }
    public int _carpassive { get; set; }
    public int _itemprob { get; set; }
	public int _oilprob { get; set; }
    public int _obstacleindex { get; set; }
    public int _blanktypeindex { get; set; }
    public int _blankprob { get; set; }
	public int _oilamount { get; set; }
	public int _playtime { get; set; }
	public int _goalscore { get; set; }
	public int _ambulanceprob { get; set; }
	public int _carspeed { get; set; }
	public int _stagetype { get; set; }
	public int _KeyMoney { get; set; }
}

/// <summary>
/// Each entry of _weightList pairs a map number with an integer weight.
/// </summary>
public struct BlockProb
{
    public int _index { get; set; }
    public int _num { get; set; }
    public List<mapweight> _weightList { get; set; }
}

/// <summary>
/// blockweight and objectweight below have the same two-int shape with different field names;
/// neither is a value type of any dictionary in this class.
/// </summary>
public struct mapweight
{
    public int _mapnum { get; set; }
    public int _weight { get; set; }
}

public struct blockweight
{
    public int _blocknum { get; set; }
    public int _weight { get; set; }
}

public struct objectweight
{
    public int _objectnum { get; set; }
    public int _weight { get; set; }
}

public struct MapINPerClass
{
    public string _name { get; set; }
    public int _mapIndex { get; set; }
}

public struct ObstacleData
{
    public int _index { get; set; }
    public int _num { get; set; }
    public List<int> _weightList { get; set; }
}

/// <summary>
/// ItempropData and OilpropData have the same shape and live in _ItempropData and _OilpropData.
/// </summary>
public struct ItempropData
{
    public int _index { get; set; }
    public List<int> _weightList { get; set; }
}

public struct OilpropData
{
	public int _index { get; set; }
	public List<int> _weightList { get; set; }
}

public struct StageMapPosData
{
    public int _index { get; set; }
    public float _progressvalue { get; set; }
}

/// <summary>
/// Carries two fixed text columns, whereas the loading-tip dictionaries in GameDataManager store
/// GameTextData rows instead.
/// </summary>
public struct LoadingTipData
{
	public int _index { get; set; }
	public string _texteng { get; set; }
	public string _textkor { get; set; }
}

public struct StartGameTextData
{
	public int _index { get; set; }
	public string _texteng { get; set; }
	public string _textkor { get; set; }
}

/// <summary>
/// The text methods index _LTexts by language column 0 to 12, so a row read under every language
/// needs at least 13 entries, or the lookup throws ArgumentOutOfRangeException.
/// </summary>
public struct GameTextData
{
    public int _index { get; set; }
    public List<string> _LTexts { get; set; }
}

public struct InfiniteModeData
{
    public int _index { get; set; }
    public int _stagenum { get; set; }
}

/// <summary>
/// Shared by the six skill dictionaries, one per skill, each keyed by an int.
/// </summary>
public struct SkillData
{
    public int _index { get; set; }
    public int _level { get; set; }
    public int _ivalue { get; set; }
    public float _fvalue { get; set; }
    public int _Ulevel { get; set; }
}

public struct SkillPrice
{
    public int _index { get; set; }
    public int _level { get; set; }
    public int _value { get; set; }
}

/// <summary>
/// A single persistent instance through MonoSingleton; its tables are public and mutable, so any
/// caller can add or replace rows, and a read of an absent key with the indexer throws
/// KeyNotFoundException.
/// </summary>
public class GameDataManager : MonoSingleton<GameDataManager>
{
    public Dictionary<int, MapData> _Mapdata = new Dictionary<int, MapData>();
    public Dictionary<int, BlankData> _Blankdata = new Dictionary<int, BlankData>();
    public Dictionary<int, CarTypeData> _Cartypedata = new Dictionary<int, CarTypeData>();
    public Dictionary<int, StageData> _Stagedata = new Dictionary<int, StageData>();
    /// <summary>
    /// Values are lists, so callers that get a list back share it with the dictionary and can
    /// change it in place.
    /// </summary>
    public Dictionary<int, List<int>> _MapRankdata = new Dictionary<int, List<int>>();          //맵 구간 별 허용된 맵 인덱스 정보
    public Dictionary<int, List<MapINPerClass>> _MapPerClassdata = new Dictionary<int, List<MapINPerClass>>();   //맵 클래스 별 맵데이터
    /// <summary>
    /// Two levels of int keys, one per dictionary, lead to a string.
    /// </summary>
    public Dictionary<int, Dictionary<int, string>> _CarAllocateData = new Dictionary<int, Dictionary<int, string>>();   //자동차모드 별 할당 정보    - unitmap
    public Dictionary<int, BlockProb> _BlockProbData = new Dictionary<int, BlockProb>();
    public Dictionary<int, BlockData> _BlockData = new Dictionary<int, BlockData>();
    public Dictionary<int, List<int>> _BlockGroupData = new Dictionary<int, List<int>>();

    public Dictionary<int, ObjectCntData> _ObjectCntData = new Dictionary<int, ObjectCntData>();
    public Dictionary<int, CarPassiveData> _CarPassivedata = new Dictionary<int, CarPassiveData>();
	public Dictionary<int, CarPassiveProbData> _CarPassiveProbdata = new Dictionary<int, CarPassiveProbData>();
    public Dictionary<int, ObstacleData> _ObstacleData = new Dictionary<int, ObstacleData>();   //"장애물 정보"
    public Dictionary<int, ItempropData> _ItempropData = new Dictionary<int, ItempropData>();
    public Dictionary<int, OilpropData> _OilpropData = new Dictionary<int, OilpropData>();
    public Dictionary<int, StageMapPosData> _StageMapPosData = new Dictionary<int, StageMapPosData>();
    public Dictionary<int, StartGameTextData> _StartGameTextData = new Dictionary<int, StartGameTextData>();

    public Dictionary<int, InfiniteModeData> _InfiniteModeData = new Dictionary<int, InfiniteModeData>();
    public Dictionary<int, List<int>> _MultiModeData = new Dictionary<int, List<int>>();           //다인용 모드 정보

    /// <summary>
    /// These six tables share SkillData, so one helper can work on any of them by taking the
    /// dictionary as a parameter.
    /// </summary>
    public Dictionary<int, SkillData> _BoosterSkillData = new Dictionary<int, SkillData>();         //부스터 정보보
    public Dictionary<int, SkillData> _SlowSkillData = new Dictionary<int, SkillData>();            //슬로우 정보
    public Dictionary<int, SkillData> _TimeSkillData = new Dictionary<int, SkillData>();            //타임 정보
    public Dictionary<int, SkillData> _BumperSkillData = new Dictionary<int, SkillData>();          //범퍼 정보
    public Dictionary<int, SkillData> _LuckySkillData = new Dictionary<int, SkillData>();           //행운의 스킬
    public Dictionary<int, SkillData> _MagnetSkillData = new Dictionary<int, SkillData>();          //자석 스킬

    public Dictionary<int, SkillPrice> _SkillPriceData = new Dictionary<int, SkillPrice>();         //스킬 가격정보

    /// <summary>
    /// The only table read in this class: the index argument of every text method is a key here,
    /// and each value row holds one string per language column.
    /// </summary>
    public Dictionary<int, GameTextData> _GameTextData = new Dictionary<int, GameTextData>();       //게임 텍스트 정보

    /// <summary>
    /// These three dictionaries reuse GameTextData, so their rows follow the same per-language
    /// column layout.
    /// </summary>
    public Dictionary<int, GameTextData> _StageLoadingTipData = new Dictionary<int, GameTextData>();       //스테이지 로딩시 팁 관련 정보
    public Dictionary<int, GameTextData> _InfinityLoadingTipData = new Dictionary<int, GameTextData>();       //무한모드 로딩시 팁 관련 정보
    public Dictionary<int, GameTextData> _VSLoadingTipData = new Dictionary<int, GameTextData>();       //VS 로딩시 팁 관련 정보

    /// <summary>
    /// Init calls GetComponent on each of these, so all six must be set before Init runs, or it
    /// throws on the first missing one.
    /// </summary>
    public GameObject NamsanObj;
    public GameObject CurseCasualObj;
    public GameObject NotoSansCJKtcObj;
    public GameObject NotoSansCJKscObj;
    public GameObject NotoSansBoldObj;
    public GameObject NotoSansCJKjpObj;

    /// <summary>
    /// Filled by Init. Namsan serves the default and Korean columns, and CurseCasual serves
    /// English, Italian, Spanish, Portuguese, IND, FRM and GMH.
    /// </summary>
    public UIFont Namsan;
    public UIFont CurseCasual;          //이탈리아어
    public UIFont NotoSansCJKtc;        //중국어 번체
    public UIFont NotoSansCJKsc;        //중국어 간체
    public UIFont NotoSansBold;         //러시아어
    public UIFont NotoSansCJKjp;        //일본어

    /// <summary>
    /// One shared generator, so values drawn through Random across the game come from a single
    /// sequence.
    /// </summary>
    public System.Random _Random;

    protected override void Awake()
    {
        // The cast keeps only the low 32 bits of the tick count as the seed; this must happen
        // before any call to Random, which otherwise dereferences a null _Random.
        _Random = new System.Random((int)System.DateTime.Now.Ticks);
        // Keeps this object, and so every loaded table, alive across scene loads.
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// min is inclusive and max exclusive, so Random(0, 3) gives 0, 1 or 2; min equal to max
    /// returns min, and min greater than max throws ArgumentOutOfRangeException.
    /// </summary>
    public int Random(int min, int max)
    {
        return _Random.Next(min, max);
    }

	public override void Init()
	{
        // Caches each UIFont component once here, so the text methods can assign fonts without
        // looking up components on every call.
        Namsan = NamsanObj.GetComponent<UIFont>();
        CurseCasual = CurseCasualObj.GetComponent<UIFont>();
        NotoSansCJKtc = NotoSansCJKtcObj.GetComponent<UIFont>();
        NotoSansCJKsc = NotoSansCJKscObj.GetComponent<UIFont>();
        NotoSansBold = NotoSansBoldObj.GetComponent<UIFont>();
        NotoSansCJKjp = NotoSansCJKjpObj.GetComponent<UIFont>();
    }
    
    /// <summary>
    /// Calls methodString on every scene GameObject that has at least one active MonoBehaviour, and
    /// scans the whole scene each time it runs.
    /// </summary>
    public static void SendProtocalMSG(string methodString, params object[] parameters)
    {
        // SendMessage already reaches every MonoBehaviour on a GameObject, so the set sends once
        // per object; without it a receiver on an object with three scripts would run three times.
        HashSet<GameObject> set = new HashSet<GameObject>();
        foreach (Component c in GameObject.FindObjectsOfType(typeof(MonoBehaviour)))
        {
            set.Add(c.gameObject);
        }
        foreach (GameObject go in set)
        {
            // parameters is null when the caller passes a literal null as the only argument, and
            // that case sends no argument, like the zero-argument case.
            if (parameters != null)
            {
                if (parameters.Length == 0)
                {
                    // DontRequireReceiver lets objects without a matching method be skipped
                    // silently instead of logging an error.
                    go.SendMessage(methodString, SendMessageOptions.DontRequireReceiver);
                }
                else if (parameters.Length == 1)
                {
                    go.SendMessage(methodString, parameters[0], SendMessageOptions.DontRequireReceiver);
                }
                else
                {
                    // Two or more values go out as one object[] argument, so
                    // SendProtocalMSG("Foo", 3, "a") needs a receiver Foo(object[] args) that
                    // reads args[0] == 3.
                    go.SendMessage(methodString, parameters, SendMessageOptions.DontRequireReceiver);
                }
            }
            else
            {
                go.SendMessage(methodString, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    /// <summary>
    /// Returns the current language's string for a text id without touching any label; a language
    /// outside the listed cases yields string.Empty, and a missing id throws KeyNotFoundException.
    /// </summary>
    public string GetTextLanguage(int index)
    {
        string text = string.Empty;

        switch (GameInfoManager.instance._Language)
        {
            case LANGUAGE.DEFULT:
                // This language-to-column order, DEFULT 0 through GMH 12, is repeated in every
                // SetTextLanguage overload, and all copies must change together or labels and
                // GetTextLanguage will disagree.
                text = _GameTextData[index]._LTexts[0];
                break;

            case LANGUAGE.KOR:
                text = _GameTextData[index]._LTexts[1];
                break;

            case LANGUAGE.ENG:
                text = _GameTextData[index]._LTexts[2];
                break;

            case LANGUAGE.CHI:
                text = _GameTextData[index]._LTexts[3];
                break;

            case LANGUAGE.ZHO:
                text = _GameTextData[index]._LTexts[4];
                break;

            case LANGUAGE.ITA:
                text = _GameTextData[index]._LTexts[5];
                break;

            case LANGUAGE.SPA:
                text = _GameTextData[index]._LTexts[6];
                break;

            case LANGUAGE.POR:
                text = _GameTextData[index]._LTexts[7];
                break;

            case LANGUAGE.RUS:
                text = _GameTextData[index]._LTexts[8];
                break;

            case LANGUAGE.IND:
                text = _GameTextData[index]._LTexts[9];
                break;

            case LANGUAGE.JPN:
                text = _GameTextData[index]._LTexts[10];
                break;

            case LANGUAGE.FRM:
                text = _GameTextData[index]._LTexts[11];
                break;

            case LANGUAGE.GMH:
                text = _GameTextData[index]._LTexts[12];
                break;

            default:
                break;
        }
        return text;
    }

    /// <summary>
    /// Shows text id index with cur put into its {0} placeholder, after setting the font and size
    /// the current language needs.
    /// </summary>
    public void SetTextLanguage(UILabel label, int index, float cur)
    {
        // Starting at 0 means a language with no case reads the DEFULT column while the label
        // keeps whatever font it already had.
        int num = 0;

        switch (GameInfoManager.instance._Language)
        {
            case LANGUAGE.DEFULT:
                label.bitmapFont = Namsan;
                num = 0;
                break;

            case LANGUAGE.KOR:
                label.bitmapFont = Namsan;
                num = 1;
                break;

            case LANGUAGE.ENG:
                label.bitmapFont = CurseCasual;
                num = 2;
                break;

            case LANGUAGE.CHI:
                label.bitmapFont = NotoSansCJKtc;
                num = 3;
                break;

            case LANGUAGE.ZHO:
                label.bitmapFont = NotoSansCJKsc;
                num = 4;
                break;

            case LANGUAGE.ITA:
                label.bitmapFont = CurseCasual;
                num = 5;
                break;

            case LANGUAGE.SPA:
                label.bitmapFont = CurseCasual;
                num = 6;
                break;

            case LANGUAGE.POR:
                label.bitmapFont = CurseCasual;
                num = 7;
                break;

            case LANGUAGE.RUS:
                label.bitmapFont = NotoSansBold;
                num = 8;
                break;

            case LANGUAGE.IND:
                label.bitmapFont = CurseCasual;
                num = 9;
                break;

            case LANGUAGE.JPN:
                label.bitmapFont = NotoSansCJKjp;
                num = 10;
                break;

            case LANGUAGE.FRM:
                label.bitmapFont = CurseCasual;
                num = 11;
                break;

            case LANGUAGE.GMH:
                label.bitmapFont = CurseCasual;
                num = 12;
                break;

            default:
                break;
        }

        // Caches the label's original size once, so each later call scales from that value instead
        // of from the last result; with a default of 30, Korean gives 24 every time rather than 24
        // and then 19.
        if (!label._IsFirstWrite)
        {
            label._IsFirstWrite = true;
            label._DefaultSize = label.defaultFontSize;
        }

        // Scale factors are 0.8 for Korean, 0.97 for CHI, JPN and ZHO, 0.9 for Russian and 1
        // otherwise; the int cast truncates, so 30 × 0.97 = 29.1 becomes 29.
        if (GameInfoManager.instance._Language == LANGUAGE.KOR)
        {
            label.fontSize = label._DefaultSize;
            label.fontSize = (int)(label.fontSize * 0.8f) ;
            // spacingY is written only in the Korean and CJK branches, so a label that later
            // switches to another language keeps spacing 6.
            label.spacingY = 6;
        }
        else if ((GameInfoManager.instance._Language == LANGUAGE.CHI)
            || (GameInfoManager.instance._Language == LANGUAGE.JPN)
            || (GameInfoManager.instance._Language == LANGUAGE.ZHO))
        {
            label.fontSize = label._DefaultSize;
            label.fontSize = (int)(label.fontSize * 0.97f) ;
            label.spacingY = 6;
        }
        else if (GameInfoManager.instance._Language == LANGUAGE.RUS)
        {
            label.fontSize = label._DefaultSize;
            label.fontSize = (int)(label.fontSize * 0.9f);
        }
        else
        {
            label.fontSize = label._DefaultSize;
        }

        string text = _GameTextData[index]._LTexts[num];
        // cur fills {0} and is formatted with the current culture, so "{0}%" with 12.5 shows 12.5%
        // or 12,5% depending on culture; a text that uses {1} throws FormatException here.
        string result = string.Format(text, cur);
        label.text = result;
    }

    /// <summary>
    /// The two-value form of the overload above: cur fills {0} and up fills {1}, and the font and
    /// size steps are the same.
    /// </summary>
    public void SetTextLanguage(UILabel label, int index, float cur, float up)
    {
        int num = 0;

        switch (GameInfoManager.instance._Language)
        {
            case LANGUAGE.DEFULT:
                label.bitmapFont = Namsan;
                num = 0;
                break;

            case LANGUAGE.KOR:
                label.bitmapFont = Namsan;
                num = 1;
                break;

            case LANGUAGE.ENG:
                label.bitmapFont = CurseCasual;
                num = 2;
                break;

            case LANGUAGE.CHI:
                label.bitmapFont = NotoSansCJKtc;
                num = 3;
                break;

            case LANGUAGE.ZHO:
                label.bitmapFont = NotoSansCJKsc;
                num = 4;
                break;

            case LANGUAGE.ITA:
                label.bitmapFont = CurseCasual;
                num = 5;
                break;

            case LANGUAGE.SPA:
                label.bitmapFont = CurseCasual;
                num = 6;
                break;

            case LANGUAGE.POR:
                label.bitmapFont = CurseCasual;
                num = 7;
                break;

            case LANGUAGE.RUS:
                label.bitmapFont = NotoSansBold;
                num = 8;
                break;

            case LANGUAGE.IND:
                label.bitmapFont = CurseCasual;
                num = 9;
                break;

            case LANGUAGE.JPN:
                label.bitmapFont = NotoSansCJKjp;
                num = 10;
                break;

            case LANGUAGE.FRM:
                label.bitmapFont = CurseCasual;
                num = 11;
                break;

            case LANGUAGE.GMH:
                label.bitmapFont = CurseCasual;
                num = 12; 
                break;

            default:
                break;
        }

        if (!label._IsFirstWrite)
        {
            label._IsFirstWrite = true;
            label._DefaultSize = label.defaultFontSize;
        }

        if (GameInfoManager.instance._Language == LANGUAGE.KOR)
        {
            label.fontSize = label._DefaultSize;
            label.fontSize = (int)(label.fontSize * 0.8f);
            label.spacingY = 6;
        }
        else if ((GameInfoManager.instance._Language == LANGUAGE.CHI)
            || (GameInfoManager.instance._Language == LANGUAGE.JPN)
            || (GameInfoManager.instance._Language == LANGUAGE.ZHO))
        {
            label.fontSize = label._DefaultSize;
            label.fontSize = (int)(label.fontSize * 0.97f);
            label.spacingY = 6;
        }
        else if (GameInfoManager.instance._Language == LANGUAGE.RUS)
        {
            label.fontSize = label._DefaultSize;
            label.fontSize = (int)(label.fontSize * 0.9f);
        }
        else
        {
            label.fontSize = label._DefaultSize;
        }

        string text = _GameTextData[index]._LTexts[num];
        string result = string.Format(text, cur, up);
        label.text = result;
    }

    /// <summary>
    /// Applies only the per-language font and size and then shows txt as given, with no
    /// _GameTextData lookup, so it cannot throw for a missing id.
    /// </summary>
    public void SetTextLanguage(UILabel label, string txt)
    {
        switch (GameInfoManager.instance._Language)
        {
            case LANGUAGE.DEFULT:
                label.bitmapFont = Namsan;
                break;

            case LANGUAGE.KOR:
                label.bitmapFont = Namsan;
                break;

            case LANGUAGE.ENG:
                label.bitmapFont = CurseCasual;
                break;

            case LANGUAGE.CHI:
                label.bitmapFont = NotoSansCJKtc;
                break;

            case LANGUAGE.ZHO:
                label.bitmapFont = NotoSansCJKsc;
                break;

            case LANGUAGE.ITA:
                label.bitmapFont = CurseCasual;
                break;

            case LANGUAGE.SPA:
                label.bitmapFont = CurseCasual;
                break;

            case LANGUAGE.POR:
                label.bitmapFont = CurseCasual;
                break;

            case LANGUAGE.RUS:
                label.bitmapFont = NotoSansBold;
                break;

            case LANGUAGE.IND:
                label.bitmapFont = CurseCasual;
                break;

            case LANGUAGE.JPN:
                label.bitmapFont = NotoSansCJKjp;
                break;

            case LANGUAGE.FRM:
                label.bitmapFont = CurseCasual;
                break;

            case LANGUAGE.GMH:
                label.bitmapFont = CurseCasual;
                break;

            default:
                break;
        }

        if (!label._IsFirstWrite)
        {
            label._IsFirstWrite = true;
            label._DefaultSize = label.defaultFontSize;
        }

        if (GameInfoManager.instance._Language == LANGUAGE.KOR)
        {
            label.fontSize = label._DefaultSize;
            label.fontSize = (int)(label.fontSize * 0.8f);
            label.spacingY = 6;
        }
        else if ((GameInfoManager.instance._Language == LANGUAGE.CHI)
            || (GameInfoManager.instance._Language == LANGUAGE.JPN)
            || (GameInfoManager.instance._Language == LANGUAGE.ZHO))
        {
            label.fontSize = label._DefaultSize;
            label.fontSize = (int)(label.fontSize * 0.97f);
            label.spacingY = 6;
        }
        else if (GameInfoManager.instance._Language == LANGUAGE.RUS)
        {
            label.fontSize = label._DefaultSize;
            label.fontSize = (int)(label.fontSize * 0.9f);
        }
        else
        {
            label.fontSize = label._DefaultSize;
        }

        label.text = txt;
    }

    /// <summary>
    /// Shows the text row without string.Format, so braces in the stored text appear literally and
    /// no placeholder is filled.
    /// </summary>
    public void SetTextLanguage(UILabel label, int index)
    {
        int num = 0;

        switch (GameInfoManager.instance._Language)
        {
            case LANGUAGE.DEFULT:
                label.bitmapFont = Namsan;
                num = 0;
                break;

            case LANGUAGE.KOR:
                label.bitmapFont = Namsan;
                num = 1;
                break;

            case LANGUAGE.ENG:
                label.bitmapFont = CurseCasual;
                num = 2;
                break;

            case LANGUAGE.CHI:
                label.bitmapFont = NotoSansCJKtc;
                num = 3;
                break;

            case LANGUAGE.ZHO:
                label.bitmapFont = NotoSansCJKsc;
                num = 4;
                break;

            case LANGUAGE.ITA:
                label.bitmapFont = CurseCasual;
                num = 5;
                break;

            case LANGUAGE.SPA:
                label.bitmapFont = CurseCasual;
                num = 6;
                break;

            case LANGUAGE.POR:
                label.bitmapFont = CurseCasual;
                num = 7;
                break;

            case LANGUAGE.RUS:
                label.bitmapFont = NotoSansBold;
                num = 8;
                break;

            case LANGUAGE.IND:
                label.bitmapFont = CurseCasual;
                num = 9;
                break;

            case LANGUAGE.JPN:
                label.bitmapFont = NotoSansCJKjp;
                num = 10;
                break;

            case LANGUAGE.FRM:
                label.bitmapFont = CurseCasual;
                num = 11;
                break;

            case LANGUAGE.GMH:
                label.bitmapFont = CurseCasual;
                num = 12;
                break;

            default:
                break;
        }

        if (!label._IsFirstWrite)
        {
            label._IsFirstWrite = true;
            label._DefaultSize = label.defaultFontSize;
        }

        if (GameInfoManager.instance._Language == LANGUAGE.KOR)
        {
            label.fontSize = label._DefaultSize;
            label.fontSize = (int)(label.fontSize * 0.8f) ;
            label.spacingY = 6;
        }
        else if ((GameInfoManager.instance._Language == LANGUAGE.CHI)
            || (GameInfoManager.instance._Language == LANGUAGE.JPN)
            || (GameInfoManager.instance._Language == LANGUAGE.ZHO))
        {
            label.fontSize = label._DefaultSize;
            label.fontSize = (int)(label.fontSize * 0.97f) ;
            label.spacingY = 6;
        }
        else if (GameInfoManager.instance._Language == LANGUAGE.RUS)
        {
            label.fontSize = label._DefaultSize;
            label.fontSize = (int)(label.fontSize * 0.9f);
        }
        else
        {
            label.fontSize = label._DefaultSize;
        }

        label.text = _GameTextData[index]._LTexts[num];
    }

	/// <summary>
	/// Same font and column choice as SetTextLanguage(label, index), but it never sets the
	/// per-language spacing of 6.
	/// </summary>
	public void SetTextLanguageForPrologue(UILabel label, int index)
	{
		int num = 0;

		switch (GameInfoManager.instance._Language)
		{
			case LANGUAGE.DEFULT:
				label.bitmapFont = Namsan;
				num = 0;
				break;

			case LANGUAGE.KOR:
				label.bitmapFont = Namsan;
				num = 1;
				break;

			case LANGUAGE.ENG:
				label.bitmapFont = CurseCasual;
				num = 2;
				break;

			case LANGUAGE.CHI:
				label.bitmapFont = NotoSansCJKtc;
                num = 3;
				break;

			case LANGUAGE.ZHO:
				label.bitmapFont = NotoSansCJKsc;
                num = 4;
				break;

			case LANGUAGE.ITA:
				label.bitmapFont = CurseCasual;
                num = 5;
				break;

			case LANGUAGE.SPA:
				label.bitmapFont = CurseCasual;
                num = 6;
				break;

			case LANGUAGE.POR:
				label.bitmapFont = CurseCasual;
                num = 7;
				break;

			case LANGUAGE.RUS:
				label.bitmapFont = NotoSansBold;
                num = 8;
				break;

			case LANGUAGE.IND:
				label.bitmapFont = CurseCasual;
                num = 9;
				break;

            case LANGUAGE.JPN:
                label.bitmapFont = NotoSansCJKjp;
                num = 10;
                break;

            case LANGUAGE.FRM:
                label.bitmapFont = CurseCasual;
                num = 11;
                break;

            case LANGUAGE.GMH:
                label.bitmapFont = CurseCasual;
                num = 12;
                break;

            default:
				break;
		}

		if(!label._IsFirstWrite)
		{
			label._IsFirstWrite = true;
			label._DefaultSize = label.defaultFontSize;
		}

		if(GameInfoManager.instance._Language == LANGUAGE.KOR)
		{
			label.fontSize = label._DefaultSize;
			label.fontSize = (int)(label.fontSize * 0.8f);
		}
        else if ((GameInfoManager.instance._Language == LANGUAGE.CHI)
            || (GameInfoManager.instance._Language == LANGUAGE.JPN)
            || (GameInfoManager.instance._Language == LANGUAGE.ZHO))
        {
            label.fontSize = label._DefaultSize;
			label.fontSize = (int)(label.fontSize * 0.97f) ;
		}
		else if (GameInfoManager.instance._Language == LANGUAGE.RUS)
		{
			label.fontSize = label._DefaultSize;
			label.fontSize = (int)(label.fontSize * 0.9f);
		}
		else
		{
			label.fontSize = label._DefaultSize;
		}

		// Set after the size branches for every language, so prologue labels always end with line
		// spacing 8 whatever spacing they had before.
		label.spacingY = 8;
		label.text = _GameTextData[index]._LTexts[num];
	}
}
