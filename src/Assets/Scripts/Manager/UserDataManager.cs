/*
 * Holds the player's UserInfo, kept across scenes by DontDestroyOnLoad, along with the achievement
 * threshold fields. InitUserInfo builds a fresh record with one StageInfo for each row in
 * GameDataManager._Stagedata and sets all six skill lock flags. RenewalUserAchievement maps each
 * of the twenty-two ACHIEVEMENT values to a UserInfo flag and a GPGSIds constant, saves through
 * LocalDatabase, and then asks GPGSManager to unlock the achievement. Threshold groups line up
 * with the flags by number: 04 oil, 06 fever, 07 combo, 08 components.
 */
using System.Collections.Generic;
using UnityEngine;

// 유저 정보 관리 (UserInfo), 업적 기준값
public class UserDataManager : MonoSingleton<UserDataManager>
{
    public UserInfo _UserInfo = new UserInfo();         // 직렬화 필드 : 씬에서는 비어 있지 않다

    // 업적 기준값 : 오일 획득 (더 모아라)
    public int achievement_achi_04_1 = 10;
    /// <summary>
    /// The thresholds rise with each level. The _N suffix matches the UserInfo flag and the
    /// ACHIEVEMENT level that RenewalUserAchievement sets; for example, achi_04_3 (100) pairs with
    /// THE_MORE_3 and achievement_oil_lv3.
    /// </summary>
    public int achievement_achi_04_2 = 50;
    public int achievement_achi_04_3 = 100;
    public int achievement_achi_04_4 = 300;
    public int achievement_achi_04_5 = 500;
    public int achievement_achi_04_6 = 1000;

    // 업적 기준값 : 피버 횟수 (달려라)
    public int achievement_achi_06_1 = 1;
    /// <summary>
    /// The fever levels pair with RUNRUN_1–5 and the achi_06 flags.
    /// </summary>
    public int achievement_achi_06_2 = 10;
    public int achievement_achi_06_3 = 30;
    public int achievement_achi_06_4 = 50;
    public int achievement_achi_06_5 = 100;

    // 업적 기준값 : 최고 콤보 (콤보 마스터)
    public int achievement_achi_07_1 = 10;
    /// <summary>
    /// The combo levels pair with COMBO_MASTER_1–5 and the achi_07 flags.
    /// </summary>
    public int achievement_achi_07_2 = 20;
    public int achievement_achi_07_3 = 30;
    public int achievement_achi_07_4 = 50;
    public int achievement_achi_07_5 = 100;

    // 업적 기준값 : 부품 획득 (수집가)
    public int achievement_achi_08_1 = 10;
    /// <summary>
    /// The component levels pair with COLLECTOR_1–6 and the achi_08 flags.
    /// </summary>
    public int achievement_achi_08_2 = 100;
    public int achievement_achi_08_3 = 500;
    public int achievement_achi_08_4 = 1000;
    public int achievement_achi_08_5 = 3000;
    public int achievement_achi_08_6 = 5000;

    protected override void Awake()
    {
        base.Awake();
        // base.Awake runs first for the singleton setup; DontDestroyOnLoad then keeps this manager
        // and its UserInfo across scene loads.
        DontDestroyOnLoad(this);
    }

    // 새 유저 정보 만들기 : 스테이지 정보, 스킬은 해당 스테이지를 깰 때까지 잠금
    public void InitUserInfo()
    {
        // Replaces the whole record, so any earlier progress in _UserInfo is gone.
        _UserInfo = new UserInfo();
        _UserInfo._LStageInfo = new List<StageInfo>();

        // The count comes from the stage table, so tables must be loaded first; VT_GameData.InitGD
        // loads them when it is empty. With zero rows the list stays empty.
        for (int i = 0; i < MonoSingleton<GameDataManager>.instance._Stagedata.Count; i++)
        {
            StageInfo info = new StageInfo();
            // Stage IDs start at 1: row 0 becomes stage 1.
            info._StageID = i + 1;
            _UserInfo._LStageInfo.Add(info);
        }

        // true means locked; NetworkManager.RenewalUserDataForSkill clears these flags.
        _UserInfo._IsBooster = true;
        _UserInfo._IsSlow = true;
        _UserInfo._IsTime = true;
        _UserInfo._IsBumper = true;
        _UserInfo._IsLucky = true;
        _UserInfo._IsMagnet = true;
    }

