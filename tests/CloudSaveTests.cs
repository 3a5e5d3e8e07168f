using System;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

// J6: a signed-in player's UserInfo goes to the cloud and comes back; at start the newer copy wins.
public class CloudSaveTests : GameTest
{
    /// <summary>
    /// Read anew on each use, so after a restart or a cloud load it is whichever UserInfo the
    /// manager holds at that moment.
    /// </summary>
    static UserInfo User => UserDataManager.instance._UserInfo;

    // keys earned on a result popup: saved locally and, signed in, to the cloud (NetworkManager)
    static void EarnKeys(int keys)
    {
        // The earned keys are added to the total. In the first test, 60 held plus 40 earned gives
        // the 100 that the cloud copy carries later.
        GameInfoManager.instance._TempUserKeyInfo = new UserKeyInfo { _IsSaved = true, _KeyMoney = keys };
        NetworkManager.instance.EenewalUserData();
        Engine.Run(0.1f);                                   // Google answers on a later frame
    }

    // the option page's cloud Load button (UIButtonClick → OptionPage.CloudDataLoad), tapped as NGUI does: the cover shows, then closes
    static void TapCloudLoad(MainMenu menu)
    {
        // The option page gets its OptionPage here, before ChangeOptionPage opens it.
        var page = menu.UIPages.First(p => p.name == "Option");
        var option = menu._OptionPage = MenuScene.Wire(page.AddComponent<OptionPage>());
        option._BgmBtn.AddComponent<UISprite>();
        option._EffectBtn.AddComponent<UISprite>();
        var load = Scenes.Child("CloudLoadBtn", page.transform);
        // NGUI finds the button to tap through its collider.
        load.AddComponent<BoxCollider>();
        var click = load.AddComponent<UIButtonClick>();
        (click._target, click._functionName) = (page, "CloudDataLoad");
        menu.ChangeOptionPage();
        // The page turn is animated, so the tap waits until Option is the active page.
        Assert.True(Engine.RunUntil(() => Scenes.ActivePage() == "Option", 5f));
        ServiceScene.Tap(load);
        // The cover is open straight after the tap. The wait below then shows it also closes,
        // whatever the cloud answers.
        Assert.True(GameInfoManager.instance._LoadPopup.activeSelf);
        Assert.True(Engine.RunUntil(() => !GameInfoManager.instance._LoadPopup.activeSelf, 5f));
    }

    [Fact]
    public void UserInfoRoundTripsThroughTheCloudAndTheCloudCopyWinsOverAFreshDevice()
    {
        Social.HostSignIn("ann");
        var menu = ServiceScene.StartMenu();
        // Set after StartMenu, so the start's own load is already past and cannot overwrite it.
        User._KeyMoney = 60;
        TapCloudLoad(menu);                                 // no copy in the cloud yet: the player's data stays
        Assert.Equal(60, User._KeyMoney);
        EarnKeys(40);
        Assert.True(GameInfoManager.instance._IsGoogleDataSave);

        LocalDatabase.instance.UserDataReset();            // the local copy is gone (another device)
        menu = ServiceScene.Restart(signedIn: true);
        // One frame is enough for the start to take the cloud copy.
        Engine.Step();
        Assert.Equal(100, User._KeyMoney);                  // taken from the cloud at start
        // One save so far, so the cloud copy is version 1.
        Assert.Equal(1, User._DataVersion);

        // Zeroed so the 100 below can only come from the cloud.
        User._KeyMoney = 0;
        TapCloudLoad(menu);                                 // the cloud copy replaces the player's data
        Assert.Equal(100, User._KeyMoney);
        ServiceScene.NoExceptions();
    }

    [Fact]
    public void ANewerLocalCopyIsKeptAndSentUpAndTheNoAdsFlagSurvivesAnOlderLocalCopy()
    {
        Social.HostSignIn("ann");
        ServiceScene.StartMenu();
        EarnKeys(40);                                       // cloud and local: version 1

        ServiceScene.Restart(signedIn: false);             // only the local copy moves on
        Engine.Run(10f);                                    // the menu gives up on the cloud, takes the local copy
        EarnKeys(5);
        Assert.Equal(45, User._KeyMoney);

        var menu = ServiceScene.Restart(signedIn: true);
        Engine.Step();
        Assert.Equal(45, User._KeyMoney);                   // local version 2 beats the cloud's version 1
        // Zeroed so the 45 below must come from the cloud copy.
        User._KeyMoney = 0;
        TapCloudLoad(menu);
        Assert.Equal(45, User._KeyMoney);                   // and was sent up

        EarnKeys(5);                                        // cloud and local: version 3, 50 keys
        LocalDatabase.instance.UserDataReset();
        ServiceScene.Restart(signedIn: false);             // a fresh device where ads were removed
        // Set before SetUserData so the local copy carries the flag.
        User._IsNoADs = true;
        LocalDatabase.instance.SetUserData();               // local version 1, No-Ads

        ServiceScene.Restart(signedIn: true);
        Engine.Step();
        Assert.Equal(50, User._KeyMoney);                   // the cloud's version 3 wins
        Assert.True(User._IsNoADs);                         // and keeps the No-Ads flag
        ServiceScene.NoExceptions();
    }

