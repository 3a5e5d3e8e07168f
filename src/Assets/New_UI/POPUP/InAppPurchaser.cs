/*
 * Runs Unity IAP for ad removal and key packs. OnInit, also reached through Init, registers one
 * non-consumable and eight consumable products and starts UnityPurchasing with this object as the
 * listener. OnInitialized stores the controller, and GetProduct and BuyProductID need it; until
 * then a purchase is refused and MainMenu's loading object is hidden. ProcessPurchase grants the
 * product, saves the user data locally, sends "ResetUserkeyInfo" and reports Complete. A failed
 * purchase also hides the loading object.
 */
using UnityEngine;
using UnityEngine.Purchasing;

// 인앱 결제 : 광고 제거, 키 구매
public class InAppPurchaser : MonoSingleton<InAppPurchaser>, IStoreListener
{
    /// <summary>
    /// Stays null until OnInitialized, and stays null after OnInitializeFailed.
    /// </summary>
    private IStoreController _StoreController;

    // 옵션 화면 (복원 버튼이 있는 곳)
    public GameObject _OptionPopup;

    public override void Init()
    {
        OnInit();
    }

    public void OnInit()
    {
        // Skips setup once the store has reported that it is initialized.
        if (_StoreController != null)
            return;

        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        // ProcessPurchase relies on these IDs: every ID except "no_ads" must be a number followed
        // by "key".
        builder.AddProduct("no_ads", ProductType.NonConsumable);
        builder.AddProduct("200key", ProductType.Consumable);
        builder.AddProduct("1050key", ProductType.Consumable);
        builder.AddProduct("2120key", ProductType.Consumable);
        builder.AddProduct("4280key", ProductType.Consumable);
        builder.AddProduct("6480key", ProductType.Consumable);
        builder.AddProduct("8720key", ProductType.Consumable);
        builder.AddProduct("11000key", ProductType.Consumable);
        builder.AddProduct("23000key", ProductType.Consumable);
        UnityPurchasing.Initialize(this, builder);
    }

    public Product GetProduct(string id)
    {
        // Before the store is ready this returns null, so BuyProductID takes its "not available"
        // branch.
        if (_StoreController == null)
            return null;

        return _StoreController.products.WithID(id);
    }

    public void BuyProductID(string id)
    {
        Product product = GetProduct(id);

        if (product != null && product.availableToPurchase)
        {
            _StoreController.InitiatePurchase(product);
        }
        else
        {
            Debug.Log("BuyProductID : not available " + id);
            // Turns off MainMenu's _LoadingObj, the same step OnPurchaseFailed takes, so the
            // purchase attempt ends on screen.
            MainMenu.instance._LoadingObj.SetActive(false);
        }
    }

    // 구글 플레이는 초기화 때 구매 내역을 스스로 복원한다. (복원 버튼은 iOS 용)
    public void RestorePurchase()
    {
        Debug.Log("RestorePurchase : Google Play restores purchases at start");
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // The extension provider is not kept; only the controller is needed for lookups and
        // purchases.
        _StoreController = controller;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("InAppPurchaser OnInitializeFailed : " + error);
    }

    // 결제 완료 : 광고 제거 또는 키 지급
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        string id = args.purchasedProduct.definition.id;

        // Ad removal is recorded in both UserInfo and GameInfoManager. Any other ID is treated as
        // a key pack: "key" is removed and the rest is parsed, so "4280key" adds 4280 keys. An ID
        // with no number would make int.Parse throw.
        if (id == "no_ads")
        {
            MonoSingleton<UserDataManager>.instance._UserInfo._IsNoADs = true;
            MonoSingleton<GameInfoManager>.instance._IsNoADs = true;
        }
        else
        {
            // "200key" -> 키 200개
            MonoSingleton<UserDataManager>.instance._UserInfo._KeyMoney += int.Parse(id.Replace("key", string.Empty));
        }

        MonoSingleton<LocalDatabase>.instance.SetUserData();
        GameDataManager.SendProtocalMSG("ResetUserkeyInfo");
        // Complete tells Unity IAP the purchase has been handled, so it is not delivered again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Debug.Log("InAppPurchaser OnPurchaseFailed : " + product.definition.id + " " + reason);
        MainMenu.instance._LoadingObj.SetActive(false);
    }
}
