/*
 * Shows upgrade parts on a car model in the multiplayer lobby. For five part groups, every object
 * is turned off and then one is turned on by level tier. The gauge group instead lights more
 * pieces as the level rises. The overload with arguments takes levels received for the opponent
 * through MultiLobby.EnemyUserDataReceived, and the overload without arguments reads the local
 * user's levels from UserDataManager. Both map lucky level to antenna, slow to brake, bumper to
 * bumper, magnet to gauge, booster to muffler and time to spoiler.
 */
using UnityEngine;
using System.Collections.Generic;

public class MultiLobbyEnemyCar : MonoBehaviour {

    /// <summary>
    /// Each list holds the alternative objects for one part. The tier code indexes up to element 4,
    /// so a list whose top tier is reached needs at least five entries.
    /// </summary>
    public List<GameObject> _ListAntenna;
    public List<GameObject> _ListBrake;
    public List<GameObject> _ListBumper;
    public List<GameObject> _ListGauge;
    public List<GameObject> _ListMuffler;
    public List<GameObject> _ListSpoiler;

    /// <summary>
    /// Parent of the gauge pieces, hidden as a whole when the local user's _IsMagnet is true.
    /// </summary>
    public GameObject _GaugeObj;

    /// <summary>
    /// Start does nothing; parts change only when SetCostomParts is called.
    /// </summary>
    void Start()
    {
        
    }
    /// <summary>
    /// Tiers for every part except the gauge: a level of 10 or more picks index 4, 8–9 picks index
    /// 3, 6–7 index 2, 4–5 index 1 and 1–3 index 0. A level of 0 or less shows nothing. For
    /// example, lucklv 7 fails every test until &gt;= 6, so only _ListAntenna[2] is shown.
    /// </summary>
    public void SetCostomParts(int boosterlv, int slowlv, int lucklv, int magnetlv, int bumperlv, int timelv)
    {
        //안테나
        for (int i = 0; i < _ListAntenna.Count; ++i)
        {
            // All antenna objects are turned off first, so at most one stays active after the tier
            // pick.
            _ListAntenna[i].SetActive(false);
        }
        // A level of 0 skips the tiers and leaves every antenna hidden; a negative level fails
        // every test with the same result.
        if (lucklv != 0)
        {
            if (lucklv >= 10)
            {
                _ListAntenna[4].SetActive(true);
            }
            else if (lucklv >= 8)
            {
                _ListAntenna[3].SetActive(true);
            }
            else if (lucklv >= 6)
            {
                _ListAntenna[2].SetActive(true);
            }
            else if (lucklv >= 4)
            {
                _ListAntenna[1].SetActive(true);
            }
            else if (lucklv >= 1)
            {
                _ListAntenna[0].SetActive(true);
            }
        }//if lucklv

        //브레이크
        for (int i = 0; i < _ListBrake.Count; ++i)
        {
            // Brake objects follow slowlv with the same tiers as the antenna.
            _ListBrake[i].SetActive(false);
        }
        if (slowlv != 0)
        {
            if (slowlv >= 10)
            {
                // With slowlv 12 the >= 10 test passes first, so only _ListBrake[4] shows; tiers
                // do not stack.
                _ListBrake[4].SetActive(true);
            }
            else if (slowlv >= 8)
            {
                _ListBrake[3].SetActive(true);
            }
            else if (slowlv >= 6)
            {
                _ListBrake[2].SetActive(true);
            }
            else if (slowlv >= 4)
            {
                _ListBrake[1].SetActive(true);
            }
            else if (slowlv >= 1)
            {
                _ListBrake[0].SetActive(true);
            }
        }//if slowlv

        //범퍼
        for (int i = 0; i < _ListBumper.Count; ++i)
        {
            // Bumper objects follow bumperlv with the same tiers.
            _ListBumper[i].SetActive(false);
        }
        if (bumperlv != 0)
        {
            if (bumperlv >= 10)
            {
                // Index 4 is the top tier, so bumper levels above 10 look the same as 10.
                _ListBumper[4].SetActive(true);
            }
            else if (bumperlv >= 8)
            {
                _ListBumper[3].SetActive(true);
            }
            else if (bumperlv >= 6)
            {
                _ListBumper[2].SetActive(true);
            }
            else if (bumperlv >= 4)
            {
                _ListBumper[1].SetActive(true);
            }
            else if (bumperlv >= 1)
            {
                _ListBumper[0].SetActive(true);
            }
        }//if bumperlv
        // Whether the gauge shows is decided by the local user's _IsMagnet flag; magnetlv only
        // sets how many pieces are lit.
        if (!MonoSingleton<UserDataManager>.instance._UserInfo._IsMagnet)
        {
            //게이지
            _GaugeObj.SetActive(true);
            // Gauge pieces are cleared, then lit from index 0 upward up to Count minus a step: a
            // level of 10 or more lights all pieces, 8–9 all but one, and so on down to 1–3, which
            // lights all but four. With five pieces, magnetlv 7 lights Count - 2 = 3 pieces.
            for (int i = 0; i < _ListGauge.Count; ++i)
            {
                _ListGauge[i].SetActive(false);
            }
            if (magnetlv != 0)
            {
                if (magnetlv >= 10)
                {
                    for (int i = 0; i < _ListGauge.Count; ++i)
                    {
                        _ListGauge[i].SetActive(true);
                    }
                }
                else if (magnetlv >= 8)
                {
                    for (int i = 0; i < (_ListGauge.Count - 1); ++i)
                    {
                        _ListGauge[i].SetActive(true);
                    }
                }
                else if (magnetlv >= 6)
                {
                    for (int i = 0; i < (_ListGauge.Count - 2); ++i)
                    {
                        _ListGauge[i].SetActive(true);
                    }
                }
                else if (magnetlv >= 4)
                {
                    for (int i = 0; i < (_ListGauge.Count - 3); ++i)
                    {
                        _ListGauge[i].SetActive(true);
                    }
                }
                else if (magnetlv >= 1)
                {
                    // With four pieces or fewer, the Count - 4 bound is zero or negative, so no
                    // piece lights for levels 1 to 3.
                    for (int i = 0; i < (_ListGauge.Count - 4); ++i)
                    {
                        _ListGauge[i].SetActive(true);
                    }
                }
            }//if magnetlv
        }
        else
        {
            // With _IsMagnet true only the gauge parent is hidden; the individual pieces keep
            // whatever state they had.
            _GaugeObj.SetActive(false);
        }
        //머플러
        for (int i = 0; i < _ListMuffler.Count; ++i)
        {
            // Muffler objects follow boosterlv with the same single-pick tiers.
            _ListMuffler[i].SetActive(false);
        }
        if (boosterlv != 0)
        {
            if (boosterlv >= 10)
            {
                // For example, boosterlv 5 fails >= 6 and passes >= 4, which shows
                // _ListMuffler[1].
                _ListMuffler[4].SetActive(true);
            }
            else if (boosterlv >= 8)
            {
                _ListMuffler[3].SetActive(true);
            }
            else if (boosterlv >= 6)
            {
                _ListMuffler[2].SetActive(true);
            }
            else if (boosterlv >= 4)
            {
                _ListMuffler[1].SetActive(true);
            }
            else if (boosterlv >= 1)
            {
                _ListMuffler[0].SetActive(true);
            }
        }//if boosterlv
        //스포일러
        for (int i = 0; i < _ListSpoiler.Count; ++i)
        {
            // Spoiler objects follow timelv with the same tiers.
            _ListSpoiler[i].SetActive(false);
        }
        if (timelv != 0)
        {
            if (timelv >= 10)
            {
                // A timelv of 10 or more shows _ListSpoiler[4].
                _ListSpoiler[4].SetActive(true);
            }
            else if (timelv >= 8)
            {
                _ListSpoiler[3].SetActive(true);
            }
            else if (timelv >= 6)
            {
                _ListSpoiler[2].SetActive(true);
            }
            else if (timelv >= 4)
            {
                _ListSpoiler[1].SetActive(true);
            }
            else if (timelv >= 1)
            {
                _ListSpoiler[0].SetActive(true);
            }
        }//if timelv
    }
    /// <summary>
    /// Same rules as the overload with arguments, but every level is read from the local user's
    /// _UserInfo in UserDataManager, with the singleton looked up again for each test.
    /// </summary>
    public void SetCostomParts()
    {
        //안테나
        for (int i = 0; i < _ListAntenna.Count; ++i)
        {
            _ListAntenna[i].SetActive(false);
        }
        // The antenna follows _LuckyLevel; for example, a _LuckyLevel of 10 or more shows
        // _ListAntenna[4].
        if (MonoSingleton<UserDataManager>.instance._UserInfo._LuckyLevel != 0)
        {
            if (MonoSingleton<UserDataManager>.instance._UserInfo._LuckyLevel >= 10)
            {
                _ListAntenna[4].SetActive(true);
            }
            else if (MonoSingleton<UserDataManager>.instance._UserInfo._LuckyLevel >= 8)
            {
                _ListAntenna[3].SetActive(true);
            }
            else if (MonoSingleton<UserDataManager>.instance._UserInfo._LuckyLevel >= 6)
            {
                _ListAntenna[2].SetActive(true);
            }
            else if (MonoSingleton<UserDataManager>.instance._UserInfo._LuckyLevel >= 4)
            {
                _ListAntenna[1].SetActive(true);
            }
            else if (MonoSingleton<UserDataManager>.instance._UserInfo._LuckyLevel >= 1)
            {
                _ListAntenna[0].SetActive(true);
            }
        }//if _LuckyLevel

        //브레이크
        for (int i = 0; i < _ListBrake.Count; ++i)
        {
            // All brakes are hidden, then one is shown according to _SlowLevel; a level of 4 gives
            // _ListBrake[1].
            _ListBrake[i].SetActive(false);
        }
        if (MonoSingleton<UserDataManager>.instance._UserInfo._SlowLevel != 0)
        {
            if (MonoSingleton<UserDataManager>.instance._UserInfo._SlowLevel >= 10)
            {
                _ListBrake[4].SetActive(true);
            }
            else if (MonoSingleton<UserDataManager>.instance._UserInfo._SlowLevel >= 8)
            {
                _ListBrake[3].SetActive(true);
            }
            else if (MonoSingleton<UserDataManager>.instance._UserInfo._SlowLevel >= 6)
            {
                _ListBrake[2].SetActive(true);
            }
            else if (MonoSingleton<UserDataManager>.instance._UserInfo._SlowLevel >= 4)
            {
                _ListBrake[1].SetActive(true);
            }
            else if (MonoSingleton<UserDataManager>.instance._UserInfo._SlowLevel >= 1)
            {
                _ListBrake[0].SetActive(true);
            }
        }//if _SlowLevel

        //범퍼
        for (int i = 0; i < _ListBumper.Count; ++i)
        {
            // Bumpers follow _BumperLevel; a level of 9 passes >= 8 and shows _ListBumper[3].
            _ListBumper[i].SetActive(false);
        }
        if (MonoSingleton<UserDataManager>.instance._UserInfo._BumperLevel != 0)
        {
            if (MonoSingleton<UserDataManager>.instance._UserInfo._BumperLevel >= 10)
            {
                _ListBumper[4].SetActive(true);
            }
            else if (MonoSingleton<UserDataManager>.instance._UserInfo._BumperLevel >= 8)
            {
                _ListBumper[3].SetActive(true);
            }
            else if (MonoSingleton<UserDataManager>.instance._UserInfo._BumperLevel >= 6)
            {
                _ListBumper[2].SetActive(true);
            }
            else if (MonoSingleton<UserDataManager>.instance._UserInfo._BumperLevel >= 4)
            {
                _ListBumper[1].SetActive(true);
            }
            else if (MonoSingleton<UserDataManager>.instance._UserInfo._BumperLevel >= 1)
            {
                _ListBumper[0].SetActive(true);
            }
        }//if _BumperLevel
        // Gauge visibility again follows _IsMagnet; when the gauge is shown, _MagnetLevel sets how
        // many pieces light from index 0.
        if (!MonoSingleton<UserDataManager>.instance._UserInfo._IsMagnet)
        {
            //게이지
            _GaugeObj.SetActive(true);
            for (int i = 0; i < _ListGauge.Count; ++i)
            {
                _ListGauge[i].SetActive(false);
            }
            if (MonoSingleton<UserDataManager>.instance._UserInfo._MagnetLevel != 0)
            {
                if (MonoSingleton<UserDataManager>.instance._UserInfo._MagnetLevel >= 10)
                {
                    for (int i = 0; i < _ListGauge.Count; ++i)
                    {
                        _ListGauge[i].SetActive(true);
                    }
                }
                else if (MonoSingleton<UserDataManager>.instance._UserInfo._MagnetLevel >= 8)
                {
                    // For example, a _MagnetLevel of 8 or 9 with five pieces lights indices 0 to
                    // 3.
                    for (int i = 0; i < (_ListGauge.Count - 1); ++i)
                    {
                        _ListGauge[i].SetActive(true);
                    }
                }
                else if (MonoSingleton<UserDataManager>.instance._UserInfo._MagnetLevel >= 6)
                {
                    for (int i = 0; i < (_ListGauge.Count - 2); ++i)
                    {
                        _ListGauge[i].SetActive(true);
                    }
                }
                else if (MonoSingleton<UserDataManager>.instance._UserInfo._MagnetLevel >= 4)
                {
                    for (int i = 0; i < (_ListGauge.Count - 3); ++i)
                    {
                        _ListGauge[i].SetActive(true);
                    }
                }
                else if (MonoSingleton<UserDataManager>.instance._UserInfo._MagnetLevel >= 1)
                {
                    for (int i = 0; i < (_ListGauge.Count - 4); ++i)
                    {
                        _ListGauge[i].SetActive(true);
                    }
                }
            }//if _MagnetLevel
        }
        else
        {
            // The pieces are not reset here; only their parent is hidden.
            _GaugeObj.SetActive(false);
        }
        //머플러
        for (int i = 0; i < _ListMuffler.Count; ++i)
        {
            // Mufflers follow _BoosterLevel; a level of 1 to 3 shows only _ListMuffler[0].
            _ListMuffler[i].SetActive(false);
        }
        if (MonoSingleton<UserDataManager>.instance._UserInfo._BoosterLevel != 0)
        {
            if (MonoSingleton<UserDataManager>.instance._UserInfo._BoosterLevel >= 10)
            {
                _ListMuffler[4].SetActive(true);
            }
            else if (MonoSingleton<UserDataManager>.instance._UserInfo._BoosterLevel >= 8)
            {
                _ListMuffler[3].SetActive(true);
            }
            else if (MonoSingleton<UserDataManager>.instance._UserInfo._BoosterLevel >= 6)
            {
                _ListMuffler[2].SetActive(true);
            }
            else if (MonoSingleton<UserDataManager>.instance._UserInfo._BoosterLevel >= 4)
            {
                _ListMuffler[1].SetActive(true);
            }
            else if (MonoSingleton<UserDataManager>.instance._UserInfo._BoosterLevel >= 1)
            {
                _ListMuffler[0].SetActive(true);
            }
        }//if _BoosterLevel
        //스포일러
        for (int i = 0; i < _ListSpoiler.Count; ++i)
        {
            // Spoilers follow _TimeLevel; a level of 6 or 7 shows _ListSpoiler[2].
            _ListSpoiler[i].SetActive(false);
        }
        if (MonoSingleton<UserDataManager>.instance._UserInfo._TimeLevel != 0)
        {
            if (MonoSingleton<UserDataManager>.instance._UserInfo._TimeLevel >= 10)
            {
                _ListSpoiler[4].SetActive(true);
            }
            else if (MonoSingleton<UserDataManager>.instance._UserInfo._TimeLevel >= 8)
            {
                _ListSpoiler[3].SetActive(true);
            }
            else if (MonoSingleton<UserDataManager>.instance._UserInfo._TimeLevel >= 6)
            {
                _ListSpoiler[2].SetActive(true);
            }
            else if (MonoSingleton<UserDataManager>.instance._UserInfo._TimeLevel >= 4)
            {
                _ListSpoiler[1].SetActive(true);
            }
            else if (MonoSingleton<UserDataManager>.instance._UserInfo._TimeLevel >= 1)
            {
                // A _TimeLevel of 1 to 3 shows _ListSpoiler[0]; 0 skips the block and leaves all
                // spoilers hidden.
                _ListSpoiler[0].SetActive(true);
            }
        }//if _TimeLevel
    }
}
