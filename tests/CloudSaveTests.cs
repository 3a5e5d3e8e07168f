using UnityEngine;
using Xunit;

// J6: a signed-in player's UserInfo goes to the cloud and comes back; at start the newer copy wins.
public class CloudSaveTests : GameTest
{
    static UserInfo User => UserDataManager.instance._UserInfo;

    // keys earned on a result popup: saved locally and, signed in, to the cloud (NetworkManager)
    static void EarnKeys(int keys)
    {
        GameInfoManager.instance._TempUserKeyInfo = new UserKeyInfo { _IsSaved = true, _KeyMoney = keys };
        NetworkManager.instance.EenewalUserData();
    }

    [Fact]
    public void UserInfoRoundTripsThroughTheCloudAndTheCloudCopyWinsOverAFreshDevice()
    {
        Social.HostSignIn("ann");
        ServiceScene.StartMenu();
        EarnKeys(40);
        Assert.True(GameInfoManager.instance._IsGoogleDataSave);

        LocalDatabase.instance.UserDataReset();            // the local copy is gone (another device)
        ServiceScene.Restart(signedIn: true);
        Engine.Step();
        Assert.Equal(40, User._KeyMoney);                   // taken from the cloud at start
        Assert.Equal(1, User._DataVersion);

        User._KeyMoney = 0;
        GameInfoManager.instance.LoadGame();                // the option page's cloud load
        Engine.Step();
        Assert.Equal(40, User._KeyMoney);
        Assert.False(GameInfoManager.instance._LoadPopup.activeSelf);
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

        ServiceScene.Restart(signedIn: true);
        Engine.Step();
        Assert.Equal(45, User._KeyMoney);                   // local version 2 beats the cloud's version 1
        User._KeyMoney = 0;
        GameInfoManager.instance.LoadGame();
        Engine.Step();
        Assert.Equal(45, User._KeyMoney);                   // and was sent up

        EarnKeys(5);                                        // cloud and local: version 3, 50 keys
        LocalDatabase.instance.UserDataReset();
        ServiceScene.Restart(signedIn: false);             // a fresh device where ads were removed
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
        BinaryFomaManager.instance.SaveUserData("/userdata.bin");

        LocalDatabase.instance.UserDataReset();
        var menu = ServiceScene.Restart(signedIn: false);
        GameCenterManager.HostSignIn("ann");
        menu.LoadUserDataForICloud();                       // iOS loads from iCloud where Android asks Google
        Engine.Step();
        Assert.True(GameInfoManager.instance._IsAppleDataLoad);
        Assert.Equal(40, User._KeyMoney);                   // version 1 beats the fresh local copy

        User._KeyMoney = 0;
        Assert.True(BinaryFomaManager.instance.ConfirmUserDatafile("/userdata.bin"));
        BinaryFomaManager.instance.LoadUserData("/userdata.bin");
        Assert.Equal(40, User._KeyMoney);
        ServiceScene.NoExceptions();
    }
}
