/*
 * Runs the stage fail popup. SetFailPopupInfo shows the stage number and a key reward of +0, and
 * the buttons return to Main, open the leaderboard or request a replay ad. On activation it sets
 * the ad icon from network state and gives the ad button its disabled look in both cases. No count
 * starts unless ShowAddingKeyReward is called. The count, effect and sound coroutines share
 * _IsKeyAnim and _IsAnimSnd as in the clear popup, and a completed bonus counts from _AddKey to
 * double it before recording the keys.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Text;

public class FailPopup : MonoBehaviour
{
    public UILabel _MileText;
    /// <summary>
    /// Only one of these three markers is shown, picked by the digit count of num.
    /// </summary>
    public GameObject _OLine;
    public GameObject _TLine;
    public GameObject _HLine;
    public UILabel _KeyText;
    public UILabel _AdsBtnTxt;

    public PopupUI _parentPopupUI;

    public GameObject _AdditionKeyBtn;
    public UILabel _AddKeyText;
    public UISprite _AdsUI;

    StringBuilder sb = new StringBuilder();
    static Color Sel_Color = new Color(0.13f, 0.15f, 0.18f, 1.0f);
    string temp_CName = string.Empty;
    /// <summary>
    /// A value of -1 means no bonus is pending; it is reset to -1 once the bonus count ends.
    /// </summary>
    public int _AddKey = -1;

    public Transform _MainKeyObj;
    private bool _IsKeyAnim = false;

    private bool _IsAnimSnd = false;

    /// <summary>
    /// The key text is always +0. Markers: ≥100 shows _HLine, ≥10 shows _TLine, and anything else
    /// shows _OLine; 9 gives _OLine and 10 gives _TLine.
    /// </summary>
    public void SetFailPopupInfo(int num)
    {
        MonoSingleton<GameDataManager>.instance.SetTextLanguage(_AdsBtnTxt, 700);
        _KeyText.text = string.Format("+{0}",
                                               0);
        _MileText.text = string.Format("{0}",
                                                     num);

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
    /// Requests the replay ad, then hides this popup and the parent's shared background.
    /// </summary>
    public void OnReplayBtn()
    {
        MonoSingleton<GameManager>.instance.ShowAdsReplayGame();
        this.gameObject.SetActive(false);
        _parentPopupUI._BackGround.SetActive(false);
    }

    public void ShowAdsForKey()
    {
    }

    /// <summary>
    /// isfail true forces the disabled look; false enables the button only when VungleHelper
    /// reports an ad ready. OnEnable in this class always passes true.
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
    /// Disables the button on every result, and counts only when completed is true and _AddKey is
    /// not -1.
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
    /// Counts from _AddKey to 2 × _AddKey at _AddKey × 0.017 per frame, about 59 frames. The keys
    /// are added to _AccumulateKeys and stored as 2 × _AddKey only when the count finishes; for
    /// example, _AddKey 15 stores 30.
    /// </summary>
    IEnumerator OnAddKeyCountAnimation()
    {
        float temp_keycnt = _AddKey;
        float temp_Maxkey = temp_keycnt * 2;
        float temp_maxNum = 0;

        temp_maxNum = _AddKey * 0.017f;

        StartCoroutine(OnKeyEffect());

        while (true)
        {
            if (temp_keycnt >= temp_Maxkey)
            {
                _IsKeyAnim = false;
                temp_keycnt = temp_Maxkey;
                sb.Length = 0;
                temp_CName = sb.AppendFormat("{0}", temp_keycnt).ToString();
                _KeyText.text = temp_CName;
                MonoSingleton<GameInfoManager>.instance._AccumulateKeys += _AddKey;
                MonoSingleton<GameInfoManager>.instance._TempUserKeyInfo._IsSaved = true;
                MonoSingleton<GameInfoManager>.instance._TempUserKeyInfo._KeyMoney = _AddKey*2;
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
        // After the loop the multi-user key money is doubled; this is a different record from the
        // temp key info set above.
        MonoSingleton<GameInfoManager>.instance._TempMultiUserInfo._KeyMoney *= 2;
    }

    /// <summary>
    /// No reward count is started here, unlike in the clear popup.
    /// </summary>
    void OnEnable()
    {
        MonoSingleton<AndroidEscape>.instance.CState = CurrentState.INGAME_RESULT;

        if (MonoSingleton<NetworkManager>.instance.CheckNetwork())
        {
            _AdsUI.spriteName = "icon_ads";
        }
        else
            _AdsUI.spriteName = "icon_netw";
        // Runs after either branch, so the ad button is disabled whatever the network state.
        SetAdditionKeyBtn(true);
    }

    public void ShowAddingKeyReward(float Delay, int keycnt)
    {
        // Waits Delay seconds, then counts the label up to keycnt.
        StartCoroutine(DelayForKeyEffect(Delay, keycnt));
    }

    IEnumerator OnKeyAnimSound()
    {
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
    /// Starts the sound loop and spawns a pooled key effect every 0.05 s while _IsKeyAnim holds;
    /// once the flag clears it stops the sound loop.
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
    /// The step is keycnt × 0.017, so a positive total takes about 59 frames; for example, 30 rises
    /// by 0.51 per frame. A keycnt of 0 or below ends at once and shows the exact value.
    /// </summary>
    IEnumerator OnKeyCountAnimation(int keycnt)
    {
        float temp_keycnt = 0;
        float temp_maxNum = 0;

        temp_maxNum = keycnt * 0.017f;
        StartCoroutine(OnKeyEffect());
        while (true)
        {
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
            temp_CName = sb.AppendFormat("{0}", (int)temp_keycnt).ToString();
            _KeyText.text = temp_CName;
            yield return null;
        }
    }
}
