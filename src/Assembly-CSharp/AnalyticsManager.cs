/*
 * Sends one Unity Analytics custom event per finished stage, built from the round results held in
 * GameInfoManager._TempUserInfo.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;

public class AnalyticsManager : MonoSingleton<AnalyticsManager>
{
    /// <summary>
    /// The values are overwritten on every SendStageData call, so nothing carries over between
    /// stages.
    /// </summary>
    float nPlayTime = 0;
    int nConsumeOil = 0;
    int nFeverCnt = 0;
    int nMaxCombo = 0;
    int nAccrueCombo = 0;

    bool nIsClear = false;
    bool nBecauseTime = false;
    bool nBecauseOil = false;
    bool nBecauseDestroy = false;


    public void SendStageData()
    {
        // Stage 3, for example, gives the event name "Stage_3_Data".
        string eventName = string.Format("Stage_{0}_Data", MonoSingleton<GameInfoManager>.instance._TempUserInfo._Stage);

        nPlayTime = MonoSingleton<GameInfoManager>.instance._TempUserInfo._PlayTime;
        nConsumeOil = MonoSingleton<GameInfoManager>.instance._TempUserInfo._ConsumeOilCnt;
        nFeverCnt = MonoSingleton<GameInfoManager>.instance._TempUserInfo._FeverCnt;
        nMaxCombo = MonoSingleton<GameInfoManager>.instance._TempUserInfo._MaxCombo;
        nAccrueCombo = MonoSingleton<GameInfoManager>.instance._TempUserInfo._ComboCnt;
        nIsClear = MonoSingleton<GameInfoManager>.instance._TempUserInfo._IsClear;
        nBecauseTime = MonoSingleton<GameInfoManager>.instance._TempUserInfo._IsTime;
        nBecauseOil = MonoSingleton<GameInfoManager>.instance._TempUserInfo._IsOil;
        nBecauseDestroy = MonoSingleton<GameInfoManager>.instance._TempUserInfo._IsDestroy;

        // Later checks override earlier ones, so time beats oil and oil beats destroy; with both
        // the oil and time flags set the reason is "시간부족", and with none set it stays "클리어".
        string reason = "클리어";
    
        if (nBecauseDestroy)
            reason = "폭파";
        if (nBecauseOil)
            reason = "오일부족";
        if (nBecauseTime)
            reason = "시간부족";

        Analytics.CustomEvent(eventName, new Dictionary<string, object>
        {
            { "PlayTime", nPlayTime},
            { "ConsumeOil", nConsumeOil },
            { "FeverCnt", nFeverCnt },
            { "MaxCombo", nMaxCombo },
            { "AccrueCombo", nAccrueCombo},
            { "IsClear", nIsClear},
            { "CauseFail", reason }

        });
    }
}
