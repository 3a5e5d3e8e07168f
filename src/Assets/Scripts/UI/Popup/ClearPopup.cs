/*
 * Runs the stage clear popup. SetClearPopupInfo fills in the stage number and that stage's key
 * reward, and SkillUnLockToStage shows lock markers and requests skill unlocks on milestone
 * stages. The buttons return to the Main scene, open the leaderboard, load the next stage or
 * request a reward ad. Each activation sets the ad button from network and ad availability, then
 * after 0.5 s counts the key label up to GameManager._KeyMoney. The count coroutines and the
 * effect and sound loops coordinate through _IsKeyAnim and _IsAnimSnd. A completed ad bonus counts
 * from _AddKey to double that and records the keys.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Text;
using System.Collections;
using System.Collections.Generic;

public class ClearPopup : MonoBehaviour
{
    public UILabel _MileText;
    public UILabel _KeyText;
    public UILabel _AdsBtnTxt;

    /// <summary>
    /// Only one of these three markers stays shown, chosen by the digit count of the stage number.
    /// </summary>
    public GameObject _OLine;
    public GameObject _TLine;
    public GameObject _HLine;

    public PopupUI _parentPopupUI;

    public GameObject _AdditionKeyBtn;
    public UILabel _AddKeyText;
    public UISprite _AdsUI;
    /// <summary>
    /// SkillUnLockToStage uses indices 0 to 4 for the booster, magnet, time, lucky and bumper
    /// cases, so the list needs at least five entries when those stages are reached.
    /// </summary>
    public List<GameObject> _ListSkillLock;

    StringBuilder sb = new StringBuilder();
    static Color Sel_Color = new Color(0.13f, 0.15f, 0.18f, 1.0f);
    string temp_CName = string.Empty;
    /// <summary>
    /// A value of -1 means no ad bonus is pending; it is reset to -1 after the bonus count
    /// finishes.
    /// </summary>
    public int _AddKey = -1;

    public Transform _MainKeyObj;
    private bool _IsKeyAnim = false;

    private bool _IsAnimSnd = false;

    /// <summary>
    /// num is a 1-based stage number because the reward is read from _Stagedata[num - 1], so num
    /// must lie between 1 and the table's length. For example, num 12 shows the key money of entry
    /// 11 and the _TLine marker.
    /// </summary>
    public void SetClearPopupInfo(int num)
    {
        MonoSingleton<GameDataManager>.instance.SetTextLanguage(_AdsBtnTxt, 700);
        _KeyText.text = string.Format("+{0}",
                                               MonoSingleton<GameDataManager>.instance._Stagedata[num - 1]._KeyMoney);
        _MileText.text = string.Format("{0}",
                                                     num);

        // All three markers are hidden first, so only the one chosen below stays active.
        _OLine.SetActive(false);
        _TLine.SetActive(false);
        _HLine.SetActive(false);

        if (num >= 100)
        {
            _HLine.SetActive(true);
        }
        else if (num >= 10)
        {
            _TLine.SetActive(true);
        }
        else
        {
            _OLine.SetActive(true);
        }
    }

    /// <summary>
    /// Hides every lock marker first. On stages 4, 10, 15, 20 and 25 it shows the matching marker
    /// if the user's flag for that skill is set, and it requests that skill's unlock whether or not
    /// the flag is set. Any other stage leaves all markers hidden and calls nothing.
    /// </summary>
    public void SkillUnLockToStage(int num)
    {
        for (int i = 0; i < _ListSkillLock.Count; i++)
        {
            _ListSkillLock[i].SetActive(false);
        }
        if (num == 4 || num == 10 || num == 15 || num == 20 || num == 25 )
        {
            switch (num)
            {
                case 4:
                    if (MonoSingleton<UserDataManager>.instance._UserInfo._IsBooster)
                    {
                        _ListSkillLock[0].SetActive(true);
                    }
                    SkillUnLock(SKILLTYPE.BOOSTER_SLOW);
                    break;
                case 10:
                    if (MonoSingleton<UserDataManager>.instance._UserInfo._IsMagnet)
                    {
                        _ListSkillLock[1].SetActive(true);
                    }
                    SkillUnLock(SKILLTYPE.MAGNET);
                    break;
                case 15:
                    if (MonoSingleton<UserDataManager>.instance._UserInfo._IsTime)
                    {
                        _ListSkillLock[2].SetActive(true);
                    }
                    SkillUnLock(SKILLTYPE.TIME);
                    break;
                case 20:
                    if (MonoSingleton<UserDataManager>.instance._UserInfo._IsLucky)
                    {
                        _ListSkillLock[3].SetActive(true);
                    }
                    SkillUnLock(SKILLTYPE.LUCKY);
                    break;
                case 25:
                    if (MonoSingleton<UserDataManager>.instance._UserInfo._IsBumper)
                    {
                        _ListSkillLock[4].SetActive(true);
                    }
                    SkillUnLock(SKILLTYPE.BUMPER);
                    break;
            }
        }
    }

    /// <summary>
    /// Flags the temp key info as saved before asking NetworkManager to renew user data for this
    /// skill with true.
    /// </summary>
    public void SkillUnLock(SKILLTYPE type)
    {
        MonoSingleton<GameInfoManager>.instance._TempUserKeyInfo._IsSaved = true;
        MonoSingleton<NetworkManager>.instance.RenewalUserDataForSkill(type, true);
    }

    public void OnStageBtn()
    {
        MonoSingleton<GameManager>.instance._ClearEffect.SetActive(false);
        SceneManager.LoadScene("Main");
    }

    public void OnRankBtn()
    {
        if (MonoSingleton<NetworkManager>.instance.CheckNetwork())
            MonoSingleton<GPGSManager>.instance.ShowLeaderboard();
        else
            MonoSingleton<GameManager>.instance.ShowToastPopup();
    }

    /// <summary>
    /// Stops play and sets the pause flag, then calls StartLoading with the current stage and the
    /// next one; from stage 7 it passes 7 and 8.
    /// </summary>
    public void OnNextStageBtn()
    {
        MonoSingleton<GameManager>.instance._ClearEffect.SetActive(false);
        MonoSingleton<GameManager>.instance._IsGamePlaying = false;
        MonoSingleton<GameInfoManager>.instance._IsPause = true;
        MonoSingleton<GameManager>.instance.StartLoading(MonoSingleton<GameManager>.instance._StageNum, MonoSingleton<GameManager>.instance._StageNum+1);
    }

    public void ShowAdsForKey()
    {
        // Only requests the ADDKEY ad; no key values change here.
        MonoSingleton<ADsManager>.instance.ShowAdditionalRewardsADs(ADsManager.ADsTYPE.ADDKEY);        
    }

    /// <summary>
    /// isfail true always disables the button: unable sprite, collider off, gray text. With false
    /// the button is enabled only when VungleHelper reports an ad ready.
    /// </summary>
    void SetAdditionKeyBtn(bool isfail)
    {
        if (isfail)
        {
            _AdditionKeyBtn.GetComponent<UISprite>().spriteName = "btn_popup_goads_unable";
            _AdditionKeyBtn.GetComponent<BoxCollider>().enabled = false;
            _AddKeyText.color = Sel_Color;
        }
        else
        {
            if (MonoSingleton<VungleHelper>.instance.ConfirmVADsReady())
            {
                _AdditionKeyBtn.GetComponent<UISprite>().spriteName = "btn_popup_goads";
                _AdditionKeyBtn.GetComponent<BoxCollider>().enabled = true;
                _AddKeyText.color = Color.white;
            }
            else
            {
                _AdditionKeyBtn.GetComponent<UISprite>().spriteName = "btn_popup_goads_unable";
                _AdditionKeyBtn.GetComponent<BoxCollider>().enabled = false;
                _AddKeyText.color = Sel_Color;
            }
        }
    }

    /// <summary>
    /// Disables the button on any result, so it stays off until the next OnEnable. The count runs
    /// only when completed is true and _AddKey is set.
    /// </summary>
    void OnEffectAddkey(bool completed)
    {
        _AdditionKeyBtn.GetComponent<UISprite>().spriteName = "btn_popup_goads_unable";
        _AdditionKeyBtn.GetComponent<BoxCollider>().enabled = false;
        if (completed && _AddKey != -1)
        {
            StartCoroutine(OnAddKeyCountAnimation());
        }
    }

    void OnEffectAddkeyForFalse()
    {
        _AdditionKeyBtn.GetComponent<UISprite>().spriteName = "btn_popup_goads_unable";
        _AdditionKeyBtn.GetComponent<BoxCollider>().enabled = false;
    }

    /// <summary>
    /// Counts from _AddKey to 2 × _AddKey at _AddKey × 0.017 per frame, about 59 frames; for
    /// example, 20 rises to 40 at 0.34 per frame. It starts the key effects and adds _AddKey to
    /// _AccumulateKeys before counting.
    /// </summary>
    IEnumerator OnAddKeyCountAnimation()
    {
        float temp_keycnt = _AddKey;
        float temp_Maxkey = temp_keycnt * 2;
        float temp_maxNum = 0;

        temp_maxNum = _AddKey * 0.017f;

        StartCoroutine(OnKeyEffect());

        MonoSingleton<GameInfoManager>.instance._AccumulateKeys += _AddKey;

        while (true)
        {
            if (temp_keycnt >= temp_Maxkey)
            {
                _IsKeyAnim = false;
                temp_keycnt = temp_Maxkey;
                sb.Length = 0;
                temp_CName = sb.AppendFormat("{0}", temp_keycnt).ToString();
                _KeyText.text = temp_CName;

                // On finish, marks the save as pending, stores _AddKey as key money, requests the
                // renewal, and clears _AddKey so a repeated completion skips the count.
                MonoSingleton<GameInfoManager>.instance._TempUserKeyInfo._IsSaved = true;
                MonoSingleton<GameInfoManager>.instance._TempUserKeyInfo._KeyMoney = _AddKey;
                MonoSingleton<NetworkManager>.instance.EenewalUserData();
                _AddKey = -1;
                break;
            }
            temp_keycnt += temp_maxNum;
            sb.Length = 0;
            temp_CName = sb.AppendFormat("{0}", (int)temp_keycnt).ToString();
            _KeyText.text = temp_CName;
            yield return null;
        }
        // Runs after the loop and doubles the key money stored above, so _AddKey 20 leaves 40.
        MonoSingleton<GameInfoManager>.instance._TempUserKeyInfo._KeyMoney *= 2;
    }

    /// <summary>
    /// Every activation re-evaluates the ad button and replays the reward count from zero.
    /// </summary>
    void OnEnable()
    {
        MonoSingleton<AndroidEscape>.instance.CState = CurrentState.INGAME_RESULT;

        // Offline shows the network icon and forces the button off.
        if (MonoSingleton<NetworkManager>.instance.CheckNetwork())
        {
            _AdsUI.spriteName = "icon_ads";
            SetAdditionKeyBtn(false);
        }
        else
        {
            _AdsUI.spriteName = "icon_netw";
            SetAdditionKeyBtn(true);
        }
        // The counted total is GameManager._KeyMoney, read at the moment the popup is enabled.
        ShowAddingKeyReward(0.5f, MonoSingleton<GameManager>.instance._KeyMoney);
    }
    public void ShowAddingKeyReward(float Delay, int keycnt)
    {
        StartCoroutine(DelayForKeyEffect(Delay, keycnt));
    }

    IEnumerator OnKeyAnimSound()
    {
        // Plays the key sound every 0.05 s while _IsAnimSnd stays true; only OnKeyEffect clears
        // it.
        _IsAnimSnd = true;
        while (true)
        {
            if (!_IsAnimSnd)
            {

                break;
            }
            MonoSingleton<SoundManager>.instance.PlayEFMForAndroid(COMMONEFFCLIP.EFF_GETKEY);
            yield return new WaitForSeconds(0.05f);
        }
    }

    /// <summary>
    /// Starts the sound loop, then spawns a pooled key effect under _MainKeyObj every 0.05 s while
    /// _IsKeyAnim is true. When a count clears the flag, this loop sees it on its next tick and
    /// stops the sound.
    /// </summary>
    IEnumerator OnKeyEffect()
    {
        _IsKeyAnim = true;
        StartCoroutine(OnKeyAnimSound());
        while (true)
        {
            if (!_IsKeyAnim)
            {
                _IsAnimSnd = false;
                break;
            }

            GameObject temp_keyEff = MonoSingleton<MapPoolManager>.instance.Instantiate("KeyEffect");
            temp_keyEff.transform.parent = _MainKeyObj;
            temp_keyEff.transform.localPosition = new Vector3(-204, -50.2f, 0);
            temp_keyEff.transform.localScale = Vector3.one;
            temp_keyEff.SetActive(true);
            yield return new WaitForSeconds(0.05f);
        }
    }

    IEnumerator DelayForKeyEffect(float Delay, int keycnt)
    {
        yield return new WaitForSeconds(Delay);
        StartCoroutine(OnKeyCountAnimation(keycnt));
    }

    /// <summary>
    /// Counts from 0 to keycnt at keycnt × 0.017 per frame, so any positive total takes about 59
    /// frames; for example, 50 rises by 0.85 per frame. A keycnt of 0 or below ends on the first
    /// check.
    /// </summary>
    IEnumerator OnKeyCountAnimation(int keycnt)
    {
        float temp_keycnt = 0;
        float temp_maxNum = 0;

            temp_maxNum = keycnt * 0.017f;

        StartCoroutine(OnKeyEffect());

        while (true)
        {
            // Float steps seldom land on the total, so the last frame writes keycnt exactly and
            // stops the effects.
            if (temp_keycnt >= keycnt)
            {
                _IsKeyAnim = false;
                temp_keycnt = keycnt;
                sb.Length = 0;
                temp_CName = sb.AppendFormat("{0}", temp_keycnt).ToString();
                _KeyText.text = temp_CName;
                break;
            }
            temp_keycnt += temp_maxNum;
            sb.Length = 0;
            // Intermediate values are shown truncated to int.
            temp_CName = sb.AppendFormat("{0}", (int)temp_keycnt).ToString();
            _KeyText.text = temp_CName;
            yield return null;
        }
    }
}
