/*
 * Drives the garage through its real page and popup: OpenGarage builds the garage objects before
 * switching pages, and taps go through NGUI's press and click messages. Each upgrade is then
 * checked in the user's data, the labels, the car's shown parts and the saved database. The first
 * test pays for upgrades the keys cover; the second meets a locked skill and a price above the key
 * count, where nothing changes.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// J10: in the garage a skill button opens the upgrade popup; its upgrade button pays keys for a level.
public class GarageTests : GameTest
{
    /// <summary>
    /// The page must be built before OnGaragePage switches to it; the wait ends once "Garage" is
    /// the active page and the title page (UIPages[0]) has gone inactive.
    /// </summary>
    static GaragePage OpenGarage(MainMenu menu)
    {
        var garage = LobbyScene.Garage();
        menu.OnGaragePage();
        Assert.True(Engine.RunUntil(() => Scenes.ActivePage() == "Garage" && !menu.UIPages[0].activeSelf, 5f));
        return garage;
    }

    /// <summary>
    /// The popup is created by a skill tap, so its UpgradeBtn child is looked up afresh each time.
    /// </summary>
    static GameObject UpgradeButton() => Object.FindObjectOfType<GaragePopup>().transform.Find("UpgradeBtn").gameObject;

    [Fact]
    public void UpgradeRaisesTheLevelForItsPriceInKeys()
    {
        var menu = LobbyScene.StartMenu();
        UserInfo user = MonoSingleton<UserDataManager>.instance._UserInfo;
        user._IsBooster = false;
        user._BoosterLevel = 3;
        user._IsMagnet = user._IsBumper = false;
        // 720 keys pay the 500 for level 4 and leave 220, too few for the 700 that level 5 costs.
        user._KeyMoney = 720;
        var garage = OpenGarage(menu);
        var car = Object.FindObjectOfType<Testrotation>();
        Assert.True(car._ListMuffler[0].activeSelf);                      // the level 1-3 muffler
        SkillItem booster = garage._ActiveSkillObj[0];
        Assert.Equal("Lv 4", booster._level.text);
        Assert.Equal("500", booster._Price.text);

        LobbyScene.Tap(booster.gameObject);
        var popup = Object.FindObjectOfType<GaragePopup>();
        Assert.Equal(SKILLTYPE.BOOSTER, popup._SkillType);
        Assert.Equal("500", popup._PriceText.text);
        Assert.Equal("btn_upgrade_able", popup._UpgrageTex.spriteName);

        LobbyScene.Tap(UpgradeButton());
        Assert.Null(Object.FindObjectOfType<GaragePopup>());              // the popup closed
        Assert.Equal(4, user._BoosterLevel);
        Assert.Equal(220, user._KeyMoney);
        Assert.Equal("220", garage._KeyText.text);
        Assert.Equal("Lv 5", booster._level.text);
        Assert.Equal("700", booster._Price.text);
        Assert.Equal("icon_skillup", booster._UpTex.spriteName);          // too few keys for the next level
        Assert.True(booster._RankPhaseTwo.activeSelf);

        Engine.Run(3f);                                                   // the car turns, the old part drops, the new one lands
        Assert.False(car._ListMuffler[0].activeSelf);
        Assert.True(car._ListMuffler[1].activeSelf);
        Assert.True(garage._BtnColliderList.All(c => c.enabled));

        // Indices follow the passive order TIME, BUMPER, MAGNET, LUCKY that LobbyScene.Garage
        // adds, so 2 is the magnet and 1 the bumper; together they take the 220 keys down to the
        // saved 20.
        foreach (var skill in new[] { 2, 1 })                             // the magnet (the car turns to 90°), then the bumper (-160°)
        {
            LobbyScene.Tap(garage._PassiceSkillObj[skill].gameObject);
            LobbyScene.Tap(UpgradeButton());
            Engine.Run(3f);
            Assert.True(garage._BtnColliderList.All(c => c.enabled));     // the buttons work again once the car has turned
        }

        // Reads the stored record rather than the in-memory user, so the levels and keys must have
        // been saved.
        UserInfo saved = MonoSingleton<LocalDatabase>.instance.GetUserData();
        Assert.Equal((4, 1, 1, 20), (saved._BoosterLevel, saved._MagnetLevel, saved._BumperLevel, saved._KeyMoney));
        Assert.DoesNotContain(Engine.Log, line => line.StartsWith("Exception"));
    }

    [Fact]
    public void LockedSkillWarnsAndTooFewKeysRefuse()
    {
        var menu = LobbyScene.StartMenu();
        UserInfo user = MonoSingleton<UserDataManager>.instance._UserInfo;
        user._IsTime = true;                                              // locked until stage 15
        user._IsSlow = false;
        user._SlowLevel = 2;
        user._KeyMoney = 299;
        var garage = OpenGarage(menu);

        // Index 0 is the TIME skill, set locked above: the tap shows the toast instead of opening
        // a popup, and the toast hides itself within three seconds.
        LobbyScene.Tap(garage._PassiceSkillObj[0].gameObject);
        Assert.Null(Object.FindObjectOfType<GaragePopup>());
        Assert.True(garage._ToastPopup.activeSelf);
        Assert.Equal("Unlocks at stage 15.", garage._ToastTxt_1.text);
        Assert.True(Engine.RunUntil(() => !garage._ToastPopup.activeSelf, 3f));

        LobbyScene.Tap(garage._ActiveSkillObj[1].gameObject);
        var popup = Object.FindObjectOfType<GaragePopup>();
        Assert.Equal("btn_upgrade_unable", popup._UpgrageTex.spriteName);
        // With 299 keys the popup marks the slow upgrade unable; tapping anyway keeps the popup
        // open, shows the key toast and leaves the level and keys as they were.
        LobbyScene.Tap(UpgradeButton());
        Assert.NotNull(Object.FindObjectOfType<GaragePopup>());
        Assert.Equal("Not enough keys.", garage._ToastTxt_1.text);
        Assert.Equal(2, user._SlowLevel);
        Assert.Equal(299, user._KeyMoney);
    }
}