    [Fact]
    public void ICloudCopyIsMergedAtStartAndTheUserInfoFileLoadsBack()
    {
        GameCenterManager.HostSignIn("ann");
        ServiceScene.StartMenu();
        EarnKeys(40);
        AGCManager.instance.GameSaveForIOS();
        Assert.True(GameInfoManager.instance._IsAppleDataSave);
        // Written before the reset, so the file still holds the 40 keys afterwards.
        BinaryFomaManager.instance.SaveUserData("/userdata.bin");

        LocalDatabase.instance.UserDataReset();
        var menu = ServiceScene.Restart(signedIn: false);
        GameCenterManager.HostSignIn("ann");
        menu.LoadUserDataForICloud();                       // iOS loads from iCloud where Android asks Google
        Engine.Step();
        Assert.True(GameInfoManager.instance._IsAppleDataLoad);
        Assert.Equal(40, User._KeyMoney);                   // version 1 beats the fresh local copy

        User._KeyMoney = 0;
        // The file written before the reset is still there.
        Assert.True(BinaryFomaManager.instance.ConfirmUserDatafile("/userdata.bin"));
        BinaryFomaManager.instance.LoadUserData("/userdata.bin");
        Assert.Equal(40, User._KeyMoney);
        ServiceScene.NoExceptions();
    }

    [Fact]
    public void TheICloudSaveIsDeleted()
    {
        GameCenterManager.HostSignIn("ann");
        var menu = ServiceScene.StartMenu();
        EarnKeys(40);
        AGCManager.instance.GameSaveForIOS();
        AGCManager.instance.GamedataDelete();
        menu.LoadUserDataForICloud();
        Engine.Step();
        Assert.False(GameInfoManager.instance._IsAppleDataLoad);   // nothing left to load
        ServiceScene.NoExceptions();
    }

    [Fact]
    public void ICloudSavesOfTwoDevicesInConflictLoadTheNewestAndAreResolved()
    {
        GameCenterManager.HostSignIn("ann");
        ServiceScene.StartMenu();
        EarnKeys(40);
        AGCManager.instance.GameSaveForIOS();               // this device: version 1
        (User._KeyMoney, User._DataVersion) = (90, 2);      // the tablet saved later under the same name
        // Dated an hour ahead, so the tablet's save is the newest of the two saves under
        // "userdata".
        ISN_GameSaves.HostSaveFromDevice("tablet", Encoding.UTF8.GetBytes(ConvertData.SaveData(User)), "userdata", DateTime.UtcNow.AddHours(1));

        LocalDatabase.instance.UserDataReset();
        var menu = ServiceScene.Restart(signedIn: false);
        GameCenterManager.HostSignIn("ann");
        menu.LoadUserDataForICloud();
        Engine.Step();
        Assert.Equal(90, User._KeyMoney);                   // not a fresh start
        AGCManager.instance.GameLoadForIOS();
        // Loading again finds no duplicate saves left, so the conflict was resolved.
        Assert.Equal("Duplicates 0", Engine.Log.Last(l => l.StartsWith("Duplicates")));
        ServiceScene.NoExceptions();
    }

    [Fact]
    public void ASignedOutCloudLoadClosesItsCover()
    {
        var menu = ServiceScene.StartMenu();
        Engine.Run(10f);                                    // the start gives up on the cloud
        User._KeyMoney = 7;
        TapCloudLoad(menu);                                 // Google answers that no one is signed in
        Assert.Equal(7, User._KeyMoney);
        ServiceScene.NoExceptions();
    }

    [Fact]
    public void TheSignInCheckClosesItsCoverOfflineDeclinedAndAfterACloudSave()
    {
        Application.internetReachability = NetworkReachability.NotReachable;
        // The finally restores reachability even if an assertion fails, so the rest of this test
        // runs online.
        try
        {
            ServiceScene.StartMenu().CheckNetwork_GPGLogin();
            Engine.Step();
            Assert.False(GameInfoManager.instance._LoadPopup.activeSelf);
        }
        finally { Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; }

        var menu = ServiceScene.Restart(signedIn: false);
        Engine.Run(10f);
        menu.CheckNetwork_GPGLogin();                       // the sign-in is declined
        Engine.Step();
        Assert.False(GameInfoManager.instance._LoadPopup.activeSelf);

        menu = ServiceScene.Restart(signedIn: true);
        // A second for the start's cloud load to finish before the keys are earned.
        Engine.Run(1f);
        EarnKeys(5);                                        // saved to the cloud
        menu.CheckNetwork_GPGLogin();
        // After a cloud save the cover closes on a later frame, hence the wait rather than a
        // single step.
        Assert.True(Engine.RunUntil(() => !GameInfoManager.instance._LoadPopup.activeSelf, 5f));
        ServiceScene.NoExceptions();
    }
}