    // 업적 달성 : 유저 정보에 기록, 저장하고 구글 업적 열기
    public void RenewalUserAchievement(ACHIEVEMENT achievement)
    {
        string id = string.Empty;

        switch (achievement)
        {
            // Each case sets one flag and picks the matching ID; every ACHIEVEMENT value has a
            // case.
            case ACHIEVEMENT.COLLECTOR_1: _UserInfo.achievement_achi_08_1 = true; id = GPGSIds.achievement_collector_lv1; break;
            case ACHIEVEMENT.COLLECTOR_2: _UserInfo.achievement_achi_08_2 = true; id = GPGSIds.achievement_collector_lv2; break;
            case ACHIEVEMENT.COLLECTOR_3: _UserInfo.achievement_achi_08_3 = true; id = GPGSIds.achievement_collector_lv3; break;
            case ACHIEVEMENT.COLLECTOR_4: _UserInfo.achievement_achi_08_4 = true; id = GPGSIds.achievement_collector_lv4; break;
            case ACHIEVEMENT.COLLECTOR_5: _UserInfo.achievement_achi_08_5 = true; id = GPGSIds.achievement_collector_lv5; break;
            case ACHIEVEMENT.COLLECTOR_6: _UserInfo.achievement_achi_08_6 = true; id = GPGSIds.achievement_collector_lv6; break;
            case ACHIEVEMENT.RUNRUN_1: _UserInfo.achievement_achi_06_1 = true; id = GPGSIds.achievement_runrun_lv1; break;
            case ACHIEVEMENT.RUNRUN_2: _UserInfo.achievement_achi_06_2 = true; id = GPGSIds.achievement_runrun_lv2; break;
            case ACHIEVEMENT.RUNRUN_3: _UserInfo.achievement_achi_06_3 = true; id = GPGSIds.achievement_runrun_lv3; break;
            case ACHIEVEMENT.RUNRUN_4: _UserInfo.achievement_achi_06_4 = true; id = GPGSIds.achievement_runrun_lv4; break;
            case ACHIEVEMENT.RUNRUN_5: _UserInfo.achievement_achi_06_5 = true; id = GPGSIds.achievement_runrun_lv5; break;
            case ACHIEVEMENT.COMBO_MASTER_1: _UserInfo.achievement_achi_07_1 = true; id = GPGSIds.achievement_combo_master_lv1; break;
            case ACHIEVEMENT.COMBO_MASTER_2: _UserInfo.achievement_achi_07_2 = true; id = GPGSIds.achievement_combo_master_lv2; break;
            case ACHIEVEMENT.COMBO_MASTER_3: _UserInfo.achievement_achi_07_3 = true; id = GPGSIds.achievement_combo_master_lv3; break;
            case ACHIEVEMENT.COMBO_MASTER_4: _UserInfo.achievement_achi_07_4 = true; id = GPGSIds.achievement_combo_master_lv4; break;
            case ACHIEVEMENT.COMBO_MASTER_5: _UserInfo.achievement_achi_07_5 = true; id = GPGSIds.achievement_combo_master_lv5; break;
            // THE_MORE values set the achi_04 flags and send the oil IDs.
            case ACHIEVEMENT.THE_MORE_1: _UserInfo.achievement_achi_04_1 = true; id = GPGSIds.achievement_oil_lv1; break;
            case ACHIEVEMENT.THE_MORE_2: _UserInfo.achievement_achi_04_2 = true; id = GPGSIds.achievement_oil_lv2; break;
            case ACHIEVEMENT.THE_MORE_3: _UserInfo.achievement_achi_04_3 = true; id = GPGSIds.achievement_oil_lv3; break;
            case ACHIEVEMENT.THE_MORE_4: _UserInfo.achievement_achi_04_4 = true; id = GPGSIds.achievement_oil_lv4; break;
            case ACHIEVEMENT.THE_MORE_5: _UserInfo.achievement_achi_04_5 = true; id = GPGSIds.achievement_oil_lv5; break;
            case ACHIEVEMENT.THE_MORE_6: _UserInfo.achievement_achi_04_6 = true; id = GPGSIds.achievement_oil_lv6; break;
        }

        // The flag is written to the local database before the Google Play unlock call.
        MonoSingleton<LocalDatabase>.instance.SetUserData();
        MonoSingleton<GPGSManager>.instance.UnlockAchievement(id);
    }
}
