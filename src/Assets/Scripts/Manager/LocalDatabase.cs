/*
 * Stores the game's settings flags, login count and serialized user record through
 * EncryptedPlayerPrefs. InitData must run first: on a first launch it writes defaults and picks a
 * language from the device language, and on later launches it loads the stored values into the
 * cached fields. The int properties and the Set methods update a cached field and write it back
 * right away, so the cache and storage stay in step. The user record is serialized with
 * ConvertData and kept under one key, and each save bumps its data version.
 */
using UnityEngine;

public class LocalDatabase : MonoSingleton<LocalDatabase>
{
    public UILabel _label;

    /// <summary>
    /// Cached copies of stored flags, read by the getters. On a first launch only _IsLanguage is
    /// recomputed, so the others keep these initial values of 1, matching the 1s InitData writes.
    /// </summary>
    public int _IsOnBGM         = 1;
    public int _IsOnEFM         = 1;                        
    public int _IsOnPrologue    = 1;
    public int _IsOnTutorialBasic = 1;
    public int _IsOnTutorialRestore = 1;
    public int _IsOnTutorialSkill = 1;
    public int _IsLanguage      = 1;
    /// <summary>
    /// On a first launch USER_VERSION is stored as 1 but this field is not reassigned, so it keeps
    /// whatever value it had before InitData.
    /// </summary>
    public int _IsUserDataVersion = 1;

    [HideInInspector]
    public string LoginCount;

    private bool isFirstLogin;

    [HideInInspector]
    public string[] StageClear;

    /// <summary>
    /// Key under which the serialized UserInfo string is kept.
    /// </summary>
    private const string _userDataName = "USER_DATA_ENCRYPTED"; 

    public UserInfo userData;

    /// <summary>
    /// Each setter below writes its value to storage straight away under its own key, so assigning
    /// a property is enough to persist it.
    /// </summary>
    public int IsOnBGM
    {
        get { return _IsOnBGM; }
        set
        {
            _IsOnBGM = value;
            SaveData_TypeInt("IsBGM", _IsOnBGM);
        }
    }
    public int IsOnEFM
    {
        get { return _IsOnEFM; }
        set
        {
            _IsOnEFM = value;
            SaveData_TypeInt("IsEFM", _IsOnEFM);
        }
    }  
    public int IsOnPrologue
    {
        get { return _IsOnPrologue; }
        set
        {
            _IsOnPrologue = value;
            SaveData_TypeInt("IsPrologue", _IsOnPrologue);
        }
    } 
    public int IsOnTutorialBasic
    {
        get { return _IsOnTutorialBasic; }
        set
        {
            _IsOnTutorialBasic = value;
            SaveData_TypeInt("IsOnTutorialBasic", _IsOnTutorialBasic);
        }
    } 
    public int IsOnTutorialRestore
    {
        get { return _IsOnTutorialRestore; }
        set
        {
            _IsOnTutorialRestore = value;
            SaveData_TypeInt("IsOnTutorialRestore", _IsOnTutorialRestore);
        }
    }
    public int IsOnTutorialSkill
    {
        get { return _IsOnTutorialSkill; }
        set
        {
            _IsOnTutorialSkill = value;
            SaveData_TypeInt("IsOnTutorialSkill", _IsOnTutorialSkill);
        }
    }  
    public int IsLanguage
    {
        get { return _IsLanguage; }
        set
        {
            _IsLanguage = value;
            SaveData_TypeInt("IsLanguage", _IsLanguage);
        }
    }  
    public int IsUserDataVersion
    {
        get { return _IsUserDataVersion; }
        set
        {
            _IsUserDataVersion = value;
            SaveData_TypeInt("USER_VERSION", _IsUserDataVersion);
        }
    }

    /// <summary>
    /// Keeps this object alive across scene loads; nothing is loaded here, so callers must invoke
    /// InitData before reading any flag.
    /// </summary>
    protected override void Awake()
    {
        DontDestroyOnLoad(this);
    }

