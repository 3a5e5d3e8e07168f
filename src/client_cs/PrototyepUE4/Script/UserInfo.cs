/*
 * Plain serializable data with no logic. UserInfo groups its values under BASIC, ADD INFO,
 * INFINITY, MULTI, SKILL, ADV and ACHIEVEMENT as auto-properties that start at 0, false or null.
 * Five smaller structs repeat subsets of those values, and each struct adds an _IsSaved flag. As
 * value types, the structs are copied on assignment, so changing a copy leaves the original
 * unchanged.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class UserInfo
{
    #region [ BASIC ]
    public string _ID { get; set; }

    /// <summary>
    /// Starts null because no initializer creates the list, so code must assign a List before
    /// adding StageInfo entries.
    /// </summary>
    public List<StageInfo> _LStageInfo { get; set; }

    /// <summary>
    /// _KeyMoney below also appears in UserKeyInfo and MultiUserInfo under the same name and type.
    /// </summary>
    public int _TotalScore { get; set; }

    public int _LastStage { get; set; }
    public int _KeyMoney { get; set; }
    #endregion

    #region [ ADD INFO ]
    /// <summary>
    /// Running counters; _TotalPlayTime is the only float among them.
    /// </summary>
    public int _DestroyCnt { get; set; }
    public int _ClearStageCnt { get; set; }
    public int _GetItemCnt { get; set; }
    public int _GetOilCnt { get; set; }
    public int _ConsumeOilCnt { get; set; }
    public int _ComboCnt { get; set; }
    public int _MaxCombo { get; set; }
    public float _TotalPlayTime { get; set; }
    public int _TotalFeverCnt { get; set; }
    public int _TotalCrashCnt { get; set; }
    public int _FailStageCnt { get; set; }
    #endregion

    #region [ INFINITY ]
    /// <summary>
    /// Both values are floats, unlike the integer counters.
    /// </summary>
    public float _InfiBestMiles { get; set; }
    public float _InfiTotalMiles { get; set; }
    #endregion

    #region [ MULTI ]
    /// <summary>
    /// These names repeat in MultiUserInfo, which adds _IsSaved and _KeyMoney.
    /// </summary>
    public string _MultiID { get; set; }
    public int _Score { get; set; }
    public float _Odds { get; set; }
    public int _TotalPlayCnt { get; set; }
    public int _WinCnt { get; set; }
    public int _LoseCnt { get; set; }
    public int _WinningStreak { get; set; }
    public int _LosingStreak { get; set; }
    #endregion

    #region [ SKILL ]
    /// <summary>
    /// The levels are integers with no bounds in this class; the six names repeat in SkillUserInfo.
    /// </summary>
    public int _BoosterLevel { get; set; }
    public int _SlowLevel { get; set; }
    public int _TimeLevel { get; set; }
    public int _BumperLevel { get; set; }
    public int _LuckyLevel { get; set; }
    public int _MagnetLevel { get; set; }

    /// <summary>
    /// One bool per skill, paired by name with the six level properties above.
    /// </summary>
    public bool _IsBooster { get; set; }
    public bool _IsSlow { get; set; }
    public bool _IsTime { get; set; }
    public bool _IsBumper { get; set; }
    public bool _IsLucky { get; set; }
    public bool _IsMagnet { get; set; }
    #endregion

    #region [ ADV ]
    public int _DataVersion { get; set; }
    public bool _IsNoADs { get; set; }
    public int _ADsCount { get; set; }
    #endregion

    #region [ ACHIEVEMENT ]
    /// <summary>
    /// Each achievement is one bool that stays false until set. Groups 02 to 10, 13 and 14 have
    /// five or six tiers, while 01 and 11 have one; no property exists for 12.
    /// </summary>
    public bool achievement_achi_01 { get; set; }

    public bool achievement_achi_02_1 { get; set; }
    public bool achievement_achi_02_2 { get; set; }
    public bool achievement_achi_02_3 { get; set; }
    public bool achievement_achi_02_4 { get; set; }
    public bool achievement_achi_02_5 { get; set; }

    public bool achievement_achi_03_1 { get; set; }
    public bool achievement_achi_03_2 { get; set; }
    public bool achievement_achi_03_3 { get; set; }
    public bool achievement_achi_03_4 { get; set; }
    public bool achievement_achi_03_5 { get; set; }

    public bool achievement_achi_04_1 { get; set; }
    public bool achievement_achi_04_2 { get; set; }
    public bool achievement_achi_04_3 { get; set; }
    public bool achievement_achi_04_4 { get; set; }
    public bool achievement_achi_04_5 { get; set; }
    public bool achievement_achi_04_6 { get; set; }

    public bool achievement_achi_05_1 { get; set; }
    public bool achievement_achi_05_2 { get; set; }
    public bool achievement_achi_05_3 { get; set; }
    public bool achievement_achi_05_4 { get; set; }
    public bool achievement_achi_05_5 { get; set; }

    public bool achievement_achi_06_1 { get; set; }
    public bool achievement_achi_06_2 { get; set; }
    public bool achievement_achi_06_3 { get; set; }
    public bool achievement_achi_06_4 { get; set; }
    public bool achievement_achi_06_5 { get; set; }

    public bool achievement_achi_07_1 { get; set; }
    public bool achievement_achi_07_2 { get; set; }
    public bool achievement_achi_07_3 { get; set; }
    public bool achievement_achi_07_4 { get; set; }
    public bool achievement_achi_07_5 { get; set; }

    public bool achievement_achi_08_1 { get; set; }
    public bool achievement_achi_08_2 { get; set; }
    public bool achievement_achi_08_3 { get; set; }
    public bool achievement_achi_08_4 { get; set; }
    public bool achievement_achi_08_5 { get; set; }
    public bool achievement_achi_08_6 { get; set; }

    public bool achievement_achi_09_1 { get; set; }
    public bool achievement_achi_09_2 { get; set; }
    public bool achievement_achi_09_3 { get; set; }
    public bool achievement_achi_09_4 { get; set; }
    public bool achievement_achi_09_5 { get; set; }
    public bool achievement_achi_09_6 { get; set; }

    public bool achievement_achi_10_1 { get; set; }
    public bool achievement_achi_10_2 { get; set; }
    public bool achievement_achi_10_3 { get; set; }
    public bool achievement_achi_10_4 { get; set; }
    public bool achievement_achi_10_5 { get; set; }

    public bool achievement_achi_11 { get; set; }

    public bool achievement_achi_13_1 { get; set; }
    public bool achievement_achi_13_2 { get; set; }
    public bool achievement_achi_13_3 { get; set; }
    public bool achievement_achi_13_4 { get; set; }
    public bool achievement_achi_13_5 { get; set; }

    public bool achievement_achi_14_1 { get; set; }
    public bool achievement_achi_14_2 { get; set; }
    public bool achievement_achi_14_3 { get; set; }
    public bool achievement_achi_14_4 { get; set; }
    public bool achievement_achi_14_5 { get; set; }
    #endregion
}

/// <summary>
/// Each struct's _IsSaved starts false, like every other member, when the struct is created with
/// default or new().
/// </summary>
public struct UserKeyInfo
{
    public bool _IsSaved { get; set; }
    public int _KeyMoney { get; set; }
}

/// <summary>
/// _Miles is a float and _KeyValue an int; the key field is named differently from the _KeyMoney
/// used by the other structs.
/// </summary>
public struct UserInfiInfo
{
    public bool _IsSaved { get; set; }
    public float _Miles { get; set; }
    public int _KeyValue { get; set; }
}

/// <summary>
/// Mirrors the MULTI region of UserInfo with the same names and types, plus _KeyMoney.
/// </summary>
public struct MultiUserInfo
{
    public bool _IsSaved { get; set; }
    public int _Score { get; set; }
    public float _Odds { get; set; }
    public int _TotalPlayCnt { get; set; }
    public int _WinCnt { get; set; }
    public int _LoseCnt { get; set; }
    public int _WinningStreak { get; set; }
    public int _LosingStreak { get; set; }
    public int _KeyMoney { get; set; }
}

/// <summary>
/// Mirrors the six skill levels of UserInfo without the on and off flags.
/// </summary>
public struct SkillUserInfo
{
    public bool _IsSaved { get; set; }
    public int _BoosterLevel { get; set; }
    public int _SlowLevel { get; set; }
    public int _TimeLevel { get; set; }
    public int _BumperLevel { get; set; }
    public int _LuckyLevel { get; set; }
    public int _MagnetLevel { get; set; }
}

/// <summary>
/// Per-stage counterpart of the ADD INFO counters. _DestoryCnt is spelled differently from
/// UserInfo._DestroyCnt, so code that matches members by name will not pair them. _PlayTime is a
/// float.
/// </summary>
public struct StageClearedUserInfo
{
    public bool _IsSaved { get; set; }
    public int _Stage { get; set; }
    public int _Score { get; set; }
    public int _DestoryCnt { get; set; }
    public int _GetItemCnt { get; set; }
    public int _GetOilCnt { get; set; }
    public int _ConsumeOilCnt { get; set; }
    public int _ComboCnt { get; set; }
    public int _MaxCombo { get; set; }
    public bool _IsClear { get; set; }
    public float _PlayTime { get; set; }
    public int _FeverCnt { get; set; }
    public bool _IsTime { get; set; }
    public bool _IsOil { get; set; }
    public bool _IsDestroy { get; set; }
    public int _CrashCnt { get; set; }
}
