/*
 * Fills one skill button in a skill list. Init writes the level, title and price from a
 * SKILL_INFO. SetBtnInfo refreshes the same labels from loose values, picks the upgrade icon by
 * whether the user can afford the price, and switches to the maxed-out look at level 10.
 * SetSkillRank then draws the rank bar, using a three-stick group for levels 1 to 3 and a
 * two-stick group for 4 to 9, coloured by item type. One StringBuilder is cleared before each
 * label so a single buffer serves every field.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class SkillItem : MonoBehaviour
{
    public SkillItemType _ItemType;
    public SKILL_INFO _SkillInfo { get; private set; }
    public UILabel _level;
    public UILabel _SkillTitle;
    public UILabel _Price;
    public UILabel _LockTxt;

    public GameObject _CoverObj;
    public GameObject _NoLockObj;

    public UISprite _UpTex; // 강화 텍스쳐 스프라이트
    public GameObject _MaxTitle; // 최대 강화 상태 타이틀
    public GameObject _MaxLevelObj; // 최대 강화 상태 텍스쳐
    public UISprite _BackSprite;

    StringBuilder _sb = new StringBuilder();

    public GameObject _RankPhaseThree; // 단계가 1 ~ 3 일때 표시
    public List<UISprite> _ListStickThree;
    public GameObject _RankPhaseTwo; // 단계가 4 ~ 9 일때 표시
    public List<UISprite> _ListStickTwo;

    /// <summary>
    /// lv drives the max state and the rank bar, while ulevel is only the number printed on the
    /// level label. The up icon uses the "able" sprite when price is at most the user's _KeyMoney,
    /// so a price of 500 with 500 key money counts as affordable.
    /// </summary>
    public void SetBtnInfo(int lv, string title, int price, string tname, int ulevel)
    {
        _MaxLevelObj.SetActive(false);

        if (price <= MonoSingleton<UserDataManager>.instance._UserInfo._KeyMoney)
        {
            // 업 버튼 띄우기
            _UpTex.spriteName = "icon_skillup_able";
        }
        else
        {
            _UpTex.spriteName = "icon_skillup";
        }
        MonoSingleton<GameDataManager>.instance.SetTextLanguage(_LockTxt, 131);

        // 맥스 처리
        _MaxTitle.SetActive(false);
        // Only exactly 10 counts as max, and nothing in this method turns _NoLockObj or the level
        // label back on for lower levels.
        if (lv == 10)
        {
            _NoLockObj.SetActive(false);
            _MaxTitle.SetActive(true);
            _level.gameObject.SetActive(false);
            _MaxLevelObj.SetActive(true);

            if (_ItemType == SkillItemType.ACTIVE)
            {
                _BackSprite.spriteName = "bg_frame_max_a";
            }
            else if (_ItemType == SkillItemType.PASSIVE)
            {
                _BackSprite.spriteName = "bg_frame_max_p";
            }
        }

        // 레벨 처리
        _sb.Length = 0;
        // The "#,##0" pattern adds group separators, so 1234 prints as "Lv 1,234".
        _sb.AppendFormat("Lv {0:#,##0}", ulevel);
        _level.text = _sb.ToString();
        // 제목 처리
        _sb.Length = 0;
        _sb.AppendFormat("{0}", title);

        MonoSingleton<GameDataManager>.instance.SetTextLanguage(_SkillTitle, title);

        // 가격 처리
        _sb.Length = 0;
        _sb.AppendFormat("{0:#,##0}", price);

        _Price.text = _sb.ToString();
        SetSkillRank(_ItemType, lv);
    }

    /// <summary>
    /// Writes the title label directly rather than through SetTextLanguage, and draws neither the
    /// rank bar nor the upgrade icon; SetBtnInfo covers those.
    /// </summary>
    public void Init(SKILL_INFO info)
    {
        MonoSingleton<GameDataManager>.instance.SetTextLanguage(_LockTxt, 132);

        _SkillInfo = info;

        _sb.Length = 0;
        _sb.AppendFormat("Lv {0:#,##0}", _SkillInfo.level);

        _level.text = _sb.ToString();
        _sb.Length = 0;

        _sb.AppendFormat("{0}", _SkillInfo.skilltitle);

        _SkillTitle.text = _sb.ToString(); // 스킬 명 타이틀 띄우기
        _sb.Length = 0;

        _sb.AppendFormat("{0:#,##0}", _SkillInfo.price);

        _Price.text = _sb.ToString(); // 가격 타이틀 띄우기
    }

    /// <summary>
    /// Every stick in the chosen group is first reset to gray, and then the first few are
    /// recoloured; level 10 hides both groups and returns before any colouring. Levels 4 to 9 run
    /// in pairs, filling one stick on even levels and two on odd ones, so level 6 shows one stick
    /// and level 7 shows two. A level of 0 or below, or above 10, leaves its group all gray.
    /// </summary>
    public void SetSkillRank(SkillItemType type, int level)
    {
        List<UISprite> _ListStick = null;

        if (level <= 3)
        {
            _RankPhaseThree.SetActive(true);
            _RankPhaseTwo.SetActive(false);
            _ListStick = _ListStickThree;
            for (int i = 0; i < _ListStick.Count; i++)
            {
                _ListStick[i].spriteName = "level_block_3gay";
            }
        }
        else
        {
            if (level == 10)
            {
                _RankPhaseThree.SetActive(false);
                _RankPhaseTwo.SetActive(false);
                _ListStick = null;
                return;
            }

            _RankPhaseThree.SetActive(false);
            _RankPhaseTwo.SetActive(true);
            _ListStick = _ListStickTwo;
            for (int i = 0; i < _ListStick.Count; i++)
            {
                _ListStick[i].spriteName = "level_block_2gay";
            }
        }

        string texName3 = string.Empty;
        string texName2 = string.Empty;
        // The colour comes from the _ItemType field: red for active items and green for passive
        // ones.
        switch (_ItemType)
        {
            case SkillItemType.NONE:
                break;

            case SkillItemType.ACTIVE:
                texName3 = "level_block_3red";
                texName2 = "level_block_2red";
                break;

            case SkillItemType.PASSIVE:
                texName3 = "level_block_3green";
                texName2 = "level_block_2green";
                break;
        }

        switch (level)
        {
            case 1:
                _ListStick[0].spriteName = texName3;
                break;
            case 2:
                _ListStick[0].spriteName = texName3;
                _ListStick[1].spriteName = texName3;
                break;
            case 3:
                _ListStick[0].spriteName = texName3;
                _ListStick[1].spriteName = texName3;
                _ListStick[2].spriteName = texName3;
                break;

            case 4:
                _ListStick[0].spriteName = texName2;
                break;
            case 5:
                _ListStick[0].spriteName = texName2;
                _ListStick[1].spriteName = texName2;
                break;
            case 6:
                _ListStick[0].spriteName = texName2;
                break;
            case 7:
                _ListStick[0].spriteName = texName2;
                _ListStick[1].spriteName = texName2;
                break;
            case 8:
                _ListStick[0].spriteName = texName2;
                break;
            case 9:
                _ListStick[0].spriteName = texName2;
                _ListStick[1].spriteName = texName2;
                break;
        }
    }
}
