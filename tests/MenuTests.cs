/*
 * Starts the game through MenuScene, taps buttons by name and sends the back key, then checks
 * several things. These are which page is the only one showing, AndroidEscape's state, values
 * saved through EncryptedPlayerPrefs, and singletons such as GameInfoManager, LocalDatabase and
 * UserDataManager. Engine.Reset followed by MenuScene.Start is used as a restart, so anything
 * expected to survive it must come back from storage. Steps wait with Shows or Engine.Run so fades
 * and delayed calls finish before the next tap.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static MenuScene;

// J2: the title's buttons open the pages, which fade in and out; their back buttons and the back key return.
public class MenuNavigationTests : GameTest
{
    [Fact]
    public void ButtonsChangePagesAndBackReturns()
    {
        var menu = MenuScene.Start();
        var info = MonoSingleton<GameInfoManager>.instance;
        var title = Page("MainTitle").GetComponent<MainTitle>();
        var lobby = Page("Lobby").GetComponent<LobbyPage>();
        Tap("_StartBtn");
        Shows("Lobby");
        // Shows returns once only Lobby is active. The cover is still fading at that point: the
        // title's background is opaque and the lobby's is above 0.3.
        Assert.True(title._BackGround.alpha >= 1f && lobby._BackGround.alpha > 0.3f);   // the title covered, the lobby fading in
        // One second later the lobby's cover has faded to 0 and its stage camera is on.
        Engine.Run(1f);
        Assert.True(lobby._BackGround.alpha <= 0f && lobby._StageCamera.activeSelf);
        // _prePage keeps the page the lobby was opened from, while GameInfoManager's state has
        // moved to the lobby.
        Assert.Equal((PAGE.P_MAINTITLE, PAGE.P_LOBBY), (menu._prePage, info._CurMenuState));
        Assert.Equal(2, MonoSingleton<LocalDatabase>.instance._IsOnPrologue);            // the prologue is shown once
        Tap("_PrevBtn");
        Shows("MainTitle");

        // Each tuple is a button, the page name, the GameInfoManager state and the AndroidEscape
        // state expected there. Every page is left once by its back button and once by the key.
        var pages = new[] { ("_StartBtn", "Lobby", PAGE.P_LOBBY, CurrentState.STAGE_PAGE), ("_InfinityBtn", "Infinite", PAGE.P_INFINITE, CurrentState.INFINITY_PAGE),
                            ("_MultiplayBtn", "MultiPlay", PAGE.P_VS, CurrentState.MULTI_PAGE), ("OptionBtn", "Option", PAGE.P_OPTION, CurrentState.OPTION_PAGE) };
        foreach (var (button, page, state, key) in pages)
        {
            Tap(button);
            Shows(page);
            Assert.Equal((state, key), (info._CurMenuState, AndroidEscape.instance.CState));
            // Several pages have a child named _PrevBtn. GameObject.Find skips inactive objects,
            // so only the showing page's button matches.
            Tap("_PrevBtn");
            Shows("MainTitle");
            Assert.Equal((PAGE.P_MAINTITLE, CurrentState.MAINMENU_PAGE), (info._CurMenuState, AndroidEscape.instance.CState));
            Tap(button);
            Shows(page);
            Escape();
            Shows("MainTitle");
            Assert.Equal(CurrentState.MAINMENU_PAGE, AndroidEscape.instance.CState);
        }

        Tap("OptionBtn");
        Shows("Option");
        Tap("CreditPageBtn");
        Shows("Credit");
        // The credit page sets AndroidEscape to NONE. The one-second run after the key gives any
        // delayed page change time to appear before Shows confirms Credit is still up.
        Assert.Equal(CurrentState.NONE, AndroidEscape.instance.CState);
        Escape();                                            // no way back by key from the credit page
        Engine.Run(1f);
        Shows("Credit");
        Tap("CreditBackBtn");
        Shows("Option");
        Tap("_PrevBtn");
        Shows("MainTitle");
        Escape();                                            // on the title the key asks whether to leave
        Assert.Equal(NoticePopup.NOTICE.APP_EXIT, NoticePopup.instance._Notice);
        Assert.True(NoticePopup.instance._PopupObj.activeSelf);

        Tap("_StartBtn");
        Shows("Lobby");
        Tap("MainMenu/Lobby/_ShopBtn/Back/Button");          // the shop opens over the lobby
        Assert.Equal(CurrentState.STORE, AndroidEscape.instance.CState);
        // The back key destroys the shop copy and returns the state to the lobby's.
        Escape();
        Assert.Null(GameObject.Find("ShopPopup_T2(Clone)"));
        Assert.Equal(CurrentState.STAGE_PAGE, AndroidEscape.instance.CState);
        Tap("GarageBtn");
        Shows("Garage");
        Assert.Equal(CurrentState.GARAGE, AndroidEscape.instance.CState);
        Escape();                                            // back to where the garage was opened from
        Shows("Lobby");
        Tap("GarageBtn");
        Shows("Garage");
        Tap("GarageBackBtn");
        Shows("Lobby");
        // The lobby's option button reaches the same option page through the menu's
        // ChangeOptionPage.
        Tap("_OptionBtn");
        Shows("Option");
        NoException();
    }
}

// J3: the sound options stop and play the music and the effects, and are kept.
public class SoundOptionTests : GameTest
{
    /// <summary>
    /// Counts "button1" entries in AudioCenter.Played, the click sound the tests expect from each
    /// sounding tap.
    /// </summary>
    static int Clicks() => AudioCenter.Played.Count(s => s == "button1");

    [Fact]
    public void SoundChoicesStopAndPlayAndOutliveARestart()
    {
        var menu = MenuScene.Start();
        var sound = MonoSingleton<SoundManager>.instance;
        Tap("OptionBtn");
        Shows("Option");
        var bgm = menu._OptionPage._BgmBtn.GetComponent<UISprite>();
        // On a first start, the option page opens with music on.
        Assert.Equal("btn_sett_bgsound_on", bgm.spriteName);
        Tap("_BgmBtn");
        // Both BGM sources are checked because either one could be the one playing.
        Assert.False(sound._bgmStorage1.isPlaying || sound._bgmStorage2.isPlaying);
        Assert.Equal("btn_sett_bgsound_off", bgm.spriteName);
        // The count is taken after the music tap. The effect button's own tap still plays a click.
        // The back tap after it plays none because effects are off, hence clicks + 1.
        int clicks = Clicks();
        Tap("_EffectBtn");                                   // its own click still sounds
        Assert.Equal("btn_sett_efsound_off", menu._OptionPage._EffectBtn.GetComponent<UISprite>().spriteName);
        Tap("_PrevBtn");
        Assert.Equal(clicks + 1, Clicks());

        Engine.Reset();                                      // the app starts again
        menu = MenuScene.Start();
        sound = MonoSingleton<SoundManager>.instance;
        // Music is still off after the restart, so the setting was read back from storage.
        Assert.False(sound._bgmStorage1.isPlaying || sound._bgmStorage2.isPlaying);
        Tap("OptionBtn");
        Shows("Option");
        Assert.Equal("btn_sett_bgsound_off", menu._OptionPage._BgmBtn.GetComponent<UISprite>().spriteName);
        Tap("_BgmBtn");
        Tap("_EffectBtn");
        Engine.Run(1f);
        Assert.True(sound._bgmStorage1.isPlaying);
        // One second after music is switched back on, the first source plays at 0.75.
        Assert.Equal(0.75f, sound._bgmStorage1.volume);      // faded in
        Tap("_PrevBtn");
        Assert.Equal(1, Clicks());
        // Both flags are saved as 1, the value written when they are on.
        Assert.Equal((1, 1), (EncryptedPlayerPrefs.GetInt("IsBGM"), EncryptedPlayerPrefs.GetInt("IsEFM")));
    }
}

// J4: the language popup lists the languages, saves the chosen one, and labels follow it.
public class LanguageTests : GameTest
{
    [Fact]
    public void ChosenLanguageIsSavedAndLabelsShowItsTextAndFont()
    {
        // The device language is set to simplified Chinese for the first-run pick. The finally
        // block restores it so later tests see the original.
        var device = Application.systemLanguage;
        Application.systemLanguage = SystemLanguage.ChineseSimplified;
        try
        {
            var menu = MenuScene.Start();
            var data = MonoSingleton<GameDataManager>.instance;
            var label = Page("MainTitle").GetComponent<MainTitle>()._StageLabel;
            // With nothing saved yet, the game picks ZHO from the device language and saves 4
            // under IsLanguage.
            Assert.Equal(LANGUAGE.ZHO, MonoSingleton<GameInfoManager>.instance._Language);   // the first run's pick
            Assert.Equal(4, EncryptedPlayerPrefs.GetInt("IsLanguage"));
            Assert.Same(data.NotoSansCJKsc, label.bitmapFont);
            Assert.Equal(15, label.fontSize);                                                // 16 * 0.97

            Tap("OptionBtn");
            Shows("Option");
            Tap("LanguageBtn");
            Assert.Equal(CurrentState.OPTION_LANGUAGE, AndroidEscape.instance.CState);
            var rows = Object.FindObjectsOfType<LanguageItem>();
            Assert.Equal(12, rows.Length);
            // Exactly one row is checked, the current language.
            Assert.Equal(new[] { "中国语(简体)" }, rows.Where(r => r._Checking.activeSelf).Select(r => r._name.text));
            var korean = rows.Single(r => r._itemInfo._Lang == LANGUAGE.KOR);
            // Each row's font follows that row's own language, not the current pick: Namsan for
            // Korean and NotoSansBold for Russian.
            Assert.Same(data.Namsan, korean._name.bitmapFont);
            Assert.Same(data.NotoSansBold, rows.Single(r => r._itemInfo._Lang == LANGUAGE.RUS)._name.bitmapFont);
            // Tapping a row only moves the check mark. Nothing is saved until ChangeBtn.
            Tap(korean.gameObject);
            Assert.Equal(new[] { "한국어" }, rows.Where(r => r._Checking.activeSelf).Select(r => r._name.text));
            Tap("ChangeBtn");
            Assert.False(menu._OptionPage._LanguagePopup.activeSelf);
            Assert.Equal(CurrentState.OPTION_PAGE, AndroidEscape.instance.CState);
            Assert.Equal(1, EncryptedPlayerPrefs.GetInt("IsLanguage"));
            Escape();
            Shows("MainTitle");
            Assert.Equal("스테이지", label.text);                                            // the Korean column
            Assert.Same(data.Namsan, label.bitmapFont);
            Assert.Equal(12, label.fontSize);                                                // 16 * 0.8

            Tap("OptionBtn");
            Shows("Option");
            Tap("LanguageBtn");
            Tap(Object.FindObjectsOfType<LanguageItem>().Single(r => r._itemInfo._Lang == LANGUAGE.JPN).gameObject);
            Tap("ChangeBtn");
            Escape();
            Shows("MainTitle");
            Assert.Equal("ステージ", label.text);                                            // the Japanese column
            Assert.Same(data.NotoSansCJKjp, label.bitmapFont);

            Tap("OptionBtn");                                    // another pick, left by the back key
            Shows("Option");
            Tap("LanguageBtn");
            Tap(Object.FindObjectsOfType<LanguageItem>().Single(r => r._itemInfo._Lang == LANGUAGE.ENG).gameObject);
            // The back key closes the popup without applying the English pick, so after the
            // restart the language is still Japanese.
            Escape();
            Assert.False(menu._OptionPage._LanguagePopup.activeSelf);
            Engine.Reset();
            MenuScene.Start();
            Assert.Equal(LANGUAGE.JPN, MonoSingleton<GameInfoManager>.instance._Language);
        }
        finally { Application.systemLanguage = device; }
    }
}

// J5: the login count, options, tutorial and prologue flags and the player's data are kept between runs.
public class LocalSaveTests : GameTest
{
    [Fact]
    public void SettingsAndUserInfoOutliveARestartUnlessTamperedOrDeleted()
    {
        MenuScene.Start();
        var db = MonoSingleton<LocalDatabase>.instance;
        // A fresh start counts as a first login.
        Assert.True(db.IsFirstLogin());
        db.SetTutorialBasic(false);
        db.IsOnTutorialSkill = 2;
        db.SetPrologue(false);
        // SetEFM switches effects off. Like the set-false tutorial and prologue flags, it is read
        // back as 2, while the untouched restore tutorial stays 1.
        db.SetEFM();
        var user = MonoSingleton<UserDataManager>.instance._UserInfo;
        user._KeyMoney = 1234;
        user._LastStage = 7;
        db.SetUserData();

        Engine.Reset();
        MenuScene.Start();
        db = MonoSingleton<LocalDatabase>.instance;
        Assert.False(db.IsFirstLogin());
        // The second start raises LoginCount to 2.
        Assert.Equal(2, EncryptedPlayerPrefs.GetInt("LoginCount"));
        Assert.Equal((2, 1, 2, 2, 1, 2), (db._IsOnTutorialBasic, db._IsOnTutorialRestore, db._IsOnTutorialSkill, db._IsOnPrologue, db._IsOnBGM, db._IsOnEFM));
        user = MonoSingleton<UserDataManager>.instance._UserInfo;
        Assert.Equal((1234, 7, 1), (user._KeyMoney, user._LastStage, user._DataVersion));
        // The loaded user info has one stage entry per stage in GameDataManager's data.
        Assert.Equal(MonoSingleton<GameDataManager>.instance._Stagedata.Count, user._LStageInfo.Count);

        PlayerPrefs.SetString("IsEFM", "1");                 // changed outside the game
        // IsEFM is overwritten as a plain string, not through EncryptedPlayerPrefs, and every 'A'
        // in the encrypted user data becomes 'B'. On the next start, both read back as 0 rather
        // than the altered values.
        PlayerPrefs.SetString("USER_DATA_ENCRYPTED", PlayerPrefs.GetString("USER_DATA_ENCRYPTED").Replace('A', 'B'));
        PlayerPrefs.Save();
        Engine.Reset();
        MenuScene.Start();
        Assert.Equal(0, MonoSingleton<LocalDatabase>.instance._IsOnEFM);
        Assert.Equal(0, MonoSingleton<UserDataManager>.instance._UserInfo._KeyMoney);

        // DataDeleteAll clears the saved data, so the next start is again a first login with
        // LoginCount 1.
        MonoSingleton<LocalDatabase>.instance.DataDeleteAll();
        Engine.Reset();
        MenuScene.Start();
        Assert.True(MonoSingleton<LocalDatabase>.instance.IsFirstLogin());
        Assert.Equal(1, EncryptedPlayerPrefs.GetInt("LoginCount"));
    }
}

// J7: names and scores are kept and listed best first; a taken name is refused.
public class RankingTests : GameTest
{
    static RANK_INFO[] Rows() =>
        Object.FindObjectsOfType<RankItem>().OrderBy(r => -r.transform.localPosition.y).Select(r => r._rankInfo).ToArray();

    // the same scores in the same order, and the same names (equal scores may come in either order)
    static void Listed(RANK_INFO[] expected)
    {
        Assert.Equal(expected.Select(r => r._score), Rows().Select(r => r._score));
        Assert.Equal(expected.Select(r => r._name).OrderBy(n => n), Rows().Select(r => r._name).OrderBy(n => n));
    }

    [Fact]
    public void RanksAreListedBestFirstAndATakenNameIsRefused()
    {
        MenuScene.Start();
        Tap("RankBtn");
        var ranking = MonoSingleton<UIRanking>.instance;
        Assert.True(ranking._popup.activeSelf);
        // The scores come from the record button, not from the test, so the checks below cover
        // order and numbering rather than values.
        foreach (var name in new[] { "Ann", "Bob", "Cid", "Dee", "Ann" })   // the second Ann is refused
        {
            ranking._name.value = name;
            Tap("RecordBtn");
        }
        var rows = Rows();
        // Four rows numbered 1 to 4 from the top: the refused second Ann added none.
        Assert.Equal(new[] { 1, 2, 3, 4 }, rows.Select(r => r._rank));
        Assert.Equal(rows.OrderByDescending(r => r._score).Select(r => r._score), rows.Select(r => r._score));
        Assert.Equal("1", Object.FindObjectsOfType<RankItem>().Single(r => r._rankInfo._rank == 1)._rank.text);
        // RecordRank reports false for a taken name even when a score is given.
        Assert.False(MonoSingleton<GameInfoManager>.instance.RecordRank("Ann", 1000f));

        Tap(Object.FindObjectsOfType<RankItem>().Single(r => r._rankInfo._rank == 1).transform.Find("RankDelBtn").gameObject);
        Listed(rows.Skip(1).ToArray());
        // After the top row is deleted, the rest are renumbered from 1.
        Assert.Equal(new[] { 1, 2, 3 }, Rows().Select(r => r._rank));

        Engine.Reset();                                      // kept in PlayerPrefs
        MenuScene.Start();
        Tap("RankBtn");
        Listed(rows.Skip(1).ToArray());
        Tap("RankResetBtn");
        // RankResetBtn empties the stored ranks.
        Assert.Empty(MonoSingleton<GameInfoManager>.instance.GetRankData());
        NoException();
    }
}

// J8: the credits fade in, scroll and close; the how-to popup's toggles switch prologue and tutorial.
public class CreditTests : GameTest
{
    [Fact]
    public void CreditsScrollAndCloseAndTheHowToPopupSwitches()
    {
        var menu = MenuScene.Start();
        Tap("OptionBtn");
        Shows("Option");
        Tap("AboutBtn");
        Assert.Equal(CurrentState.OPTION_SOLLELIA, AndroidEscape.instance.CState);
        Engine.Run(0.3f);
        // After 0.3 s the credit texture has fully faded in.
        Assert.Equal(1f, menu._CreditTex.alpha);
        var label = menu._CreditTex.GetComponentInChildren<creditsScroller>()._Label;
        Engine.Run(1.5f);
        Assert.Equal(0f, label.localPosition.y);                              // still for 2 s,
        Engine.Run(1f);
        // At 2.8 s, about 0.8 s of scrolling at 100 a second puts the label near -1021 + 80. The
        // range allows up to +120 for timing.
        Assert.InRange(label.localPosition.y, -1021f + 80f, -1021f + 120f);   // then up 100 a second
        Escape();
        Engine.Run(0.3f);
        Assert.False(menu._CreditTex.gameObject.activeSelf);
        // Closing returns the label to -1021, the position it scrolls up from.
        Assert.Equal(-1021f, label.localPosition.y);
        Assert.Equal(CurrentState.OPTION_PAGE, AndroidEscape.instance.CState);

        Tap("HowToBtn");
        var popup = menu._OptionPage._HowT_ProlPopup.GetComponent<HowtoProlPopup>();
        Assert.Equal(CurrentState.OPTION_INFO, AndroidEscape.instance.CState);
        // The how-to popup opens on the prologue, made from its prefab, with the prologue screen
        // shown.
        Assert.True(GameObject.Find("Prologue(Clone)") != null && popup._PrologueScreen.activeSelf);
        Tap("HowToBtn_2");
        // Switching toggles destroys the other copy, so only one of the two exists at a time.
        Assert.True(GameObject.Find("TUtorial_Full(Clone)") != null && GameObject.Find("Prologue(Clone)") == null);
        Assert.False(popup._PrologueScreen.activeSelf || popup._ProToggle.value);
        Tap("PrologueBtn_2");
        Assert.True(GameObject.Find("Prologue(Clone)") != null && GameObject.Find("TUtorial_Full(Clone)") == null);
        Escape();
        // The back key closes the popup and destroys the prologue copy.
        Assert.False(popup.gameObject.activeSelf);
        Assert.Null(GameObject.Find("Prologue(Clone)"));
        Assert.Equal(CurrentState.OPTION_PAGE, AndroidEscape.instance.CState);
        Tap("HowToBtn");                                                       // opened again: the prologue again
        // Exactly one copy exists, so the one from before was not left behind.
        Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "Prologue(Clone)");
        NoException();
    }
}

// J15: a tap reaches its target once with its sound; toasts show and hide; won keys count up on the menu.
public class ButtonTests : GameTest
{
    [Fact]
    public void ATapCallsItsTargetOnceWithItsSound()
    {
        MenuScene.Start();
        Tap("OptionBtn");
        Shows("Option");
        var user = MonoSingleton<UserDataManager>.instance._UserInfo;
        var key = GameObject.Find("KeyUpBtn");
        var button = key.GetComponent<UIButtonClick>();
        // Sends OnPress directly, without the frames Tap adds, so the button's phases can be
        // stepped by hand.
        void Press(bool down) => key.SendMessage("OnPress", down);
        (int, int) Calls() => (user._KeyMoney / 1000, AudioCenter.Played.Count(s => s == "button1"));
        var (_, clicks) = Calls();

        Tap(key);                                            // CLICK: on the click
        Assert.Equal((1, clicks + 1), Calls());
        Press(true);                                         // dragged off: nothing
        key.SendMessage("OnDrag", Vector2.one);
        Press(false);
        key.SendMessage("OnClick");
        Press(true);                                         // while one is held the others take no tap
        Engine.Step();
        Tap("_BgmBtn");
        // _IsOnBGM is still 1: the music tap was ignored while KeyUpBtn was held.
        Assert.Equal(1, MonoSingleton<LocalDatabase>.instance._IsOnBGM);
        Press(false);
        key.SendMessage("OnClick");
        // Only the held press that ended in a click counted, making the second call. The dragged
        // one made none.
        Assert.Equal((2, clicks + 2), Calls());

        button._kind = UIButtonClick.CLICK_KIND.PRESS;       // PRESS: on the press
        Press(true);
        // PRESS calls on the press itself, so the click that follows adds nothing.
        Assert.Equal(3, Calls().Item1);
        Press(false);
        key.SendMessage("OnClick");
        button._kind = UIButtonClick.CLICK_KIND.REALSE;      // RELEASE, delayed: once the button springs back
        button._isDelay = button._isUpAndDown = true;
        button._UpAndDownObj = new GameObject("Check");
        button._UpAndDownObj.AddComponent<CheckAnimation>().SetActiveFalse();
        Press(true);
        Engine.Step();
        Assert.True(button._UpAndDownObj.activeSelf);        // the check shows while held
        Press(false);
        key.SendMessage("OnClick");
        // The delayed release has not called yet. It waits for the check object to finish.
        Assert.Equal(3, Calls().Item1);
        Engine.Run(0.5f);
        Assert.False(button._UpAndDownObj.activeSelf);
        // Within 0.5 s the check is hidden, the fourth call is made with its sound, and the key's
        // scale is back to one.
        Assert.Equal((4, clicks + 4), Calls());
        Assert.Equal(Vector3.one, key.transform.localScale);
        button._kind = UIButtonClick.CLICK_KIND.CLICK;       // let go off the button (no click): the others take taps again
        Press(true);
        Press(false);
        Tap("_BgmBtn");
        // After a release with no click, the music tap is taken and _IsOnBGM becomes 2.
        Assert.Equal(2, MonoSingleton<LocalDatabase>.instance._IsOnBGM);
        NoException();
    }

    [Fact]
    public void ToastsShowThenHideAndTheWarningBlinks()
    {
        var reach = Application.internetReachability;
        Application.internetReachability = NetworkReachability.NotReachable;
        try
        {
            var menu = MenuScene.Start();                     // offline: the player's data is read at once
            Assert.NotNull(MonoSingleton<UserDataManager>.instance._UserInfo);
            Assert.True(Engine.RunUntil(() => menu._ToastPopup.activeSelf, 6f));   // "no network", 5 s in
            // The toast text comes from GameDataManager's language table.
            Assert.Equal(MonoSingleton<GameDataManager>.instance.GetTextLanguage(723), menu._ToastTxt_1.text);
            Engine.Run(0.1f);
            // The toast is fully shown within 0.1 s, still up at 1.9 s and gone by 2.3 s.
            Assert.Equal(1f, menu._ToastPopup.GetComponent<ToastPopup>()._nPanel.alpha);
            Engine.Run(1.8f);
            Assert.True(menu._ToastPopup.activeSelf);         // shown for 2 s
            Engine.Run(0.4f);
            Assert.False(menu._ToastPopup.activeSelf);
            var title = Page("MainTitle").GetComponent<MainTitle>();
            title.OnGoogleAchievement();                      // needs the network: a shorter toast
            Assert.True(title._ToastPopup.activeSelf);
            // The title's toast is gone within 1.1 s, sooner than the menu's.
            Engine.Run(1.1f);
            Assert.False(title._ToastPopup.activeSelf);
        }
        finally { Application.internetReachability = reach; }

        var warn = Make<MeshRenderer>("Warn");
        // The object is inactive while WarnUI is added, so its setup runs only after _Texture is
        // set.
        warn.gameObject.SetActive(false);
        warn.gameObject.AddComponent<WarnUI>()._Texture = warn.gameObject;
        warn.gameObject.SetActive(true);
        Engine.Run(1f / 3f);
        // Alpha swings between 1 and 0 each third of a second: 1 at 1/3 s, 0 at 2/3 s, and halfway
        // back at 5/6 s.
        Assert.InRange(warn.material.color.a, 0.95f, 1f);
        Engine.Run(1f / 3f);
        Assert.InRange(warn.material.color.a, 0f, 0.05f);
        Engine.Run(1f / 6f);
        Assert.InRange(warn.material.color.a, 0.45f, 0.55f);
    }

    [Fact]
    public void WonKeysCountUpOnTheMenuWithKeyEffects()
    {
        MenuScene.Start();
        Tap("_StartBtn");
        Shows("Lobby");
        MonoSingleton<UserDataManager>.instance._UserInfo._KeyMoney = 150;   // a stage won 100 keys, then the menu loads
        MonoSingleton<GameInfoManager>.instance._AccumulateKeys = 100;
        // Reloading "Main" runs Build again. The menu then counts up from 150 - 100 = 50.
        UnityEngine.SceneManagement.SceneManager.LoadScene("Main");
        Engine.Step();
        Engine.Step();
        var lobby = Page("Lobby").GetComponent<LobbyPage>();
        var keyImg = lobby.transform.Find("Key/Back/KeyImg");
        Assert.True(lobby.gameObject.activeSelf);
        // Two frames after the reload, the label reads 50 to 52. It reads 90 to 110 half a second
        // later and 150 after 1.1 s.
        Assert.InRange(int.Parse(lobby._KeyText.text), 50, 52);
        Engine.Run(0.5f);
        Assert.InRange(int.Parse(lobby._KeyText.text), 90, 110);
        Assert.InRange(keyImg.childCount, 3, 8);             // from the pool, a new one each 0.05 s
        Assert.Contains("in_get_key", AudioCenter.Played);
        Engine.Run(0.6f);
        Assert.Equal("150", lobby._KeyText.text);
        Engine.Run(0.5f);
        Assert.Equal(0, keyImg.childCount);                   // all back in the pool
        NoException();
    }
}
