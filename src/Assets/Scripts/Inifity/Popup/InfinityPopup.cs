/*
 * Runs the endless-mode result popup. On each activation it sets the ad button from network and ad
 * availability, then after a 0.5 s delay counts the key label up from zero to _KeyValue, one step
 * per frame. While a count runs it holds _IsKeyAnim true, which keeps OnKeyEffect spawning pooled
 * key effects. OnKeyEffect in turn keeps OnKeyAnimSound looping through _IsAnimSnd. When the count
 * ends it clears _IsKeyAnim, which stops the effects and then the sound. A completed ad bonus
 * (OnEffectAddkey with _AddKey set) counts from _AddKey to twice that and records the keys through
 * GameInfoManager and NetworkManager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Text;
using System.Collections;

public class InfinityPopup : MonoBehaviour
{
    public UILabel _MileTxt;
    public UILabel _KeyTxt;
    public Transform _ScoreObj;
    public UILabel _AdsBtnTxt;

    public PopupUI _parentPopupUI;

    public GameObject _AdditionKeyBtn;
    public UILabel _AddKeyText;
    public UISprite _AdsUI;

    public Transform _MainKeyObj;
    /// <summary>
    /// OnKeyEffect sets this and whichever count coroutine finishes clears it; while it is true a
    /// key effect spawns every 0.05 s.
    /// </summary>
    private bool _IsKeyAnim = false;

    /// <summary>
    /// Keeps OnKeyAnimSound looping; OnKeyEffect clears it once _IsKeyAnim drops, so the sound
    /// stops after the effects.
    /// </summary>
    private bool _IsAnimSnd = false;

    /// <summary>
    /// Dark gray text tint for the disabled ad button; white marks the enabled state.
    /// </summary>
    static Color Sel_Color = new Color(0.13f, 0.15f, 0.18f, 1.0f);

    /// <summary>
    /// Reused buffer for the key label; every write sets Length to 0 first so earlier digits do not
    /// remain.
    /// </summary>
    StringBuilder sb = new StringBuilder();
    /// <summary>
    /// Total counted by the animation that OnEnable starts; it is not assigned anywhere in this
    /// class.
    /// </summary>
    public int _KeyValue = 0;
    string temp_CName = string.Empty;
    /// <summary>
    /// A value of -1 means no bonus is pending. OnEffectAddkey animates only when _AddKey differs
    /// from -1, and OnAddKeyCountAnimation resets it to -1, so a repeated completion does nothing.
    /// </summary>
    public int _AddKey = -1;

    public void SetKeyTxt(string txt)
    {
        _KeyTxt.text = txt;
    }

    /// <summary>
    /// Also refreshes the ad button label through SetTextLanguage on every call. The score block
    /// shifts on x by the digit count of the truncated score: 345.9 becomes 345, which is ≥100, so
    /// x = 2.5; 7 gives -47.5. Every value ≥1000 shares 36.27, and negatives fall to -47.5.
    /// </summary>
    public void SetMileTxt_PosSetting(string txt, float score)
    {
        MonoSingleton<GameDataManager>.instance.SetTextLanguage(_AdsBtnTxt, 700);
        _MileTxt.text = txt;
        var temp_pos = _ScoreObj.localPosition;
        var temp_score = (int)score;
        if (temp_score >= 1000)
        {
            temp_pos.x = 36.27f;
        }
        else if (temp_score >= 100)
        {
            temp_pos.x = 2.5f;
        }
        else if (temp_score >= 10)
        {
            temp_pos.x = -25.23f;
        }
        else
        {
            temp_pos.x = -47.5f;
        }

        // localPosition returns a Vector3 struct copy, so the edited copy must be written back for
        // the move to apply.
        _ScoreObj.localPosition = temp_pos;
    }

    public void OnMenuBtn()
    {
        MonoSingleton<GameManager>.instance._ClearEffect.SetActive(false);
        SceneManager.LoadScene("Main");
    }

    public void OnRankBtn()
    {
        // The leaderboard opens only with a network; offline shows the toast instead.
        if (MonoSingleton<NetworkManager>.instance.CheckNetwork())
            MonoSingleton<GPGSManager>.instance.ShowLeaderboard();
        else
            MonoSingleton<GameManager>.instance.ShowToastPopup();
    }

    public void OnReplayBtn()
    {
        MonoSingleton<GameManager>.instance.ShowAdsReplayGame();
        // After requesting the replay ad, hides this popup and the parent's shared background.
        this.gameObject.SetActive(false);
        _parentPopupUI._BackGround.SetActive(false);
    }

    public void ShowAdsForKey()
    {
        // Only requests the ADDKEY reward ad; no key values change here.
        MonoSingleton<ADsManager>.instance.ShowAdditionalRewardsADs(ADsManager.ADsTYPE.ADDKEY);     
    }

    /// <summary>
    /// isfail true always gives the disabled look: unable sprite, collider off, gray text. With
    /// false the button is enabled only when VungleHelper reports an ad ready.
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
    /// Disables the button whatever the result, so it stays off until the next OnEnable. The bonus
    /// count runs only when completed is true and a bonus is pending.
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
    /// Counts from _AddKey to 2 × _AddKey in steps of _AddKey × 0.017, about 59 frames. For
    /// example, _AddKey 10 gives a step of 0.17 and runs from 10 to 20. _AddKey 0 finishes on the
    /// first check.
    /// </summary>
    IEnumerator OnAddKeyCountAnimation()
    {
        float temp_keycnt = _AddKey;
        float temp_Maxkey = temp_keycnt * 2;
        float temp_maxNum = 0;

        temp_maxNum = _AddKey * 0.017f;

        StartCoroutine(OnKeyEffect());

        // The bonus is added to the running total before the count plays.
        MonoSingleton<GameInfoManager>.instance._AccumulateKeys += _AddKey;

        while (true)
        {
            if (temp_keycnt >= temp_Maxkey)
            {
                _IsKeyAnim = false;
                temp_keycnt = temp_Maxkey;
                sb.Length = 0;
                temp_CName = sb.AppendFormat("{0}", temp_keycnt).ToString();
                _KeyTxt.text = temp_CName;
                // On finish, marks the temp key info as saved, stores _AddKey as key money,
                // requests the renewal, then clears _AddKey.
                MonoSingleton<GameInfoManager>.instance._TempUserKeyInfo._IsSaved = true;
                MonoSingleton<GameInfoManager>.instance._TempUserKeyInfo._KeyMoney = _AddKey;
                MonoSingleton<NetworkManager>.instance.EenewalUserData();
                _AddKey = -1;
                break;
            }
            temp_keycnt += temp_maxNum;
            sb.Length = 0;
            temp_CName = sb.AppendFormat("{0}", (int)temp_keycnt).ToString();
            _KeyTxt.text = temp_CName;
            // One increment per rendered frame.
            yield return null;
        }

        // Runs after the loop exits and doubles the stored infinity key value.
        MonoSingleton<GameInfoManager>.instance._TempUserInfiInfo._KeyValue *= 2;
    }

    void OnEnable()
    {
        MonoSingleton<AndroidEscape>.instance.CState = CurrentState.INGAME_RESULT;

        // Offline shows the network icon and forces the button off. Online shows the ad icon and
        // enables the button only if an ad is ready.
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
        // Runs on every enable, so the count replays from zero each time the popup is shown.
        ShowAddingKeyReward(0.5f, _KeyValue);
    }
    public void ShowAddingKeyReward(float Delay, int keycnt)
    {
        StartCoroutine(DelayForKeyEffect(Delay, keycnt));
    }

    IEnumerator OnKeyAnimSound()
    {
        _IsAnimSnd = true;
        while(true)
        {
            if (!_IsAnimSnd)
            {

                break;
            }
            // Plays the key sound every 0.05 s until _IsAnimSnd is cleared.
            MonoSingleton<SoundManager>.instance.PlayEFMForAndroid(COMMONEFFCLIP.EFF_GETKEY);
            yield return new WaitForSeconds(0.05f);
        }
    }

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

            // Spawns a pooled key effect parented under _MainKeyObj at a fixed local position. The
            // flag is read only between 0.05 s waits, so one more effect can spawn after a count
            // ends.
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
    /// Counts the label from 0 to keycnt. Up to 5 keys the step is keycnt × 0.8, so keycnt is
    /// reached within two frames. Above 5 the step is keycnt × 0.017, about 59 frames; for example,
    /// 100 rises by 1.7 per frame. A keycnt of 0 or less ends on the first check.
    /// </summary>
    IEnumerator OnKeyCountAnimation(int keycnt)
    {
        float temp_keycnt = 0;
        float temp_maxNum = 0;

        if (keycnt <= 5)
        {
            temp_maxNum = keycnt * 0.8f;
        }
        else
        {
            temp_maxNum = keycnt * 0.017f;
        }

        StartCoroutine(OnKeyEffect());

        while (true)
        {
            // Float steps seldom land on the target, so the final frame writes keycnt exactly and
            // stops the effect loop.
            if (temp_keycnt >= keycnt)
            {
                _IsKeyAnim = false;
                temp_keycnt = keycnt;
                sb.Length = 0;
                temp_CName = sb.AppendFormat("{0}", temp_keycnt).ToString();
                _KeyTxt.text = temp_CName;
                break;
            }
            temp_keycnt += temp_maxNum;
            sb.Length = 0;
            // Intermediate values are truncated to int for display.
            temp_CName = sb.AppendFormat("{0}", (int)temp_keycnt).ToString();
            _KeyTxt.text = temp_CName;
            yield return null;
        }
    }
}