    public void InitData()
    {
        LoginCount = "LoginCount";

        // A stored login count of 0 is treated as a first launch; otherwise the counter is at
        // least 1 because this branch stores 1.
        if (LoadData_TypeInt(LoginCount) == 0)
        {
            isFirstLogin = true;

            SaveData_TypeInt(LoginCount, 1);
            SaveData_TypeInt("IsBGM", 1);
            SaveData_TypeInt("IsEFM", 1);
            SaveData_TypeInt("IsPrologue", 1);
            SaveData_TypeInt("IsOnTutorialBasic", 1);
            SaveData_TypeInt("IsOnTutorialRestore", 1);
            SaveData_TypeInt("IsOnTutorialSkill", 1);

            SystemLanguage systemLanguage = Application.systemLanguage;
            // The default is set before the switch, so any device language with no case, and
            // Unknown, ends up as 2.
            _IsLanguage = 2;

            // Maps the device language to a stored code, e.g. Japanese gives 10, Korean gives 1
            // and German falls into the group that gives 2.
            switch(systemLanguage)
            {
                case SystemLanguage.Afrikaans: case SystemLanguage.Arabic: case SystemLanguage.Basque: case SystemLanguage.Belarusian: case SystemLanguage.Bulgarian: case SystemLanguage.Catalan:
                case SystemLanguage.Chinese:   case SystemLanguage.Czech:      case SystemLanguage.Danish:    case SystemLanguage.English:   case SystemLanguage.Estonian: case SystemLanguage.Faroese:
                case SystemLanguage.Finnish:   case SystemLanguage.German:     case SystemLanguage.Greek:     case SystemLanguage.Hebrew:    case SystemLanguage.Hungarian: case SystemLanguage.Icelandic:
                case SystemLanguage.Latvian:   case SystemLanguage.Lithuanian: case SystemLanguage.Norwegian: case SystemLanguage.Polish:    case SystemLanguage.Romanian:  case SystemLanguage.SerboCroatian:
                case SystemLanguage.Slovak:    case SystemLanguage.Slovenian:  case SystemLanguage.Swedish:   case SystemLanguage.Thai:      case SystemLanguage.Turkish:   case SystemLanguage.Ukrainian:
                case SystemLanguage.Vietnamese: case SystemLanguage.Unknown:   _IsLanguage = 2; break;
                case SystemLanguage.Dutch:       _IsLanguage = 12;  break;
                case SystemLanguage.French:      _IsLanguage = 11;  break;
                case SystemLanguage.Indonesian:  _IsLanguage = 9;   break;
                case SystemLanguage.Italian:     _IsLanguage = 5;   break;
                case SystemLanguage.Japanese:    _IsLanguage = 10;  break;
                case SystemLanguage.Korean:      _IsLanguage = 1;   break;
                case SystemLanguage.Portuguese:  _IsLanguage = 7;   break;
                case SystemLanguage.Russian:     _IsLanguage = 8;   break;
                case SystemLanguage.Spanish:     _IsLanguage = 6;   break;
                case SystemLanguage.ChineseSimplified:  _IsLanguage = 4; break;
                case SystemLanguage.ChineseTraditional: _IsLanguage = 3; break;
            }

            SaveData_TypeInt("IsLanguage", _IsLanguage);
            SaveData_TypeInt("USER_VERSION", 1);
        }
        else
        {
            isFirstLogin = false;
            // Increments the stored counter, e.g. a stored 3 becomes 4.
            SaveData_TypeInt(LoginCount, LoadData_TypeInt(LoginCount) + 1);
            _IsOnBGM = LoadData_TypeInt("IsBGM");
            _IsOnEFM = LoadData_TypeInt("IsEFM");
            _IsOnPrologue = LoadData_TypeInt("IsPrologue");
            _IsOnTutorialBasic = LoadData_TypeInt("IsOnTutorialBasic");
            _IsOnTutorialRestore = LoadData_TypeInt("IsOnTutorialRestore");
            _IsOnTutorialSkill = LoadData_TypeInt("IsOnTutorialSkill");
            _IsLanguage = LoadData_TypeInt("IsLanguage");
            _IsUserDataVersion = LoadData_TypeInt("USER_VERSION");
        }

        // The stored code is cast straight to LANGUAGE, so the codes above must match that enum's
        // values; GameInfoManager's instance must be available when this runs.
        MonoSingleton<GameInfoManager>.instance._Language = (LANGUAGE)_IsLanguage;
    }

    public bool IsFirstLogin()
    {
        return isFirstLogin;
    }

    /// <summary>
    /// Every int key in this class goes through these two wrappers, so they are the single place
    /// where storage is touched for ints.
    /// </summary>
    public void SaveData_TypeInt(string keyString, int intData)
    {
        EncryptedPlayerPrefs.SetInt(keyString, intData);
    }

    public int LoadData_TypeInt(string keyString)
    {
        return EncryptedPlayerPrefs.GetInt(keyString);
    }

