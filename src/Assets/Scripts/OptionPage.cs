/*
 * Drives the options screen: it fades its background in when enabled, shows the app version and
 * sound icons, switches background music and effect sounds in LocalDatabase, and forwards social,
 * leaderboard, cloud save, credit, language and tutorial actions to singleton managers. A
 * developer panel reads and edits fields of UserDataManager's _UserInfo directly, rebuilding each
 * label with one shared StringBuilder and NGUI color markup. Cloud actions start a polling
 * coroutine that waits for GameInfoManager._GNS to leave NONE, prints the outcome and resets it.
 * Page exits fade the background back in before handing the page to MainMenu.EndPage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// 옵션화면.
public class OptionPage : CPage
{
	// 버튼.
	public GameObject _BgmBtn;
	public GameObject _EffectBtn;
	public GameObject _RankBtn;
	public GameObject _FacebookBtn;
	public GameObject _TutorialBtn;
	public GameObject _NoADsBtn;
	public GameObject _AboutBesideBtn;

    // 버전표시 라벨
    public UILabel _Version;

    // 언어변환 팝업창.
    public GameObject _LanguagePopup;

	// 토글 정보
	public bool _IsRankToggle = true;
	public bool _IsFaceBookToggle = true;
	public bool _IsTutorialToggle = true;
	public bool _IsNoAdsToggle = true;
	public bool _IsAboutBesideToggle = true;

	// 프롤로그 팝업.
	public GameObject _HowT_ProlPopup;

	// 인앱퍼체이스 복원 버튼.
	public GameObject _RestoreBtn;

	// 개발자팝업.
	public GameObject _UserInfoDev;

	// 유저정보.
	public GameObject _UserInfo;
	public List<GameObject> _LUserInfo;

    // 스테이지 정보.
    public GameObject _StageInfo;
	/// <summary>
	/// Labels for per-stage best scores on the developer panel; each entry must carry a UILabel,
	/// and StageInfoPage lays them out in three columns by index.
	/// </summary>
	public List<GameObject> _LStagescore;
	public UILabel _TotalStageScore;
	public UILabel _UserID;
	public UILabel _TotalScore;
	public UILabel _FinalStage;
	public UILabel _KeyCnt;
	public UILabel _DestroyCar;
	public UILabel _ClearCnt;
	public UILabel _EatParts;
	public UILabel _EatOil;
	public UILabel _InfiniteBest;
	public UILabel _InfiniteTotal;
	public UILabel _MultiID;
	public UILabel _MultiScore;
	public UILabel _MultiOdd;
	public UILabel _MultiWinCnt;
	public UILabel _MultiLoseCnt;
	public UILabel _MultiWinStreak;
	public UILabel _MultiLoseStreak;
	public UILabel _BoosterSkillLV;
	public UILabel _SlowskillLV;
	public UILabel _TimeSkillLV;
	public UILabel _BumperSkillLV;
	public UILabel _LuckySkillLV;
	public UILabel _MagnetSkillLV;
	public UILabel _BoostartSkillLock;
	public UILabel _SlowSkillLock;
	public UILabel _TimeskillLock;
	public UILabel _BumperskillLock;
	public UILabel _LuckySkillLock;
	public UILabel _MagnetSkillLock;
	public UILabel _ConsumeOil;
	public UILabel _TotalCombo;
	public UILabel _BestCombo;
	public UILabel _TotalPlayTime;
	public UILabel _TotalFeverCnt;
	public UILabel _TotalHitCnt;
	public UILabel _StageFailCnt;
	public UILabel _IsADs;
    public UILabel _savetxt;
	public UILabel _loadtxt;
	public GameObject _UserInfoBtn;
	public GameObject _StageInfoBtn;

    // 최신버전 체크.
    public GameObject _ToastPopup;
    /// <summary>
    /// Both toast labels get the same language entry in ShowToastPopup.
    /// </summary>
    public UILabel _ToastTxt_1;
    public UILabel _ToastTxt_2;

    /// <summary>
    /// Runs each time the page object is enabled, not just once, so the fade-in and the refresh of
    /// version and sound icons repeat on every visit.
    /// </summary>
    void OnEnable()
	{
		// StartCoroutine runs StartPageEvent up to its first yield right away, so the background
		// alpha is already set to 1 and lowered once before Init runs.
		StartCoroutine(StartPageEvent());
		Init();
	}

	// 초기화
	void Init()
	{
		// Registers this page object with the purchaser every time the page opens, so the
		// purchaser always holds the current options object.
		MonoSingleton<InAppPurchaser>.instance._OptionPopup = gameObject;

		// The restore button starts hidden on every open; nothing in this class shows it again.
		_RestoreBtn.SetActive(false);
        _Version.text = string.Format("Ver {0}", Application.version);

		// Sound icons are read from LocalDatabase rather than kept here, so they match settings
		// changed elsewhere while the page was closed.
		RefreshOptionPage();

	}

	// 개발자 정보창
	public void OnUserInfoDev()
	{
		// Opens the developer panel on the user tab; UserInfoPage refills every label from the
		// current _UserInfo values.
		_UserInfoDev.SetActive(true);
		UserInfoPage();
	}

	public void ExitUserInfoDev()
	{
		_UserInfoDev.SetActive(false);
	}

	// 유저정보 페이지.
	public void UserInfoPage()
	{
		// Only one of the two tabs is visible at a time, and the button for the tab being shown is
		// hidden so only the other tab can be chosen.
		_UserInfo.SetActive(true);
		_StageInfo.SetActive(false);

		_UserInfoBtn.SetActive(false);
		_StageInfoBtn.SetActive(true);

		// The shared StringBuilder must be cleared with Length = 0 before every AppendFormat, or
		// each label would also contain the text of all earlier labels.
		sb.Length = 0;
		// [ff0000] and [-] are NGUI color tags that draw the value in red and then return to the
		// label's own color.
		_UserID.text = sb.AppendFormat("아이디 : [ff0000]{0}[-]", MonoSingleton<UserDataManager>.instance._UserInfo._ID).ToString();

		sb.Length = 0;
		_TotalScore.text = sb.AppendFormat("스테이지 총 점수 : [ff0000]{0}[-] 점", MonoSingleton<UserDataManager>.instance._UserInfo._TotalScore).ToString();

		sb.Length = 0;
		_FinalStage.text = sb.AppendFormat("최종 클리어 스테이지 : [ff0000]{0}[-] 스테이지", MonoSingleton<UserDataManager>.instance._UserInfo._LastStage).ToString();

		sb.Length = 0;
		_KeyCnt.text = sb.AppendFormat("키 갯수 : [ff0000]{0}[-] 개", MonoSingleton<UserDataManager>.instance._UserInfo._KeyMoney).ToString();

		sb.Length = 0;
		_DestroyCar.text = sb.AppendFormat("폭발된 횟수 : [ff0000]{0}[-] 번", MonoSingleton<UserDataManager>.instance._UserInfo._DestroyCnt).ToString();

		sb.Length = 0;
		_ClearCnt.text = sb.AppendFormat("스테이지 클리어 횟수 : [ff0000]{0}[-] 회", MonoSingleton<UserDataManager>.instance._UserInfo._ClearStageCnt).ToString();

		sb.Length = 0;
		_EatParts.text = sb.AppendFormat("부품 아이템을 획득한 횟수 : [ff0000]{0}[-] 회", MonoSingleton<UserDataManager>.instance._UserInfo._GetItemCnt).ToString();

		sb.Length = 0;
		_EatOil.text = sb.AppendFormat("오일 아이템을 획득한 횟수 : [ff0000]{0}[-] 회", MonoSingleton<UserDataManager>.instance._UserInfo._GetOilCnt).ToString();

		sb.Length = 0;
		_InfiniteBest.text = sb.AppendFormat("무한모드 최고 도달 거리 : [ff0000]{0}[-] Miles", MonoSingleton<UserDataManager>.instance._UserInfo._InfiBestMiles).ToString();

		sb.Length = 0;
		_InfiniteTotal.text = sb.AppendFormat("무한모드 총 주행한 거리 : [ff0000]{0}[-] Miles", MonoSingleton<UserDataManager>.instance._UserInfo._InfiTotalMiles).ToString();

		sb.Length = 0;
		_MultiID.text = sb.AppendFormat("멀티 모드 아이디 : [ff0000]{0}[-]", MonoSingleton<UserDataManager>.instance._UserInfo._MultiID).ToString();

		sb.Length = 0;
		_MultiScore.text = sb.AppendFormat("멀티 모드 총 점수 : [ff0000]{0}[-] 점", MonoSingleton<UserDataManager>.instance._UserInfo._Score).ToString();

		sb.Length = 0;
		_MultiOdd.text = sb.AppendFormat("멀티 모드 승률 : [ff0000]{0}[-] %", MonoSingleton<UserDataManager>.instance._UserInfo._Odds).ToString();

		sb.Length = 0;
		_MultiWinCnt.text = sb.AppendFormat("멀티 모드 총 이긴 횟수 : [ff0000]{0}[-] 회", MonoSingleton<UserDataManager>.instance._UserInfo._WinCnt).ToString();

		sb.Length = 0;
		_MultiLoseCnt.text = sb.AppendFormat("멀티 모드 총 진 횟수 : [ff0000]{0}[-] 회", MonoSingleton<UserDataManager>.instance._UserInfo._LoseCnt).ToString();

		sb.Length = 0;
		_MultiWinStreak.text = sb.AppendFormat("멀티 모드 현재 연승 : [ff0000]{0}[-] 연승", MonoSingleton<UserDataManager>.instance._UserInfo._WinningStreak).ToString();

		sb.Length = 0;
		_MultiLoseStreak.text = sb.AppendFormat("멀티 모드 현재 연패 : [ff0000]{0}[-] 연패", MonoSingleton<UserDataManager>.instance._UserInfo._LosingStreak).ToString();

		sb.Length = 0;
		_BoosterSkillLV.text = sb.AppendFormat("부스터 스킬 레벨 : [ff0000]{0}[-] LV", MonoSingleton<UserDataManager>.instance._UserInfo._BoosterLevel).ToString();

		sb.Length = 0;
		_SlowskillLV.text = sb.AppendFormat("슬로우 스킬 레벨 : [ff0000]{0}[-] LV", MonoSingleton<UserDataManager>.instance._UserInfo._SlowLevel).ToString();

		sb.Length = 0;
		_TimeSkillLV.text = sb.AppendFormat("시간 정복자 스킬 레벨 : [ff0000]{0}[-] LV", MonoSingleton<UserDataManager>.instance._UserInfo._TimeLevel).ToString();

		sb.Length = 0;
		_BumperSkillLV.text = sb.AppendFormat("견고한 범퍼 스킬 레벨 : [ff0000]{0}[-] LV", MonoSingleton<UserDataManager>.instance._UserInfo._BumperLevel).ToString();

		sb.Length = 0;
		_LuckySkillLV.text = sb.AppendFormat("도로위의 행운아 스킬 레벨 : [ff0000]{0}[-] LV", MonoSingleton<UserDataManager>.instance._UserInfo._LuckyLevel).ToString();

		sb.Length = 0;
		_MagnetSkillLV.text = sb.AppendFormat("자석 스킬 레벨 : [ff0000]{0}[-] LV", MonoSingleton<UserDataManager>.instance._UserInfo._MagnetLevel).ToString();

		sb.Length = 0;
		// Bool fields print as True or False through AppendFormat.
		_BoostartSkillLock.text = sb.AppendFormat("부스터 스킬 잠금 : [ff0000]{0}[-]", MonoSingleton<UserDataManager>.instance._UserInfo._IsBooster).ToString();

		sb.Length = 0;
		_SlowSkillLock.text = sb.AppendFormat("슬로우 스킬 잠금 : [ff0000]{0}[-]", MonoSingleton<UserDataManager>.instance._UserInfo._IsSlow).ToString();

		sb.Length = 0;
		_TimeskillLock.text = sb.AppendFormat("시간 정복자 스킬 잠금 : [ff0000]{0}[-]", MonoSingleton<UserDataManager>.instance._UserInfo._IsTime).ToString();

		sb.Length = 0;
		_BumperskillLock.text = sb.AppendFormat("범퍼 스킬 잠금 : [ff0000]{0}[-]", MonoSingleton<UserDataManager>.instance._UserInfo._IsBumper).ToString();

		sb.Length = 0;
		_LuckySkillLock.text = sb.AppendFormat("도로위의 행운아 스킬 잠금 : [ff0000]{0}[-]", MonoSingleton<UserDataManager>.instance._UserInfo._IsLucky).ToString();

		sb.Length = 0;
		_MagnetSkillLock.text = sb.AppendFormat("자석 스킬 잠금 : [ff0000]{0}[-]", MonoSingleton<UserDataManager>.instance._UserInfo._IsMagnet).ToString();

		sb.Length = 0;
		_ConsumeOil.text = sb.AppendFormat("소비한 오일의 양 : [ff0000]{0}[-]", MonoSingleton<UserDataManager>.instance._UserInfo._ConsumeOilCnt).ToString();

		sb.Length = 0;
		_TotalCombo.text = sb.AppendFormat("총 콤보 : [ff0000]{0}[-] 콤보", MonoSingleton<UserDataManager>.instance._UserInfo._ComboCnt).ToString();

		sb.Length = 0;
		_BestCombo.text = sb.AppendFormat("최고 콤보 : [ff0000]{0}[-] 콤보", MonoSingleton<UserDataManager>.instance._UserInfo._MaxCombo).ToString();

		sb.Length = 0;
		_TotalPlayTime.text = sb.AppendFormat("총 플레이 시간 : [ff0000]{0}[-] 초", MonoSingleton<UserDataManager>.instance._UserInfo._TotalPlayTime).ToString();

		sb.Length = 0;
		_TotalFeverCnt.text = sb.AppendFormat("총 피버 횟수 : [ff0000]{0}[-] 회", MonoSingleton<UserDataManager>.instance._UserInfo._TotalFeverCnt).ToString();

		sb.Length = 0;
		_TotalHitCnt.text = sb.AppendFormat("총 충돌 횟수 : [ff0000]{0}[-] 회", MonoSingleton<UserDataManager>.instance._UserInfo._TotalCrashCnt).ToString();

		sb.Length = 0;
		_StageFailCnt.text = sb.AppendFormat("스테이지 실패 횟수 : [ff0000]{0}[-] 회", MonoSingleton<UserDataManager>.instance._UserInfo._FailStageCnt).ToString();

		sb.Length = 0;
		_IsADs.text = sb.AppendFormat("광고 제거 : [ff0000]{0}[-]", MonoSingleton<UserDataManager>.instance._UserInfo._IsNoADs).ToString();
	}

	// 스테이지 정보 페이지.
    System.Text.StringBuilder sb = new System.Text.StringBuilder();

    /// <summary>
    /// Shows the stage tab and writes one line per stage with its best score, adding those scores
    /// into the total shown at the bottom.
    /// </summary>
    public void StageInfoPage()
	{
		_UserInfo.SetActive(false);
		_StageInfo.SetActive(true);

		_UserInfoBtn.SetActive(true);
		_StageInfoBtn.SetActive(false);

		// Columns hold 31, 30 and then the rest of the labels at x = -300, -50 and 200, each
		// starting at y = 500 and stepping down 25 per row.
		Vector3 v = new Vector3(-300, 500, 0);
		int totalScore = 0;

		for (int i = 0; i < _LStagescore.Count; i++)
		{
			// Worked example: index 30 lands at (-300, -250), index 31 starts the second column at
			// (-50, 500), index 40 sits at (-50, 275), and index 61 starts the third column at
			// (200, 500).
			if (i <= 30)
			{
				v = new Vector3(-300, 500, 0);
				v.y -= 25 * i;
			}
			else if (i <= 60)
			{
				v = new Vector3(-50, 500, 0);
				v.y -= 25 * (i - 31);
			}
			else
			{
				v = new Vector3(200, 500, 0);
				v.y -= 25 * (i - 61);
			}

			_LStagescore[i].transform.localPosition = v;

			// _LStageInfo is indexed with the same i, so it needs at least as many entries as
			// _LStagescore or the indexer throws; the label shows the stage number starting at 1.
			_LStagescore[i].GetComponent<UILabel>().text = string.Format("[ {0} ] : [ff0000]{1}[-]", i + 1, MonoSingleton<UserDataManager>.instance._UserInfo._LStageInfo[i]._MaxScore);
			// The total is a plain int sum of each stage's _MaxScore.
			totalScore += MonoSingleton<UserDataManager>.instance._UserInfo._LStageInfo[i]._MaxScore;
		}

		_TotalStageScore.text = string.Format("Total : {0} 점", totalScore);
	}

	/// <summary>
	/// Only 1 maps to true; 0, 2 and every other value give false, matching the 1 for on, 2 for off
	/// convention the sound buttons write.
	/// </summary>
	public bool IntToBool(int value)
	{
		if (value == 1)
		{
			return true;
		}

		return false;
	}

	// 페이스북 페이지로 이동.
	public void OpenFaceBookPage()
	{
		// The achievement unlock is requested only while the achievement_achi_11 flag is false;
		// the page is opened either way.
		if (MonoSingleton<UserDataManager>.instance._UserInfo.achievement_achi_11 == false)
		{
			MonoSingleton<GPGSManager>.instance.UnlockAchievement("ACHIEVEMENT_ID_PLACEHOLDER");
		}

		// Opens the page in whatever handler the platform uses for URLs, outside the game.
		Application.OpenURL("https://www.facebook.com/ExampleStudioPage/");
	}

    // 옵션화면 리프레쉬
    public void RefreshOptionPage()
    {
        // 게임 BGM
        if (MonoSingleton<LocalDatabase>.instance._IsOnBGM == 1)
        {
            // Any value other than 1 shows the off sprite; the click handlers write 2 for off.
            ResetImgChange(_BgmBtn, "btn_sett_bgsound_on");
        }
        else
        {
            ResetImgChange(_BgmBtn, "btn_sett_bgsound_off");
        }

        // 게임 Effect
        if (MonoSingleton<LocalDatabase>.instance._IsOnEFM == 1)
        {
            ResetImgChange(_EffectBtn, "btn_sett_efsound_on");
        }
        else
        {
            ResetImgChange(_EffectBtn, "btn_sett_efsound_off");
        }
    }

    // 이미지 변경.
    void ResetImgChange(GameObject obj, string texturename)
    {
        // The button must have a UISprite, and the sprite name must exist in its atlas for the
        // icon to draw.
        obj.GetComponent<UISprite>().spriteName = texturename;
    }

	/// <summary>
	/// Flips the music setting between 1 and 2 through the IsOnBGM setter, then redraws the icons
	/// from _IsOnBGM, so the icon shows whatever that setter stored.
	/// </summary>
	public void ClickBGMBtn()
	{
		if (MonoSingleton<LocalDatabase>.instance._IsOnBGM == 1)
		{
			// 끈다
			MonoSingleton<LocalDatabase>.instance.IsOnBGM = 2;
		}
		else
		{
			// 킨다.
			MonoSingleton<LocalDatabase>.instance.IsOnBGM = 1;
			// Turning music on also starts the menu track at once; the off branch makes no sound
			// call of its own here.
			MonoSingleton<SoundManager>.instance.PlayBGM(BGMCLIP.BGM_MANU);
		}

		RefreshOptionPage();
	}

	/// <summary>
	/// Same 1 and 2 flip as the music button, applied to the effect sound setting, with no sound
	/// started.
	/// </summary>
	public void ClickEffectBtn()
	{
		if (MonoSingleton<LocalDatabase>.instance._IsOnEFM == 1)
		{
			// 끈다
			MonoSingleton<LocalDatabase>.instance.IsOnEFM = 2;
		}
		else
		{
			// 킨다.
			MonoSingleton<LocalDatabase>.instance.IsOnEFM = 1;
		}

		RefreshOptionPage();
	}

	// 페이지 시작 루틴
	protected override IEnumerator StartPageEvent()
	{
		// Fades the base page background from opaque to clear; at 1.5 alpha per second this takes
		// about two thirds of a second.
		_BackGround.alpha = 1;

		while (true)
		{
			// smoothDeltaTime keeps the fade speed steady per second even if single frames vary in
			// length.
			_BackGround.alpha -= Time.smoothDeltaTime * 1.5f;

			// The loop stops on the first frame alpha reaches or passes 0, so the last step can
			// overshoot below zero.
			if (_BackGround.alpha <= 0)
			{
				break;
			}

			yield return null;
		}
	}

	// 페이지 끝나는 루틴.
	protected override IEnumerator EndPageEvent()
	{
		// Reverse fade at 2 alpha per second, about half a second; MainMenu.EndPage is called only
		// once the background is fully opaque.
		_BackGround.alpha = 0;

		while (true)
		{
			_BackGround.alpha += Time.smoothDeltaTime * 2;

			if (_BackGround.alpha >= 1.0f)
			{
				MonoSingleton<MainMenu>.instance.EndPage(gameObject);
				break;
			}

			yield return null;
		}
	}

	// 페이지 끝나는 루틴.
	protected override IEnumerator EndPageEvent(GameObject obj)
	{
		// Faster exit fade at 4 alpha per second, about a quarter second, that also brings up the
		// next page object passed in.
		_BackGround.alpha = 0;

		while (true)
		{
			_BackGround.alpha += Time.smoothDeltaTime * 4;

			if (_BackGround.alpha >= 1.0f)
			{
				// EndPage runs before obj is activated, and obj is activated again here in case
				// the 0.7 branch never ran because one frame jumped straight past it.
				MonoSingleton<MainMenu>.instance.EndPage(gameObject);
				obj.SetActive(true);
				break;
			}
			else if (_BackGround.alpha >= 0.7f)
			{
				// The next page is turned on once alpha reaches 0.7, before the fade is complete,
				// and only if it is not already active.
				if (obj.activeSelf == false)
					obj.SetActive(true);
			}

			yield return null;
		}
	}

    // GPG 로그아웃
    public void GPGLogOut()
    {
        MonoSingleton<GPGSManager>.instance.SignOut();
    }

    // GPG 업적보기
    public void GPGShowAchivement()
    {
        MonoSingleton<GPGSManager>.instance.ShowAchievement();
    }

    // 순위표 보기
    public void GPGShowLank()
    {
        MonoSingleton<GPGSManager>.instance.ShowSpecificLeaderboard();
    }


    // 클라우드 데이터 받아오기. (ios : iCloud / google : Google Play Game Play Saved Games)
    public void CloudDataLoad()
    {
        // The load result arrives through GameInfoManager._GNS, which confirm polls to report it
        // on the load label.
        MonoSingleton<GameInfoManager>.instance.LoadGame();
        // Each tap starts another confirm coroutine; all of them poll the same state, and the
        // first to see a result consumes it while the others wait for the next one.
        StartCoroutine(confirm());       
    }

    // 클라우드 정보 서버에.
    public void CloudDataSave()
    {
        // The outcome is reported on the save label by confirm once _GNS changes.
        MonoSingleton<GameInfoManager>.instance.SaveGame();
        StartCoroutine(confirm());        
    }

    public void CloudDataDelete()
    {
        // Delete failure is written to the save label and delete success to the load label by
        // confirm.
        MonoSingleton<GameInfoManager>.instance.DeleteSavedGameData();
        StartCoroutine(confirm());
    }

    public void CloudAchivementUp()
    {
    }

    /// <summary>
    /// Checks _GNS right away and then every half second until it differs from NONE, writes that
    /// result to a label, and sets it back to NONE so the same result is not shown twice.
    /// </summary>
    IEnumerator confirm()
    {
        while (true)
        {
            // If the manager has already stored a result before this coroutine starts, it is
            // handled on the first check without waiting.
            if (MonoSingleton<GameInfoManager>.instance._GNS != GoogleNetworkState.NONE)
            {
                switch (MonoSingleton<GameInfoManager>.instance._GNS)
                {
                    case GoogleNetworkState.SAVE_SUCCESS:                        
                        _savetxt.text = "Save : success";
                        break;

                    case GoogleNetworkState.SAVE_ERROR_NOFILE:
                        _savetxt.text = "Save : nofile";
                        break;

                    case GoogleNetworkState.SAVE_ERROR_SAVEFAIL :
                        _savetxt.text = "Save : save fail";
                        break;
                    case GoogleNetworkState.LOAD_SUCCESS:
                        _loadtxt.text = "Load : Success";
                        break;

                    case GoogleNetworkState.LOAD_ERROR_NOFILE:
                        _loadtxt.text = "Load : nofile";
                        break;

                    case GoogleNetworkState.LOAD_ERROR_LOADFAIL:
                        _loadtxt.text = "Load : load fail";
                        break;

                    case GoogleNetworkState.DELETE_DATA_ERROR :
                        _savetxt.text = "Delete : delete fail";
                        break;

                    case GoogleNetworkState.DELETE_DATA_SUCCESS :
                        _loadtxt.text = "Delete : delete success";
                        break;
                }

                // States not listed in the switch still end the loop and are cleared here without
                // any label changing.
                MonoSingleton<GameInfoManager>.instance._GNS = GoogleNetworkState.NONE;
                break;
            }

            // The coroutine has no timeout, so it keeps polling for as long as the page object
            // stays active and no result arrives.
            yield return new WaitForSeconds(0.5f);
        }
    }

    // 메인화면으로 돌아가기.
    public void OnBackPage()
	{
		// Returns to the title page through MainMenu, with no fade from this page.
		MonoSingleton<MainMenu>.instance.ChangeMainTitlePage();
	}

	// 이펙트 사운드 세팅
	public void SetEffectSound()
	{
		MonoSingleton<MainMenu>.instance.SetEffectOption();
	}

	// BGM 사운드 세팅
	public void SetBGMSound()
	{
		MonoSingleton<MainMenu>.instance.SetBgmOption();
	}

	// 페이스북 연동.
	public void OnFaceBookLink()
	{
		MonoSingleton<MainMenu>.instance.OpenFaceBookPage();
	}

	// 언어변경 팝업
	public void OnLanguagePopup()
	{
        _LanguagePopup.SetActive(true);
	}

	// HowTo_Prologue 팝업.
	public void OnHowT_ProlPopup()
	{
        _HowT_ProlPopup.SetActive(true);
	}

	// 크레딧 열어준다.
	public void ShowAboutSollelia()
	{
		// Sets the escape handler's current state to the credit screen before MainMenu shows the
		// credits.
		MonoSingleton<AndroidEscape>.instance.CState = CurrentState.OPTION_SOLLELIA;
		MonoSingleton<MainMenu>.instance.ShowCredit();
	}

	// 부스터 스킬 레벨.
	public void SetBoosterSkillUP()
	{
		// Skill levels stay in 0 to 10: the up button works only below 10 and the down button only
		// above 0, and each press changes the level by one and redraws only that label.
		if (MonoSingleton<UserDataManager>.instance._UserInfo._BoosterLevel < 10)
		{
			MonoSingleton<UserDataManager>.instance._UserInfo._BoosterLevel += 1;
			sb.Length = 0;
			_BoosterSkillLV.text = sb.AppendFormat("부스터 스킬 레벨 : [ff0000]{0}[-] LV", MonoSingleton<UserDataManager>.instance._UserInfo._BoosterLevel).ToString();
		}
	}

	public void SetBoosterSkillDown()
	{
		// At level 0 the press does nothing and the label is left as it was.
		if (MonoSingleton<UserDataManager>.instance._UserInfo._BoosterLevel > 0)
		{
			MonoSingleton<UserDataManager>.instance._UserInfo._BoosterLevel -= 1;
			sb.Length = 0;
			_BoosterSkillLV.text = sb.AppendFormat("부스터 스킬 레벨 : [ff0000]{0}[-] LV", MonoSingleton<UserDataManager>.instance._UserInfo._BoosterLevel).ToString();
		}
	}

	// 슬로우 스킬레벨
	public void SetSlowSkillUP()
	{
		if (MonoSingleton<UserDataManager>.instance._UserInfo._SlowLevel < 10)
		{
			MonoSingleton<UserDataManager>.instance._UserInfo._SlowLevel += 1;
			sb.Length = 0;
			_SlowskillLV.text = sb.AppendFormat("슬로우 스킬 레벨 : [ff0000]{0}[-] LV", MonoSingleton<UserDataManager>.instance._UserInfo._SlowLevel).ToString();
		}
	}

	public void SetSlowSkillDown()
	{
		if (MonoSingleton<UserDataManager>.instance._UserInfo._SlowLevel > 0)
		{
			MonoSingleton<UserDataManager>.instance._UserInfo._SlowLevel -= 1;
			sb.Length = 0;
			_SlowskillLV.text = sb.AppendFormat("슬로우 스킬 레벨 : [ff0000]{0}[-] LV", MonoSingleton<UserDataManager>.instance._UserInfo._SlowLevel).ToString();
		}
	}

	// 시간정복자 스킬레벨
	public void SetTimeSkillUP()
	{
		if (MonoSingleton<UserDataManager>.instance._UserInfo._TimeLevel < 10)
		{
			MonoSingleton<UserDataManager>.instance._UserInfo._TimeLevel += 1;
			sb.Length = 0;
			_TimeSkillLV.text = sb.AppendFormat("시간 정복자 스킬 레벨 : [ff0000]{0}[-] LV", MonoSingleton<UserDataManager>.instance._UserInfo._TimeLevel).ToString();
		}
	}

	public void SetTimeSkillDown()
	{
		if (MonoSingleton<UserDataManager>.instance._UserInfo._TimeLevel > 0)
		{
			MonoSingleton<UserDataManager>.instance._UserInfo._TimeLevel -= 1;
			sb.Length = 0;
			_TimeSkillLV.text = sb.AppendFormat("시간 정복자 스킬 레벨 : [ff0000]{0}[-] LV", MonoSingleton<UserDataManager>.instance._UserInfo._TimeLevel).ToString();
		}
	}

	// 범퍼스킬 레벨
	public void SetBumperSkillUp()
	{
		if (MonoSingleton<UserDataManager>.instance._UserInfo._BumperLevel < 10)
		{
			MonoSingleton<UserDataManager>.instance._UserInfo._BumperLevel += 1;
			sb.Length = 0;
			_BumperSkillLV.text = sb.AppendFormat("견고한 범퍼 스킬 레벨 : [ff0000]{0}[-] LV", MonoSingleton<UserDataManager>.instance._UserInfo._BumperLevel).ToString();
		}
	}

	public void SetBumperSkillDown()
	{
		if (MonoSingleton<UserDataManager>.instance._UserInfo._BumperLevel > 0)
		{
			MonoSingleton<UserDataManager>.instance._UserInfo._BumperLevel -= 1;
			sb.Length = 0;
			_BumperSkillLV.text = sb.AppendFormat("견고한 범퍼 스킬 레벨 : [ff0000]{0}[-] LV", MonoSingleton<UserDataManager>.instance._UserInfo._BumperLevel).ToString();
		}
	}

	public void SetLuckySkillUP()
	{
		if (MonoSingleton<UserDataManager>.instance._UserInfo._LuckyLevel < 10)
		{
			MonoSingleton<UserDataManager>.instance._UserInfo._LuckyLevel += 1;
			sb.Length = 0;
			_LuckySkillLV.text = sb.AppendFormat("도로위의 행운아 스킬 레벨 : [ff0000]{0}[-] LV", MonoSingleton<UserDataManager>.instance._UserInfo._LuckyLevel).ToString();
		}
	}

	public void SetLuckySkillDown()
	{
		if (MonoSingleton<UserDataManager>.instance._UserInfo._LuckyLevel > 0)
		{
			MonoSingleton<UserDataManager>.instance._UserInfo._LuckyLevel -= 1;
			sb.Length = 0;
			_LuckySkillLV.text = sb.AppendFormat("도로위의 행운아 스킬 레벨 : [ff0000]{0}[-] LV", MonoSingleton<UserDataManager>.instance._UserInfo._LuckyLevel).ToString();
		}
	}

	// 자석 스킬 레벨
	public void SetMagnetSkillUP()
	{
		if (MonoSingleton<UserDataManager>.instance._UserInfo._MagnetLevel < 10)
		{
			MonoSingleton<UserDataManager>.instance._UserInfo._MagnetLevel += 1;
			sb.Length = 0;
			_MagnetSkillLV.text = sb.AppendFormat("자석 스킬 레벨 : [ff0000]{0}[-] LV", MonoSingleton<UserDataManager>.instance._UserInfo._MagnetLevel).ToString();
		}
	}

	public void SetMagnetSkillDown()
	{
		if (MonoSingleton<UserDataManager>.instance._UserInfo._MagnetLevel > 0)
		{
			MonoSingleton<UserDataManager>.instance._UserInfo._MagnetLevel -= 1;
			sb.Length = 0;
			_MagnetSkillLV.text = sb.AppendFormat("자석 스킬 레벨 : [ff0000]{0}[-] LV", MonoSingleton<UserDataManager>.instance._UserInfo._MagnetLevel).ToString();
		}
	}

	public void SetBoosterSkillLock()
	{
		// Each lock button flips its bool in _UserInfo and then reprints the label with the new
		// True or False value.
		if (MonoSingleton<UserDataManager>.instance._UserInfo._IsBooster == true)
		{
			MonoSingleton<UserDataManager>.instance._UserInfo._IsBooster = false;
		}
		else
		{
			MonoSingleton<UserDataManager>.instance._UserInfo._IsBooster = true;
		}

		sb.Length = 0;
		_BoostartSkillLock.text = sb.AppendFormat("부스터 스킬 잠금 : [ff0000]{0}[-]", MonoSingleton<UserDataManager>.instance._UserInfo._IsBooster).ToString();
	}

	public void SetSlowSkillLock()
	{
		if (MonoSingleton<UserDataManager>.instance._UserInfo._IsSlow == true)
		{
			MonoSingleton<UserDataManager>.instance._UserInfo._IsSlow = false;
		}
		else
		{
			MonoSingleton<UserDataManager>.instance._UserInfo._IsSlow = true;
		}

		sb.Length = 0;
		_SlowSkillLock.text = sb.AppendFormat("슬로우 스킬 잠금 : [ff0000]{0}[-]", MonoSingleton<UserDataManager>.instance._UserInfo._IsSlow).ToString();
	}

	public void SetTimeSkillLock()
	{
		if (MonoSingleton<UserDataManager>.instance._UserInfo._IsTime == true)
		{
			MonoSingleton<UserDataManager>.instance._UserInfo._IsTime = false;
		}
		else
		{
			MonoSingleton<UserDataManager>.instance._UserInfo._IsTime = true;
		}

		sb.Length = 0;
		_TimeskillLock.text = sb.AppendFormat("시간 정복자 스킬 잠금 : [ff0000]{0}[-]", MonoSingleton<UserDataManager>.instance._UserInfo._IsTime).ToString();
	}

	public void SetBumperSkillLock()
	{
		if (MonoSingleton<UserDataManager>.instance._UserInfo._IsBumper == true)
		{
			MonoSingleton<UserDataManager>.instance._UserInfo._IsBumper = false;
		}
		else
		{
			MonoSingleton<UserDataManager>.instance._UserInfo._IsBumper = true;
		}

		sb.Length = 0;
		_BumperskillLock.text = sb.AppendFormat("범퍼 스킬 잠금 : [ff0000]{0}[-]", MonoSingleton<UserDataManager>.instance._UserInfo._IsBumper).ToString();
	}

	public void SetLuckySkillLock()
	{
		if (MonoSingleton<UserDataManager>.instance._UserInfo._IsLucky == true)
		{
			MonoSingleton<UserDataManager>.instance._UserInfo._IsLucky = false;
		}
		else
		{
			MonoSingleton<UserDataManager>.instance._UserInfo._IsLucky = true;
		}

		sb.Length = 0;
		_LuckySkillLock.text = sb.AppendFormat("도로위의 행운아 스킬 잠금 : [ff0000]{0}[-]", MonoSingleton<UserDataManager>.instance._UserInfo._IsLucky).ToString();
	}

	public void SetMagnetSkillLock()
	{
		if (MonoSingleton<UserDataManager>.instance._UserInfo._IsMagnet == true)
		{
			MonoSingleton<UserDataManager>.instance._UserInfo._IsMagnet = false;
		}
		else
		{
			MonoSingleton<UserDataManager>.instance._UserInfo._IsMagnet = true;
		}

		sb.Length = 0;
		_MagnetSkillLock.text = sb.AppendFormat("자석 스킬 잠금 : [ff0000]{0}[-]", MonoSingleton<UserDataManager>.instance._UserInfo._IsMagnet).ToString();
	}

	// 키 갯수
	public void SetMagnetKeyUP()
	{
		// Adds 1000 keys while the count is below 99999; for example 99000 becomes 100000, after
		// which further presses do nothing.
		if (MonoSingleton<UserDataManager>.instance._UserInfo._KeyMoney < 99999)
		{
			MonoSingleton<UserDataManager>.instance._UserInfo._KeyMoney += 1000;
			sb.Length = 0;
			_KeyCnt.text = sb.AppendFormat("키 갯수 : [ff0000]{0}[-] 개", MonoSingleton<UserDataManager>.instance._UserInfo._KeyMoney).ToString();
		}
	}

	public void SetMagnetKeyDown()
	{
		// Removes 1000 keys only when at least 1000 remain, so the count never goes below zero
		// through this button.
		if (MonoSingleton<UserDataManager>.instance._UserInfo._KeyMoney >= 1000)
		{
			MonoSingleton<UserDataManager>.instance._UserInfo._KeyMoney -= 1000;
			sb.Length = 0;
			_KeyCnt.text = sb.AppendFormat("키 갯수 : [ff0000]{0}[-] 개", MonoSingleton<UserDataManager>.instance._UserInfo._KeyMoney).ToString();
		}
	}

	public void SetADs()
	{
		// Flips the no-ads flag; this label text is written without the red color tags
		// UserInfoPage uses.
		if (MonoSingleton<UserDataManager>.instance._UserInfo._IsNoADs == true)
		{
			MonoSingleton<UserDataManager>.instance._UserInfo._IsNoADs = false;
			sb.Length = 0;
			_IsADs.text = sb.AppendFormat("광고 제거  : {0}", MonoSingleton<UserDataManager>.instance._UserInfo._IsNoADs).ToString();
		}
		else
		{
			MonoSingleton<UserDataManager>.instance._UserInfo._IsNoADs = true;
			sb.Length = 0;
			_IsADs.text = sb.AppendFormat("광고 제거  : {0}", MonoSingleton<UserDataManager>.instance._UserInfo._IsNoADs).ToString();
		}
	}

	// 프롤로그 다시보기
	public void ResetPrologue()
	{
		// Sets the prologue flag in LocalDatabase to true.
		MonoSingleton<LocalDatabase>.instance.SetPrologue(true);
	}

	public void ResetTutorial()
	{
		// Sets three tutorial flags in LocalDatabase back to true together.
		MonoSingleton<LocalDatabase>.instance.SetTutorialBasic(true);
		MonoSingleton<LocalDatabase>.instance.SetTutorialSkill(true);
        MonoSingleton<LocalDatabase>.instance.SetTutorialRestore(true);
    }

	// 유니티에드 보여주기.
	public void ShowUnityADs()
	{
		// Requests an ad of the play count type from ADsManager.
		MonoSingleton<ADsManager>.instance.ShowPlayCountAds(ADsManager.ADsTYPE.PLAYCNT);
	}

	public void LoadUserDataForICloud()
	{
	}

	// 클라우드에서 디바이스에 데이터 읽어오기. for android
	public void LoadUserDataForGoogleCloud()
	{
		// Same load request as CloudDataLoad, but no confirm coroutine is started, so no result
		// label is updated.
		MonoSingleton<GameInfoManager>.instance.LoadGame();
	}

    // 로컬디비 데이터 리셋.
    public void ResetLocalDBData()
    {
        // SetUserData is called first and UserDataReset second on the local database.
        MonoSingleton<LocalDatabase>.instance.SetUserData();      
        MonoSingleton<LocalDatabase>.instance.UserDataReset();
    }

    // 인앱결제 리스터 복원시키기.
    public void ResotreForIOS()
    {
        // Forwards to the purchaser's purchase restore.
        MonoSingleton<InAppPurchaser>.instance.RestorePurchase();
    }

    // 토스트 팝업 보여주기.
    public void ShowToastPopup()
    {
        // Both toast labels are filled from the same language table entry before the popup
        // appears.
        MonoSingleton<GameDataManager>.instance.SetTextLanguage(_ToastTxt_1, 730);       
        MonoSingleton<GameDataManager>.instance.SetTextLanguage(_ToastTxt_2, 730);
        // The delay is set before the popup is enabled so its components already have the value
        // when they are enabled.
        _ToastPopup.GetComponent<ToastPopup>()._Delay = 0.85f;
        if(_ToastPopup.activeSelf)
        {
            // Turning an active popup off and on again makes Unity send OnDisable and OnEnable to
            // its components, so a popup already on screen gets a fresh enable instead of staying
            // as it was.
            _ToastPopup.SetActive(false);
            _ToastPopup.SetActive(true);
        }
        else
            _ToastPopup.SetActive(true);
    }
}
