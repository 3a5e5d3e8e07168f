using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// J9: the store lists its products with the store's prices; a purchase answers unpaid and gives nothing.
public class ShopTests : GameTest
{
    static readonly string[] Ids = { "no_ads", "200key", "1050key", "2120key", "4280key", "6480key", "8720key", "11000key", "23000key" };

    [Fact]
    public void StoreListsPricesAndAnUnpaidPurchaseGivesNoKeysNorNoAds()
    {
        // Each id gets a price from its index, such as "$0.99" for no_ads, so a row showing the
        // wrong product's price fails the check.
        for (int i = 0; i < Ids.Length; i++) Product.HostCatalogue[Ids[i]] = new Product("$" + i + ".99");
        var menu = ServiceScene.StartMenu();
        var user = UserDataManager.instance._UserInfo;
        user._KeyMoney = 30;

        menu.ShowKryStore();
        var shop = Object.FindObjectOfType<ShopPopup>();
        Assert.Equal(CurrentState.STORE, AndroidEscape.instance.CState);
        Assert.Equal("30", shop._Keyval.text);
        // Row order must match Ids order.
        Assert.Equal(Ids.Select(id => Product.HostCatalogue[id].metadata.localizedPriceString), shop._ProductItems.Select(p => p._Price.text));

        ServiceScene.Tap(shop._ProductItems[1].gameObject);          // 200 keys
        Assert.False(menu._LoadingObj.activeSelf);                   // the store answered (unpaid): cover off
        ServiceScene.Tap(shop._ProductItems[0].gameObject);          // no ads: asks first
        var notice = NoticePopup.instance;
        Assert.True(notice._PopupObj.activeSelf);
        notice.OnConfirmBtn();
        Assert.False(notice._PopupObj.activeSelf);
        // OptionPage is added to UIPages[5] only to reach its restore.
        menu.UIPages[5].AddComponent<OptionPage>().ResotreForIOS();  // the option page's restore
        Engine.Step();
        Assert.Equal(30, user._KeyMoney);
        Assert.False(user._IsNoADs || GameInfoManager.instance._IsNoADs);
        Assert.Contains(Engine.Log, l => l.Contains("OnPurchaseFailed : 200key PaymentDeclined"));
        Assert.Contains(Engine.Log, l => l.Contains("OnPurchaseFailed : no_ads PaymentDeclined"));
        ServiceScene.NoExceptions();
    }

    [Fact]
    public void OfflineTheStoreShowsItsOwnPricesAndATapOnlyTellsSo()
    {
        // The reachability is static and outlives this test, so finally restores it.
        Application.internetReachability = NetworkReachability.NotReachable;
        try
        {
            ServiceScene.StartMenu().ShowKryStore();
            var shop = Object.FindObjectOfType<ShopPopup>();
            // Offline, the fixed prices show, not the catalogue's.
            Assert.Equal("$2.19", shop._ProductItems[0]._Price.text);
            Assert.Equal("$109.99", shop._ProductItems[8]._Price.text);
            ServiceScene.Tap(shop._ProductItems[8].gameObject);
            Assert.True(shop._ToastPopup.activeSelf);
            Assert.DoesNotContain(Engine.Log, l => l.Contains("OnPurchaseFailed"));
            ServiceScene.NoExceptions();
        }
        finally { Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; }
    }

    [Fact]
    public void AfterAPaidPurchaseADeclinedSignInStillClosesTheCover()
    {
        foreach (var id in Ids) Product.HostCatalogue[id] = new Product("$1.99");
        var menu = ServiceScene.StartMenu();
        menu.ShowKryStore();
        var shop = Object.FindObjectOfType<ShopPopup>();
        menu._LoadingObj.SetActive(true);                          // a purchase under way
        UserDataManager.instance._UserInfo._KeyMoney = 200;
        GameDataManager.SendProtocalMSG("ResetUserkeyInfo");       // as the purchaser does once paid; signed out, the save asks to sign in
        Engine.Step();
        Assert.False(menu._LoadingObj.activeSelf);
        Assert.Equal("200", shop._Keyval.text);
        ServiceScene.NoExceptions();
    }

    [Fact]
    public void WhenTheStoreDidNotInitializeTheShopShowsItsOwnPrices()
    {
        // No catalogue entries are set in this test.
        ServiceScene.StartMenu().ShowKryStore();                   // no products listed: the store's initialization failed
        var shop = Object.FindObjectOfType<ShopPopup>();
        Assert.Equal("$2.19", shop._ProductItems[0]._Price.text);
        Assert.Equal("$109.99", shop._ProductItems[8]._Price.text);
        ServiceScene.NoExceptions();
    }
}
