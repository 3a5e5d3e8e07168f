/*
 * Applies key and skill changes to UserDataManager's UserInfo and saves them. Each write path ends
 * in SaveUserData, which writes the local database and, when online and signed in, also saves to
 * the cloud through GameInfoManager.SaveGame. EenewalUserData adds keys waiting in
 * GameInfoManager._TempUserKeyInfo once, guarded by _IsSaved. RenewalUserDataForSkill either
 * clears a skill's lock flags or spends keys to raise a skill level.
 */
using UnityEngine;

// 네트워크 확인, 키/스킬 변경을 유저 정보에 반영하고 저장 (로컬, 로그인 되어 있으면 클라우드)
public class NetworkManager : MonoSingleton<NetworkManager>
{
    public bool CheckNetwork()
    {
        // Any reachability other than NotReachable counts as online; this reports only the network
        // type.
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    // 결과 팝업에서 얻은 키 반영
    public void EenewalUserData()
    {
        // _IsSaved marks keys waiting to be added. It is cleared after they are added, so a second
        // call adds nothing.
        if (!MonoSingleton<GameInfoManager>.instance._TempUserKeyInfo._IsSaved)
            return;

        MonoSingleton<UserDataManager>.instance._UserInfo._KeyMoney += MonoSingleton<GameInfoManager>.instance._TempUserKeyInfo._KeyMoney;
        MonoSingleton<GameInfoManager>.instance._TempUserKeyInfo._IsSaved = false;

        SaveUserData();
    }

    // 스킬 잠금 해제 (isUnLock) 또는 키를 내고 스킬 레벨업
    public void RenewalUserDataForSkill(SKILLTYPE type, bool isUnLock)
    {
        UserInfo info = MonoSingleton<UserDataManager>.instance._UserInfo;

        // InitUserInfo starts these flags as true; unlocking sets them to false.
        if (isUnLock)
        {
            switch (type)
            {
                case SKILLTYPE.BOOSTER_SLOW:
                    info._IsBooster = false;
                    info._IsSlow = false;
                    break;
                case SKILLTYPE.BOOSTER: info._IsBooster = false; break;
                case SKILLTYPE.SLOW: info._IsSlow = false; break;
                case SKILLTYPE.TIME: info._IsTime = false; break;
                case SKILLTYPE.BUMPER: info._IsBumper = false; break;
                case SKILLTYPE.LUCKY: info._IsLucky = false; break;
                case SKILLTYPE.MAGNET: info._IsMagnet = false; break;
            }
        }
        else
        {
            // -1 marks kinds without a level (NONE, BOOSTER_SLOW), which return before spending
            // any keys.
            int level = -1;
            switch (type)
            {
                case SKILLTYPE.BOOSTER: level = info._BoosterLevel; break;
                case SKILLTYPE.SLOW: level = info._SlowLevel; break;
                case SKILLTYPE.TIME: level = info._TimeLevel; break;
                case SKILLTYPE.BUMPER: level = info._BumperLevel; break;
                case SKILLTYPE.LUCKY: level = info._LuckyLevel; break;
                case SKILLTYPE.MAGNET: level = info._MagnetLevel; break;
            }
            // Levels 0–9 can be raised. The level indexes the price table; for example, level 3
            // costs _SkillPriceData[3]._value and becomes 4.
            if (level < 0 || level >= 10)
                return;

            int price = MonoSingleton<GameDataManager>.instance._SkillPriceData[level]._value;
            // With too few keys the method returns without saving or notifying.
            if (info._KeyMoney < price)
                return;

            info._KeyMoney -= price;
            switch (type)
            {
                case SKILLTYPE.BOOSTER: info._BoosterLevel++; break;
                case SKILLTYPE.SLOW: info._SlowLevel++; break;
                case SKILLTYPE.TIME: info._TimeLevel++; break;
                case SKILLTYPE.BUMPER: info._BumperLevel++; break;
                case SKILLTYPE.LUCKY: info._LuckyLevel++; break;
                case SKILLTYPE.MAGNET: info._MagnetLevel++; break;
            }
        }
        // Cleared on both the unlock and the level-up paths; afterwards EenewalUserData returns
        // early until the flag is set again.
        MonoSingleton<GameInfoManager>.instance._TempUserKeyInfo._IsSaved = false;

        SaveUserData();

        // 차고 화면 갱신 (업그레이드 된 부품 보여주기)
        if (!isUnLock)
            GameDataManager.SendProtocalMSG("GarageSetInfoForUpgrade");
    }

    void SaveUserData()
    {
        MonoSingleton<LocalDatabase>.instance.SetUserData();

        // The cloud save needs both a network and a signed-in Social user; otherwise only the
        // local save runs.
        if (CheckNetwork() && Social.localUser.authenticated)
            MonoSingleton<GameInfoManager>.instance.SaveGame();
    }
}
