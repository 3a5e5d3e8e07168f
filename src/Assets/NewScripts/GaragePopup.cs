/*
 * Shows one skill's upgrade popup in the garage. Init takes a SKILLTYPE and fills the title,
 * description and value labels from GameDataManager's language and skill tables, using the
 * player's level for that skill from UserDataManager. It then sets the upgrade button's look by
 * comparing the price with the player's keys. Enabling the object sets the Android escape state
 * and plays a short scale bounce, and disabling it puts the escape state back according to
 * MainMenu's current page. A press on upgrade runs SkillUpgrade, which records the price in
 * GameInfoManager's temporary key info, and then UpGradeSkillSaving, which saves through MainMenu
 * and destroys the popup only when WarnningPopup allows it. WarnningPopup reads the _IsUpgradeble
 * flag that Init sets, so Init has to run before an upgrade is attempted.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class GaragePopup : MonoSingleton<GaragePopup>
{
    /// <summary>
    /// Peak scale of the bounce in OnClickedScale. Because it is static, every instance shares it,
    /// and the code only reads it.
    /// </summary>
    private static Vector3 _smallScale = new Vector3(1.1f, 1.1f, 1.1f);

    /// <summary>
    /// Camera object that ClosePopup switches off. ExitPopup leaves it as it is.
    /// </summary>
    public GameObject _Camera;

    /// <summary>
    /// Set true in OnEnable and set false only in ClosePopup.
    /// </summary>
    public bool _IsActiveGarageInfo;

    public UILabel _PriceText; //가격
    public UILabel _TitleText; //제목
    public UILabel _ExplanText; //설명1
    public UILabel _FunctionText; //설명2

    public UILabel _InfoValueText; //수치
    public UISprite _MainTex;

    /// <summary>
    /// Skill the popup currently shows. Init stores it, and SkillUpgrade, WarnningPopup and
    /// GarageSetInfo all branch on it or pass it on.
    /// </summary>
    public SKILLTYPE _SkillType;

    //업그레이드 버튼
    public UILabel _UpgradeTxt;
    public UISprite _UpgrageTex;

    public UILabel _MaxLevelTxt;
    /// <summary>
    /// Shown when the skill's level is exactly 10, at the same time as the upgrade button object is
    /// hidden. For any other level Init only hides this object.
    /// </summary>
    public GameObject _MaxSpriteObj;

    public GameObject _BntObj;
    /// <summary>
    /// Scale captured at the start of each bounce, so the animation ends exactly where it began.
    /// </summary>
    private Vector3 _startScale;
    public Transform _PopupTrans;

    //업그레이드 가능 상태값.
    private bool _IsUpgradeble;


    /// <summary>
    /// Rows for the scroll view callbacks below. Items are read by index, so the count the view
    /// receives must match this list.
    /// </summary>
    List<PRODUCT_INFO> _productInfo = new List<PRODUCT_INFO>();

    /// <summary>
    /// Progress rate of each bounce phase. f grows by unscaledDeltaTime * 7 per frame, so a phase
    /// reaches 1 after about 1/7 of a second.
    /// </summary>
    private float _speed = 7f;


    #region ScrollView 관련
    //초기데이터셋팅
    public int OnGetActiveItemCount()
    {
        // Returns the list size, which is zero while the list is empty.
        return _productInfo.Count;
    }

    /// <summary>
    /// Binds the entry at index to the ProductItem component on item. The index must lie in
    /// 0..Count-1, or the list indexer throws ArgumentOutOfRangeException, and item must carry a
    /// ProductItem component.
    /// </summary>
    public void OnUpdateActiveItem(int index, GameObject item)
    {
        item.GetComponent<ProductItem>().Init(_productInfo[index]);
    }
    #endregion
    #region 기본 Unity 함수들

    void OnEnable()
    {
        // Sets AndroidEscape's state to the popup while it is enabled. OnDisable sets it back to a
        // page state.
        MonoSingleton<AndroidEscape>.instance.CState = CurrentState.GARAGE_POPUP;

        _IsActiveGarageInfo = true;

        // A new bounce starts on every enable. Unity stops coroutines when the object is
        // deactivated, so a bounce cut short that way is not resumed.
        StartCoroutine(OnClickedScale());
    }

    public override void OnDisable()
    {
        // Picks the escape state that matches MainMenu's current page. For any page not listed
        // here, the state stays at the popup's value.
        switch (MonoSingleton<MainMenu>.instance._curPage)
        {
            case PAGE.P_LOBBY:
            MonoSingleton<AndroidEscape>.instance.CState = CurrentState.STAGE_PAGE;
                break;
            case PAGE.P_INFINITE:
                MonoSingleton<AndroidEscape>.instance.CState = CurrentState.INFINITY_PAGE;
                break;
            case PAGE.P_VS:
                MonoSingleton<AndroidEscape>.instance.CState = CurrentState.MULTI_PAGE;
                break;
            case PAGE.P_GARAGE:
                MonoSingleton<AndroidEscape>.instance.CState = CurrentState.GARAGE;
                break;
        }
    }

    #endregion


    #region GaragePopup 클래스에 해당 하는 함수들.

    //밑에 효과------
    IEnumerator OnClickedScale()
    {
        // The bounce is relative to whatever scale the popup has when it starts, not to a fixed
        // size.
        _startScale = _PopupTrans.localScale;

        float f = 0;
        // The first phase eases from the start scale toward 1.1. Unscaled time keeps it moving
        // even when Time.timeScale is 0.
        while (f < 1)
        {
            f += (Time.unscaledDeltaTime * _speed);
            // The accumulated f is passed as SpringLerp's time argument. Each frame therefore
            // blends from the same fixed start by a larger fraction, rather than stepping on from
            // the previous frame's scale.
            _PopupTrans.localScale = NGUIMath.SpringLerp(_startScale, _smallScale, 8, f);
            yield return null;
        }
        // The second phase springs back from 1.1 toward the start scale.
        f = 0;
        while (f < 1)
        {
            f += (Time.unscaledDeltaTime * _speed);
            _PopupTrans.localScale = NGUIMath.SpringLerp(_smallScale, _startScale, 8, f);
            yield return null;
        }
        // Snaps to the exact start scale, because the spring blend can stop short of its target
        // when f passes 1.
        _PopupTrans.localScale = _startScale;
    }

    /// <summary>
    /// Each skill case follows the same pattern. It returns at once if the skill's owned flag is
    /// set; otherwise it sets the icon and three text keys. It then either shows the level-10
    /// value, or computes the gain to the next level, shows the price for the current level and
    /// updates the button. Skill tables are read at the current level and at level + 1, so below
    /// level 10 the table needs an entry at level + 1.
    /// </summary>
    public void Init(SKILLTYPE type)
    {
        //업그레이드 버튼 다국어 미리 설정.
        MonoSingleton<GameDataManager>.instance.SetTextLanguage(_UpgradeTxt, 130);

        // The type is stored before any early return, so SkillUpgrade and GarageSetInfo still see
        // it when a case returns for an owned skill.
        _SkillType = type;

        // Only a level of exactly 10 sets this. NONE leaves it false, falls through to the end and
        // hides the max sprite. Cases that return early never reach that step, so the labels keep
        // their previous content.
        bool IsMax = false;

        //기능 타입의 따라서, info에 대한 초기화.
        switch (_SkillType)
        {
            case SKILLTYPE.NONE:
                break;
            case SKILLTYPE.BOOSTER:
            //이미 가지고 있는 스킬이라면, 업그레이드 불가능. 돌아가 주세요
                if(MonoSingleton<UserDataManager>.instance._UserInfo._IsBooster)
                    return;


                _MainTex.spriteName = "skill_icon_muffler2";

                MonoSingleton<GameDataManager>.instance.SetTextLanguage(_TitleText, 100); //제목
                MonoSingleton<GameDataManager>.instance.SetTextLanguage(_ExplanText, 101); //설명1
                MonoSingleton<GameDataManager>.instance.SetTextLanguage(_FunctionText, 102);//설명2   

                // Level 10 is treated as the top. Only the current value is shown, no price is
                // written and SetUpgradeBtn is not called, so _IsUpgradeble keeps its earlier
                // value (false on a fresh popup).
                if (MonoSingleton<UserDataManager>.instance._UserInfo._BoosterLevel == 10)
                {
                    IsMax = true;

                    MonoSingleton<GameDataManager>.instance.SetTextLanguage(_InfoValueText, 104, MonoSingleton<GameDataManager>.instance._BoosterSkillData[MonoSingleton<UserDataManager>.instance._UserInfo._BoosterLevel]._fvalue);
                }
                else
                {

                    float before_value = MonoSingleton<GameDataManager>.instance._BoosterSkillData[MonoSingleton<UserDataManager>.instance._UserInfo._BoosterLevel]._fvalue;
                    float after_value = MonoSingleton<GameDataManager>.instance._BoosterSkillData[MonoSingleton<UserDataManager>.instance._UserInfo._BoosterLevel + 1]._fvalue;

                    // Gain from the next level. For example, 1.2 now and 1.45 next gives 0.25,
                    // rounded to two decimals for the label.
                    float interest = after_value - before_value;
                    interest = (float)Math.Round(interest, 2);

                    MonoSingleton<GameDataManager>.instance.SetTextLanguage(_InfoValueText, 103, before_value, interest);


                    // The price row for the current level is both displayed and compared with the
                    // player's keys.
                    _PriceText.text = MonoSingleton<GameDataManager>.instance._SkillPriceData[MonoSingleton<UserDataManager>.instance._UserInfo._BoosterLevel]._value.ToString();
                    SetUpgradeBtn(MonoSingleton<GameDataManager>.instance._SkillPriceData[MonoSingleton<UserDataManager>.instance._UserInfo._BoosterLevel]._value, MonoSingleton<UserDataManager>.instance._UserInfo._KeyMoney);

                }
                
                break;
            case SKILLTYPE.BUMPER:
                if (MonoSingleton<UserDataManager>.instance._UserInfo._IsBumper)
                    return;


                _MainTex.spriteName = "skill_icon_bumper2";

                MonoSingleton<GameDataManager>.instance.SetTextLanguage(_TitleText, 115); //제목
                MonoSingleton<GameDataManager>.instance.SetTextLanguage(_ExplanText, 116); //설명1
                MonoSingleton<GameDataManager>.instance.SetTextLanguage(_FunctionText, 117);//설명2

                if (MonoSingleton<UserDataManager>.instance._UserInfo._BumperLevel == 10)
                {
                    IsMax = true;

                    MonoSingleton<GameDataManager>.instance.SetTextLanguage(_InfoValueText, 104, MonoSingleton<GameDataManager>.instance._BumperSkillData[MonoSingleton<UserDataManager>.instance._UserInfo._BumperLevel]._fvalue);

                }
                else
                {
                    // Bumper values come from the integer field, converted to float, while the max
                    // branch above reads the float field instead.
                    float before_value = MonoSingleton<GameDataManager>.instance._BumperSkillData[MonoSingleton<UserDataManager>.instance._UserInfo._BumperLevel]._ivalue;
                    float after_value = MonoSingleton<GameDataManager>.instance._BumperSkillData[MonoSingleton<UserDataManager>.instance._UserInfo._BumperLevel + 1]._ivalue;

                    float interest = after_value - before_value;
                    interest = (float)Math.Round(interest, 2);

                    MonoSingleton<GameDataManager>.instance.SetTextLanguage(_InfoValueText, 118, before_value, interest);


                    _PriceText.text = MonoSingleton<GameDataManager>.instance._SkillPriceData[MonoSingleton<UserDataManager>.instance._UserInfo._BumperLevel]._value.ToString();
                    SetUpgradeBtn(MonoSingleton<GameDataManager>.instance._SkillPriceData[MonoSingleton<UserDataManager>.instance._UserInfo._BumperLevel]._value, MonoSingleton<UserDataManager>.instance._UserInfo._KeyMoney);

                }

                
                break;
            case SKILLTYPE.LUCKY:
               if(MonoSingleton<UserDataManager>.instance._UserInfo._IsLucky)
                    return;

                _MainTex.spriteName = "skill_icon_antenna2";

                MonoSingleton<GameDataManager>.instance.SetTextLanguage(_TitleText, 110); //제목
                MonoSingleton<GameDataManager>.instance.SetTextLanguage(_ExplanText, 111); //설명1
                MonoSingleton<GameDataManager>.instance.SetTextLanguage(_FunctionText, 112);//설명2

                if (MonoSingleton<UserDataManager>.instance._UserInfo._LuckyLevel == 10)
                {
                    IsMax = true;

                    MonoSingleton<GameDataManager>.instance.SetTextLanguage(_InfoValueText, 104, MonoSingleton<GameDataManager>.instance._LuckySkillData[MonoSingleton<UserDataManager>.instance._UserInfo._LuckyLevel]._fvalue);

                }
                else
                {
                    // Lucky also reads the integer field, so the gain is a whole number. For
                    // example, 3 now and 5 next shows 2.
                    float before_value = MonoSingleton<GameDataManager>.instance._LuckySkillData[MonoSingleton<UserDataManager>.instance._UserInfo._LuckyLevel]._ivalue;
                    float after_value = MonoSingleton<GameDataManager>.instance._LuckySkillData[MonoSingleton<UserDataManager>.instance._UserInfo._LuckyLevel + 1]._ivalue;

                    float interest = after_value - before_value;
                    interest = (float)Math.Round(interest, 2);

                    MonoSingleton<GameDataManager>.instance.SetTextLanguage(_InfoValueText, 113, before_value, interest);


                    _PriceText.text = MonoSingleton<GameDataManager>.instance._SkillPriceData[MonoSingleton<UserDataManager>.instance._UserInfo._LuckyLevel]._value.ToString();
                    SetUpgradeBtn(MonoSingleton<GameDataManager>.instance._SkillPriceData[MonoSingleton<UserDataManager>.instance._UserInfo._LuckyLevel]._value, MonoSingleton<UserDataManager>.instance._UserInfo._KeyMoney);

                }
                
                break;
            case SKILLTYPE.MAGNET:
                if (MonoSingleton<UserDataManager>.instance._UserInfo._IsMagnet)
                    return;

                _MainTex.spriteName = "skill_icon_gauge2";

                MonoSingleton<GameDataManager>.instance.SetTextLanguage(_TitleText, 125); //제목
                MonoSingleton<GameDataManager>.instance.SetTextLanguage(_ExplanText, 126); //설명1
                MonoSingleton<GameDataManager>.instance.SetTextLanguage(_FunctionText, 127);//설명2

                if (MonoSingleton<UserDataManager>.instance._UserInfo._MagnetLevel == 10)
                {
                    IsMax = true;

                    MonoSingleton<GameDataManager>.instance.SetTextLanguage(_InfoValueText, 104, MonoSingleton<GameDataManager>.instance._MagnetSkillData[MonoSingleton<UserDataManager>.instance._UserInfo._MagnetLevel]._fvalue);

                }
                else
                {
                    // Magnet reads the float field, as Booster does.
                    float before_value = MonoSingleton<GameDataManager>.instance._MagnetSkillData[MonoSingleton<UserDataManager>.instance._UserInfo._MagnetLevel]._fvalue;
                    float after_value = MonoSingleton<GameDataManager>.instance._MagnetSkillData[MonoSingleton<UserDataManager>.instance._UserInfo._MagnetLevel + 1]._fvalue;

                    float interest = after_value - before_value;
                    interest = (float)Math.Round(interest, 2);

                    MonoSingleton<GameDataManager>.instance.SetTextLanguage(_InfoValueText, 128, before_value, interest);


                    _PriceText.text = MonoSingleton<GameDataManager>.instance._SkillPriceData[MonoSingleton<UserDataManager>.instance._UserInfo._MagnetLevel]._value.ToString();
                    SetUpgradeBtn(MonoSingleton<GameDataManager>.instance._SkillPriceData[MonoSingleton<UserDataManager>.instance._UserInfo._MagnetLevel]._value, MonoSingleton<UserDataManager>.instance._UserInfo._KeyMoney);

                }

                
                break;
            case SKILLTYPE.SLOW:
            if(MonoSingleton<UserDataManager>.instance._UserInfo._IsSlow)
                    return;

                _MainTex.spriteName = "skill_icon_wheel2";

                MonoSingleton<GameDataManager>.instance.SetTextLanguage(_TitleText, 105); //제목
                MonoSingleton<GameDataManager>.instance.SetTextLanguage(_ExplanText, 106); //설명1
                MonoSingleton<GameDataManager>.instance.SetTextLanguage(_FunctionText, 107);//설명2

                if (MonoSingleton<UserDataManager>.instance._UserInfo._SlowLevel == 10)
                {
                    IsMax = true;

                    MonoSingleton<GameDataManager>.instance.SetTextLanguage(_InfoValueText, 104, MonoSingleton<GameDataManager>.instance._SlowSkillData[MonoSingleton<UserDataManager>.instance._UserInfo._SlowLevel]._fvalue);

                }
                else
                {
                    float before_value = MonoSingleton<GameDataManager>.instance._SlowSkillData[MonoSingleton<UserDataManager>.instance._UserInfo._SlowLevel]._fvalue;
                    float after_value = MonoSingleton<GameDataManager>.instance._SlowSkillData[MonoSingleton<UserDataManager>.instance._UserInfo._SlowLevel + 1]._fvalue;

                    // Slow subtracts the next value from the current one, so a falling value shows
                    // as a positive gain. For example, 0.9 now and 0.8 next gives 0.1.
                    float interest = before_value - after_value;
                    interest = (float)Math.Round(interest, 2);

                    MonoSingleton<GameDataManager>.instance.SetTextLanguage(_InfoValueText, 108, before_value, interest);


                    _PriceText.text = MonoSingleton<GameDataManager>.instance._SkillPriceData[MonoSingleton<UserDataManager>.instance._UserInfo._SlowLevel]._value.ToString();
                    SetUpgradeBtn(MonoSingleton<GameDataManager>.instance._SkillPriceData[MonoSingleton<UserDataManager>.instance._UserInfo._SlowLevel]._value, MonoSingleton<UserDataManager>.instance._UserInfo._KeyMoney);

                }
                
                break;
            case SKILLTYPE.TIME:
            if(MonoSingleton<UserDataManager>.instance._UserInfo._IsTime)
                    return;

                _MainTex.spriteName = "skill_icon_spoiler2";

                MonoSingleton<GameDataManager>.instance.SetTextLanguage(_TitleText, 120); //제목
                MonoSingleton<GameDataManager>.instance.SetTextLanguage(_ExplanText, 121); //설명1
                MonoSingleton<GameDataManager>.instance.SetTextLanguage(_FunctionText, 122);//설명2

                if (MonoSingleton<UserDataManager>.instance._UserInfo._TimeLevel == 10)
                {
                    IsMax = true;

                    MonoSingleton<GameDataManager>.instance.SetTextLanguage(_InfoValueText, 104, MonoSingleton<GameDataManager>.instance._TimeSkillData[MonoSingleton<UserDataManager>.instance._UserInfo._TimeLevel]._fvalue);

                }
                else
                {
                    float before_value = MonoSingleton<GameDataManager>.instance._TimeSkillData[MonoSingleton<UserDataManager>.instance._UserInfo._TimeLevel]._fvalue;
                    float after_value = MonoSingleton<GameDataManager>.instance._TimeSkillData[MonoSingleton<UserDataManager>.instance._UserInfo._TimeLevel + 1]._fvalue;

                    // Time also takes current minus next, but scales by 10 and back by 0.1 before
                    // rounding. For example, 3.5 and 3.0 give (35 - 30) * 0.1 = 0.5.
                    float interest = (before_value * 10) - (after_value * 10);
                    interest = interest * (0.1f);
                    interest = (float)Math.Round(interest, 2);

                    MonoSingleton<GameDataManager>.instance.SetTextLanguage(_InfoValueText, 123, before_value, interest);


                    _PriceText.text = MonoSingleton<GameDataManager>.instance._SkillPriceData[MonoSingleton<UserDataManager>.instance._UserInfo._TimeLevel]._value.ToString();
                    SetUpgradeBtn(MonoSingleton<GameDataManager>.instance._SkillPriceData[MonoSingleton<UserDataManager>.instance._UserInfo._TimeLevel]._value, MonoSingleton<UserDataManager>.instance._UserInfo._KeyMoney);

                }
                
                break;
        }

        // Reached by NONE and by every case that did not return early. A max-level skill hides the
        // upgrade button object; any other skill hides only the max sprite.
        if(IsMax)
        {
            // A fixed string, not passed through SetTextLanguage like the other labels.
            _MaxLevelTxt.text = "MAX LEVEL";
            _MaxSpriteObj.SetActive(true);
            _BntObj.SetActive(false);
        }
        else
        {
            _MaxSpriteObj.SetActive(false);
        }


    }

    //유저키와 현재스킬증가값을 나누어 가능여부 체크하기.
    void SetUpgradeBtn(int price, int userkeycnt)
    {
        // Equal amounts count as affordable. A price of 300 with 300 keys enables the button; with
        // 299 keys the button is dimmed.
        if (price <= userkeycnt)
        {
            // This is the only place _IsUpgradeble is set, so the flag reflects the keys at the
            // last Init, which is when WarnningPopup reads it.
            _IsUpgradeble = true;

            _PriceText.alpha = 1f;
            _UpgradeTxt.alpha = 1f;

            _UpgrageTex.spriteName = "btn_upgrade_able";
        }
        else
        {
            _IsUpgradeble = false;

            _PriceText.alpha = 0.3f;
            _UpgradeTxt.alpha = 0.3f;

            _UpgrageTex.spriteName = "btn_upgrade_unable";
        }
    }
    /// <summary>
    /// Closes without saving. It turns off the popup camera, clears the open flag and destroys the
    /// object in the same frame.
    /// </summary>
    public void ClosePopup()
    {
        _Camera.SetActive(false);
        _IsActiveGarageInfo = false;
        // DestroyImmediate removes the object before the call returns, so no code on this
        // component should run after it.
        DestroyImmediate(this.gameObject);
    }
    /// <summary>
    /// Looks up the owned flag and the current-level price for the stored skill. When the keys
    /// cover the price, it writes the price into GameInfoManager's temporary key info. It then
    /// calls UpGradeSkillSaving whether or not the keys covered it, and that method decides from
    /// _IsUpgradeble whether to save. An owned skill returns before anything is written or saved,
    /// and NONE goes straight to UpGradeSkillSaving.
    /// </summary>
    public void SkillUpgrade()
    {
        int price = 0;

        switch(_SkillType)
        {
            case SKILLTYPE.NONE:
                break;
            case SKILLTYPE.BOOSTER:

                if (MonoSingleton<UserDataManager>.instance._UserInfo._IsBooster)
                    return;
            
            //스킬 레벨 구하기

                price = MonoSingleton<GameDataManager>.instance._SkillPriceData[MonoSingleton<UserDataManager>.instance._UserInfo._BoosterLevel]._value;

            //스킬 업그레이드 가능여부 판단.
                if (MonoSingleton<UserDataManager>.instance._UserInfo._KeyMoney >= price)
                {
                    MonoSingleton<GameInfoManager>.instance._TempUserKeyInfo._IsSaved = true;
                    // This field receives the price, not the player's remaining keys. The player's
                    // own key count is not changed in this method.
                    MonoSingleton<GameInfoManager>.instance._TempUserKeyInfo._KeyMoney = price; //사용한 키값 저장.
                }
                else
                {
                    //돈이 없어서 불가능.
                }


                break;
            case SKILLTYPE.BUMPER:
                if (MonoSingleton<UserDataManager>.instance._UserInfo._IsBumper)
                    return;

                price = MonoSingleton<GameDataManager>.instance._SkillPriceData[MonoSingleton<UserDataManager>.instance._UserInfo._BumperLevel]._value;

                if (MonoSingleton<UserDataManager>.instance._UserInfo._KeyMoney >= price)
                {
                    MonoSingleton<GameInfoManager>.instance._TempUserKeyInfo._IsSaved = true;
                    MonoSingleton<GameInfoManager>.instance._TempUserKeyInfo._KeyMoney = price; //사용한 키값 저장.
                }
                else
                {
                    //돈이 없어서 불가능.
                }

                
                break;
            case SKILLTYPE.LUCKY:
                if (MonoSingleton<UserDataManager>.instance._UserInfo._IsLucky)
                    return;

                price = MonoSingleton<GameDataManager>.instance._SkillPriceData[MonoSingleton<UserDataManager>.instance._UserInfo._LuckyLevel]._value;

                if (MonoSingleton<UserDataManager>.instance._UserInfo._KeyMoney >= price)
                {
                    MonoSingleton<GameInfoManager>.instance._TempUserKeyInfo._IsSaved = true;
                    MonoSingleton<GameInfoManager>.instance._TempUserKeyInfo._KeyMoney = price; //사용한 키값 저장.
                }
                else
                {
                    //돈이 없어서 불가능.
                }
                
                break;
            case SKILLTYPE.MAGNET:
                if (MonoSingleton<UserDataManager>.instance._UserInfo._IsMagnet)
                    return;

                price = MonoSingleton<GameDataManager>.instance._SkillPriceData[MonoSingleton<UserDataManager>.instance._UserInfo._MagnetLevel]._value;

                if (MonoSingleton<UserDataManager>.instance._UserInfo._KeyMoney >= price)
                {
                    MonoSingleton<GameInfoManager>.instance._TempUserKeyInfo._IsSaved = true;
                    MonoSingleton<GameInfoManager>.instance._TempUserKeyInfo._KeyMoney = price; //사용한 키값 저장.
                }
                else
                {
                    //돈이 없어서 불가능.
                }
                
                break;
            case SKILLTYPE.SLOW:
                if (MonoSingleton<UserDataManager>.instance._UserInfo._IsSlow)
                    return;

                price = MonoSingleton<GameDataManager>.instance._SkillPriceData[MonoSingleton<UserDataManager>.instance._UserInfo._SlowLevel]._value;

                if (MonoSingleton<UserDataManager>.instance._UserInfo._KeyMoney >= price)
                {
                    MonoSingleton<GameInfoManager>.instance._TempUserKeyInfo._IsSaved = true;
                    MonoSingleton<GameInfoManager>.instance._TempUserKeyInfo._KeyMoney = price; //사용한 키값 저장.
                }
                else
                {
                    //돈이 없어서 불가능.
                }
                
                break;
            case SKILLTYPE.TIME:
                if (MonoSingleton<UserDataManager>.instance._UserInfo._IsTime)
                    return;

                price = MonoSingleton<GameDataManager>.instance._SkillPriceData[MonoSingleton<UserDataManager>.instance._UserInfo._TimeLevel]._value;

                if (MonoSingleton<UserDataManager>.instance._UserInfo._KeyMoney >= price)
                {
                    MonoSingleton<GameInfoManager>.instance._TempUserKeyInfo._IsSaved = true;
                    MonoSingleton<GameInfoManager>.instance._TempUserKeyInfo._KeyMoney = price; //사용한 키값 저장.
                }
                else
                {
                    //돈이 없어서 불가능.
                }



                break;
        }

        UpGradeSkillSaving();
    }

    public void UpGradeSkillSaving()
    {
        // Saving and closing happen only when WarnningPopup returns true. On false the popup stays
        // open.
        if (!WarnningPopup()) 
            return;

        // MainMenu performs the save for the stored skill type, and ExitPopup then destroys this
        // popup.
        MonoSingleton<MainMenu>.instance.SavingUserSkillData(_SkillType);

        ExitPopup();
    }

    //업그레이드 팝업
    bool WarnningPopup()
    {
        // Looks up a scene object by the exact name "Garage". GameObject.Find only returns active
        // objects, so if the garage page is inactive this returns false and no warning is shown.
        GameObject garagePage = GameObject.Find("Garage");

        //경고창 page가 있을 때만 켜질 수 있도록,
        if (garagePage != null)
        {
            if (_IsUpgradeble)
            {


                return true; //경고창 실행.
            }
            else
            {
                // Hands the skill to GaragePage.WarnningPopup with false, while the popup itself
                // stays open.
                garagePage.GetComponent<GaragePage>().WarnningPopup(false, _SkillType);

                return false;//구매 가능한 상태가 아님.
            }
        }
        else
        {
            return false;
        }



    }

    /// <summary>
    /// Re-runs Init with the stored type. For an owned skill, Init returns early, so the labels
    /// keep their old text.
    /// </summary>
    void GarageSetInfo()
    {
        Init(_SkillType);
    }

    //홈으로 복귀.
    public void ExitPopup()
    {
        // Turns the three MainMenu light objects back on before the popup is destroyed. Unlike
        // ClosePopup, it does not touch _Camera or _IsActiveGarageInfo.
        MonoSingleton<MainMenu>.instance._StageLight.SetActive(true);
        MonoSingleton<MainMenu>.instance._InfiLight.SetActive(true);
        MonoSingleton<MainMenu>.instance._VSLight.SetActive(true);

        DestroyImmediate(this.gameObject);
    }
    #endregion
}