    /// <summary>
    /// Toggles between 1 and 2: a cached 1 becomes 2, and any other value, including 0, becomes 1.
    /// The field is written directly, so the property setter is not involved.
    /// </summary>
    public void SetBGM()
    {
        if (_IsOnBGM == 1)
        {
            SaveData_TypeInt("IsBGM", 2);
            this._IsOnBGM = 2;
        }
        else
        {
            SaveData_TypeInt("IsBGM", 1);
            this._IsOnBGM = 1;
        }
    }

    /// <summary>
    /// Same toggle as SetBGM, applied to the IsEFM key.
    /// </summary>
    public void SetEFM()
    {
        if (_IsOnEFM == 1)
        {
            SaveData_TypeInt("IsEFM", 2);
            this._IsOnEFM = 2;
        }
        else
        {
            SaveData_TypeInt("IsEFM", 1);
            this._IsOnEFM = 1;
        }
    }
    /// <summary>
    /// True stores 1 and false stores 2; the property assignment also writes the same value to
    /// storage.
    /// </summary>
    public void SetPrologue(bool val)
    {
        if(val)
        {
            SaveData_TypeInt("IsPrologue", 1);
            IsOnPrologue = 1;
        }
        else
        {
            SaveData_TypeInt("IsPrologue", 2);
            IsOnPrologue = 2;
        }
    }

    /// <summary>
    /// Reads the stored value rather than the cached field, so it reflects storage even if the
    /// field was changed without saving.
    /// </summary>
    public int GetBGM()
    {
        return LoadData_TypeInt("IsBGM");
    }

    public int GetEFM()
    {
        return LoadData_TypeInt("IsEFM");
    }

    /// <summary>
    /// The three tutorial setters follow the same rule: true stores 1 and false stores 2.
    /// </summary>
    public void SetTutorialBasic(bool val)
    {
        if (val)
        {
            SaveData_TypeInt("IsOnTutorialBasic", 1);
            IsOnTutorialBasic = 1;
        }
        else
        {
            SaveData_TypeInt("IsOnTutorialBasic", 2);
            IsOnTutorialBasic = 2;
        }
    }

    public void SetTutorialRestore(bool val)
    {
        if (val)
        {
            SaveData_TypeInt("IsOnTutorialRestore", 1);
            IsOnTutorialRestore = 1;
        }
        else
        {
            SaveData_TypeInt("IsOnTutorialRestore", 2);
            IsOnTutorialRestore = 2;
        }
    }

    public void SetTutorialSkill(bool val)
    {
        if (val)
        {
            SaveData_TypeInt("IsOnTutorialSkill", 1);
            IsOnTutorialSkill = 1;
        }
        else
        {
            SaveData_TypeInt("IsOnTutorialSkill", 2);
            IsOnTutorialSkill = 2;
        }
    }

    /// <summary>
    /// The value is written to storage and then the property setter writes it again; the cached
    /// field ends up equal to val.
    /// </summary>
    public void SetIsLanguage(int val)
    {
        SaveData_TypeInt("IsLanguage", val);
        IsLanguage = val;
    }

    /// <summary>
    /// Returns null when no record has been saved; otherwise deserializes the stored string. Either
    /// result also replaces the cached userData field.
    /// </summary>
    public UserInfo GetUserData()
    {
        if (EncryptedPlayerPrefs.HasKey(_userDataName))
        {
            string str = EncryptedPlayerPrefs.GetString(_userDataName);
            userData = (UserInfo)ConvertData.LoadData(str);
        }
        else userData = null;

        return userData;
    }

    public void SetUserData()
    {
        // The version is raised before serializing, so the stored copy carries the new number,
        // e.g. a version of 5 is saved as 6. Each call bumps it once.
        MonoSingleton<UserDataManager>.instance._UserInfo._DataVersion++;

        var str = ConvertData.SaveData(MonoSingleton<UserDataManager>.instance._UserInfo);

        EncryptedPlayerPrefs.SetString(_userDataName, str);
    }

    public void UserDataReset()
    {
        // Removes only the user record; the settings keys and login counter stay in storage.
        EncryptedPlayerPrefs.DeleteKey(_userDataName);
    }

    public void DataDeleteAll()
    {
        // Goes to PlayerPrefs directly and removes every key there; the cached fields in this
        // object are not reset.
        PlayerPrefs.DeleteAll();
    }
}
