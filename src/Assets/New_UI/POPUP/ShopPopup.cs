/*
 * Runs the in-game shop popup: Init, called from Awake, fills each ProductItem's title from
 * localized text and its price from the store catalog, and falls back to fixed price strings when
 * offline or when the product lookup returns null. OnEnable and OnDisable move the Android
 * back-key state into and out of STORE and toggle GameInfoManager's active flag, with OnDisable
 * choosing the restore state from MainMenu's current page. OnPurchase handles item taps, showing a
 * toast when offline and otherwise starting a store purchase. The save coroutines poll
 * GameInfoManager flags each frame, then hide the loading object and refresh the key label.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Purchasing;
using System.Collections.Generic;

public class ShopPopup : MonoSingleton<ShopPopup>
{
    /// <summary>
    /// Slots that Init walks through; each slot's _ShopProduct picks its title text, store product
    /// ID and fallback price. A slot set to NONE keeps whatever title and price text it already
    /// had.
    /// </summary>
    public List<ProductItem> _ProductItems;

    /// <summary>
    /// Set true in OnEnable and false in OnDisable, so it tracks whether this popup's GameObject is
    /// currently enabled.
    /// </summary>
    public bool _IsActiveShop;

    public UILabel _WelcomeShopTxt;
    public UILabel _Keyval;

    /// <summary>
    /// For a user who already owns no-ads, the button's BoxCollider is disabled so taps no longer
    /// reach it, and the cover is shown over it with its own label.
    /// </summary>
    public GameObject _NoADsBtn;
    public GameObject _NoADsBtnCover;
    public UILabel _NoADsBtnCoverLabel;

    /// <summary>
    /// Shared toast object; both ShowToastPopup overloads write the same text into both of its
    /// labels.
    /// </summary>
    public GameObject _ToastPopup;
    public UILabel _ToastTxt_1;
    public UILabel _ToastTxt_2;

    /// <summary>
    /// Backs the item count and per-index data served by OnGetActiveItemCount and
    /// OnUpdateActiveItem.
    /// </summary>
    private List<PRODUCT_INFO> _productInfo = new List<PRODUCT_INFO>();

    /// <summary>
    /// Runs Init when the popup is instantiated, so labels and prices are filled before the first
    /// OnEnable.
    /// </summary>
    protected override void Awake()
    {
        Init();
    }

	/// <summary>
	/// Item count for a list that builds entries by index; valid indices for OnUpdateActiveItem are
	/// 0 to Count - 1.
	/// </summary>
	public int OnGetActiveItemCount() {
		return this._productInfo.Count;
	}

	/// <summary>
	/// Binds the entry at index to the ProductItem on the given object. An index outside
	/// _productInfo throws, and so does an object with no ProductItem component.
	/// </summary>
	public void OnUpdateActiveItem (int index, GameObject item) {
		item.GetComponent<ProductItem>().Init(this._productInfo[index]);
	}

    void OnEnable()
    {
        // Entering the shop sets the back-key state to STORE; OnDisable maps it back according to
        // the menu page.
        MonoSingleton<AndroidEscape>.instance.CState = CurrentState.STORE;

        // Set true here, and cleared again in OnDisable and ClosePopup.
        MonoSingleton<GameInfoManager>.instance._IsActive = true;
        _IsActiveShop = true;
    }

    /// <summary>
    /// Starts the Google Play save coroutine, which runs up to its first yield before the check
    /// below. Once saving finishes, the coroutine re-runs Init and refreshes the key label. For a
    /// user who owns no-ads, the no-ads button is then locked at once with the same steps Init
    /// uses.
    /// </summary>
    void ResetUserkeyInfo()
    {
        StartCoroutine(SaveGooglePlayGame());
        
        if (MonoSingleton<UserDataManager>.instance._UserInfo._IsNoADs)
        {
            _NoADsBtn.GetComponent<BoxCollider>().enabled = false;
            _NoADsBtnCover.SetActive(true);
            MonoSingleton<GameDataManager>.instance.SetTextLanguage(_NoADsBtnCoverLabel, 727);
        }
    }

    public override void Init()
    {
        // The key count is read from user data at call time. SaveGooglePlayGame calls Init again
        // after a save, so this label and the prices reflect the new state.
        _Keyval.text = MonoSingleton<UserDataManager>.instance._UserInfo._KeyMoney.ToString();
        
        MonoSingleton<GameDataManager>.instance.SetTextLanguage(_WelcomeShopTxt, 500);
        
        // Each case follows the same steps: set the title, then show the store's localized price
        // when the network check passes and the product lookup returns non-null, else a hard-coded
        // fallback string. For example, an online PRODUCT_2 slot whose "200key" lookup succeeds
        // shows the store price; offline it shows "$1.09".
        for (int i = 0; i < _ProductItems.Count; i++)
        {
            switch (_ProductItems[i]._ShopProduct)
            {
                case SHOP_PRODUCT.NONE:
                    break;
                case SHOP_PRODUCT.PRODUCT_1:
                    // The no-ads lock is applied inside the loop, so it only happens when some
                    // slot is set to PRODUCT_1.
                    if (MonoSingleton<UserDataManager>.instance._UserInfo._IsNoADs)
                    {
                        _NoADsBtn.GetComponent<BoxCollider>().enabled = false;
                        _NoADsBtnCover.SetActive(true);
                        MonoSingleton<GameDataManager>.instance.SetTextLanguage(_NoADsBtnCoverLabel, 727);
                    }
                    MonoSingleton<GameDataManager>.instance.SetTextLanguage(_ProductItems[i]._ProductTitle, 505);
                    // The store price is used only when both conditions hold; either one failing
                    // sends the slot to the fixed string in the else branch.
                    if (MonoSingleton<NetworkManager>.instance.CheckNetwork() && MonoSingleton<InAppPurchaser>.instance.GetProduct("no_ads") != null)
                    {
                        Product product = MonoSingleton<InAppPurchaser>.instance.GetProduct("no_ads");
                        _ProductItems[i]._Price.text = product.metadata.localizedPriceString.ToString();
                    }
                    else
                    {
                        // A fixed literal for offline use or when the store has no "no_ads"
                        // product; it is not converted to the local currency.
                        _ProductItems[i]._Price.text = "$2.19";
                    }
                    break;
                case SHOP_PRODUCT.PRODUCT_2:
                    string temp_2 = MonoSingleton<GameDataManager>.instance.GetTextLanguage(504);
                    // The title is the localized text for 504 with the key amount appended after a
                    // space, so a text X becomes "X 200". The later cases differ only in the
                    // amount, the product ID and the fallback price.
                    temp_2 = string.Format("{0} 200", temp_2);
                    MonoSingleton<GameDataManager>.instance.SetTextLanguage(_ProductItems[i]._ProductTitle, temp_2);
                    if (MonoSingleton<NetworkManager>.instance.CheckNetwork() && MonoSingleton<InAppPurchaser>.instance.GetProduct("200key") != null)
                    {
                        Product product = MonoSingleton<InAppPurchaser>.instance.GetProduct("200key");
                        _ProductItems[i]._Price.text = product.metadata.localizedPriceString.ToString();
                    }
                    else
                    {
                        _ProductItems[i]._Price.text = "$1.09";
                    }
                    break;
                case SHOP_PRODUCT.PRODUCT_3:
                    string temp_3 = MonoSingleton<GameDataManager>.instance.GetTextLanguage(504);
                    temp_3 = string.Format("{0} 1,050", temp_3);
                    MonoSingleton<GameDataManager>.instance.SetTextLanguage(_ProductItems[i]._ProductTitle, temp_3);
                    if (MonoSingleton<NetworkManager>.instance.CheckNetwork() && MonoSingleton<InAppPurchaser>.instance.GetProduct("1050key") != null)
                    {
                        Product product = MonoSingleton<InAppPurchaser>.instance.GetProduct("1050key");
                        _ProductItems[i]._Price.text = product.metadata.localizedPriceString.ToString();
                    }
                    else
                    {
                        _ProductItems[i]._Price.text = "$5.49";
                    }
                    break;
                case SHOP_PRODUCT.PRODUCT_4:
                    string temp_4 = MonoSingleton<GameDataManager>.instance.GetTextLanguage(504);
                    temp_4 = string.Format("{0} 2,120", temp_4);
                    MonoSingleton<GameDataManager>.instance.SetTextLanguage(_ProductItems[i]._ProductTitle, temp_4);
                    if (MonoSingleton<NetworkManager>.instance.CheckNetwork() && MonoSingleton<InAppPurchaser>.instance.GetProduct("2120key") != null)
                    {
                        Product product = MonoSingleton<InAppPurchaser>.instance.GetProduct("2120key");
                        _ProductItems[i]._Price.text = product.metadata.localizedPriceString.ToString();
                    }
                    else
                    {
                        _ProductItems[i]._Price.text = "$10.99";
                    }
                    break;
                case SHOP_PRODUCT.PRODUCT_5:
                    string temp_5 = MonoSingleton<GameDataManager>.instance.GetTextLanguage(504);
                    temp_5 = string.Format("{0} 4,280", temp_5);
                    MonoSingleton<GameDataManager>.instance.SetTextLanguage(_ProductItems[i]._ProductTitle, temp_5);
                    if (MonoSingleton<NetworkManager>.instance.CheckNetwork() && MonoSingleton<InAppPurchaser>.instance.GetProduct("4280key") != null)
                    {
                        Product product = MonoSingleton<InAppPurchaser>.instance.GetProduct("4280key");
                        _ProductItems[i]._Price.text = product.metadata.localizedPriceString.ToString();
                    }
                    else
                    {
                        _ProductItems[i]._Price.text = "$21.99";
                    }
                    break;
                case SHOP_PRODUCT.PRODUCT_6:
                    string temp_6 = MonoSingleton<GameDataManager>.instance.GetTextLanguage(504);
                    temp_6 = string.Format("{0} 6,480", temp_6);
                    MonoSingleton<GameDataManager>.instance.SetTextLanguage(_ProductItems[i]._ProductTitle, temp_6);
                    if (MonoSingleton<NetworkManager>.instance.CheckNetwork() && MonoSingleton<InAppPurchaser>.instance.GetProduct("6480key") != null)
                    {
                        Product product = MonoSingleton<InAppPurchaser>.instance.GetProduct("6480key");
                        _ProductItems[i]._Price.text = product.metadata.localizedPriceString.ToString();
                    }
                    else
                    {
                        _ProductItems[i]._Price.text = "$32.99";
                    }
                    break;
                case SHOP_PRODUCT.PRODUCT_7:
                    string temp_7 = MonoSingleton<GameDataManager>.instance.GetTextLanguage(504);
                    temp_7 = string.Format("{0} 8,720", temp_7);
                    MonoSingleton<GameDataManager>.instance.SetTextLanguage(_ProductItems[i]._ProductTitle, temp_7);
                    if (MonoSingleton<NetworkManager>.instance.CheckNetwork() && MonoSingleton<InAppPurchaser>.instance.GetProduct("8720key") != null)
                    {
                        Product product = MonoSingleton<InAppPurchaser>.instance.GetProduct("8720key");
                        _ProductItems[i]._Price.text = product.metadata.localizedPriceString.ToString();
                    }
                    else
                    {
                        _ProductItems[i]._Price.text = "$43.99";
                    }
                    break;
                case SHOP_PRODUCT.PRODUCT_8:
                    string temp_8 = MonoSingleton<GameDataManager>.instance.GetTextLanguage(504);
                    temp_8 = string.Format("{0} 11,000", temp_8);
                    MonoSingleton<GameDataManager>.instance.SetTextLanguage(_ProductItems[i]._ProductTitle, temp_8);
                    if (MonoSingleton<NetworkManager>.instance.CheckNetwork() && MonoSingleton<InAppPurchaser>.instance.GetProduct("11000key") != null)
                    {
                        Product product = MonoSingleton<InAppPurchaser>.instance.GetProduct("11000key");
                        _ProductItems[i]._Price.text = product.metadata.localizedPriceString.ToString();
                    }
                    else
                    {
                        _ProductItems[i]._Price.text = "$54.99";
                    }
                    break;
                case SHOP_PRODUCT.PRODUCT_9:
                    string temp_9 = MonoSingleton<GameDataManager>.instance.GetTextLanguage(504);
                    temp_9 = string.Format("{0} 23,000", temp_9);
                    MonoSingleton<GameDataManager>.instance.SetTextLanguage(_ProductItems[i]._ProductTitle, temp_9);
                    if (MonoSingleton<NetworkManager>.instance.CheckNetwork() && MonoSingleton<InAppPurchaser>.instance.GetProduct("23000key") != null)
                    {
                        Product product = MonoSingleton<InAppPurchaser>.instance.GetProduct("23000key");
                        _ProductItems[i]._Price.text = product.metadata.localizedPriceString.ToString();
                    }
                    else
                    {
                        _ProductItems[i]._Price.text = "$109.99";
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Leaving the shop clears both active flags and picks the back-key state from MainMenu's
    /// current page. A page not listed here leaves CState at STORE.
    /// </summary>
    public override void OnDisable()
    {
        _IsActiveShop = false;
        MonoSingleton<GameInfoManager>.instance._IsActive = false;

        switch (MainMenu.instance._curPage)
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

    /// <summary>
    /// Clears the active flag and then destroys the popup. Destroy takes effect at the end of the
    /// frame, and OnDisable runs then and clears the flag again.
    /// </summary>
    public void ClosePopup()
    {
        MonoSingleton<GameInfoManager>.instance._IsActive = false;
        Destroy(gameObject);
    }

    /// <summary>
    /// Button handler that receives the tapped item's GameObject. Without a network connection it
    /// only shows the toast and returns. PRODUCT_1 sets NoticePopup's InAppPurchase text and does
    /// not call BuyProductID. PRODUCT_2 to PRODUCT_9 turn on the loading object and call
    /// BuyProductID with the same ID that Init used for that slot's price. NONE and any other value
    /// do nothing.
    /// </summary>
    public void OnPurchase(GameObject obj)
    {
        if (!MonoSingleton<NetworkManager>.instance.CheckNetwork())
        {
            ShowToastPopup();
            return;
        }

        switch (obj.GetComponent<ProductItem>()._ShopProduct)
        {
            case SHOP_PRODUCT.NONE:
                
                break;

            case SHOP_PRODUCT.PRODUCT_1:
                NoticePopup.instance.InAppPurchase = "Do you really want to buy it?";
                break;

            case SHOP_PRODUCT.PRODUCT_2:
                MainMenu.instance._LoadingObj.SetActive(true);
                MonoSingleton<InAppPurchaser>.instance.BuyProductID("200key");
                break;
            case SHOP_PRODUCT.PRODUCT_3:
                MainMenu.instance._LoadingObj.SetActive(true);
                MonoSingleton<InAppPurchaser>.instance.BuyProductID("1050key");
                break;
            case SHOP_PRODUCT.PRODUCT_4:
                MainMenu.instance._LoadingObj.SetActive(true);
                MonoSingleton<InAppPurchaser>.instance.BuyProductID("2120key");
                break;
            case SHOP_PRODUCT.PRODUCT_5:
                MainMenu.instance._LoadingObj.SetActive(true);
                MonoSingleton<InAppPurchaser>.instance.BuyProductID("4280key");
                break;
            case SHOP_PRODUCT.PRODUCT_6:
                MainMenu.instance._LoadingObj.SetActive(true);
                MonoSingleton<InAppPurchaser>.instance.BuyProductID("6480key");
                break;
            case SHOP_PRODUCT.PRODUCT_7:
                MainMenu.instance._LoadingObj.SetActive(true);
                MonoSingleton<InAppPurchaser>.instance.BuyProductID("8720key");
                break;
            case SHOP_PRODUCT.PRODUCT_8:
                MainMenu.instance._LoadingObj.SetActive(true);
                MonoSingleton<InAppPurchaser>.instance.BuyProductID("11000key");
                break;
            case SHOP_PRODUCT.PRODUCT_9:
                MainMenu.instance._LoadingObj.SetActive(true);
                MonoSingleton<InAppPurchaser>.instance.BuyProductID("23000key");
                break;
            default:
                
                break;

        }
    }

    /// <summary>
    /// Turns MainMenu's three light objects back on, then destroys the popup with DestroyImmediate
    /// rather than at the end of the frame, so OnDisable runs within this call.
    /// </summary>
    public void ExitPopup()
    {

        MonoSingleton<MainMenu>.instance._StageLight.SetActive(true);
        MonoSingleton<MainMenu>.instance._InfiLight.SetActive(true);
        MonoSingleton<MainMenu>.instance._VSLight.SetActive(true);
        DestroyImmediate(gameObject);
    }

    /// <summary>
    /// Shows text 723 in both toast labels and sets the toast's _Delay to 0.85. If the toast is
    /// already visible, switching it off and on again makes Unity raise OnDisable and OnEnable on
    /// it once more, instead of leaving the visible toast unchanged.
    /// </summary>
    public void ShowToastPopup()
    {

        MonoSingleton<GameDataManager>.instance.SetTextLanguage(_ToastTxt_1, 723);
        MonoSingleton<GameDataManager>.instance.SetTextLanguage(_ToastTxt_2, 723);

        _ToastPopup.GetComponent<ToastPopup>()._Delay = 0.85f;
        if (_ToastPopup.activeSelf)
        {
            _ToastPopup.SetActive(false);
            _ToastPopup.SetActive(true);
        }
        else
        {
            _ToastPopup.SetActive(true);
        }
    }

    /// <summary>
    /// Same as the parameterless overload, but uses the text ID given by index.
    /// </summary>
    public void ShowToastPopup(int index)
    {
        MonoSingleton<GameDataManager>.instance.SetTextLanguage(_ToastTxt_1, index);
        MonoSingleton<GameDataManager>.instance.SetTextLanguage(_ToastTxt_2, index);

        _ToastPopup.GetComponent<ToastPopup>()._Delay = 0.85f;
        if (_ToastPopup.activeSelf)
        {
            _ToastPopup.SetActive(false);
            _ToastPopup.SetActive(true);
        }
        else
        {
            _ToastPopup.SetActive(true);
        }
    }

    /// <summary>
    /// Clears _IsAppleDataSave and asks AGCManager to save, then polls once per frame until the
    /// flag turns true. It then hides the loading object and refreshes the key label. Offline it
    /// skips straight to the final wait.
    /// </summary>
    IEnumerator SaveAppleGameCenter()
    {
        MonoSingleton<GameInfoManager>.instance._IsAppleDataSave = false;

        if (MonoSingleton<NetworkManager>.instance.CheckNetwork())
        {
            MonoSingleton<AGCManager>.instance.GameSaveForIOS();

            while (true)
            {
                if (MonoSingleton<GameInfoManager>.instance._IsAppleDataSave)
                {
                    MainMenu.instance._LoadingObj.SetActive(false);
                    _Keyval.text = MonoSingleton<UserDataManager>.instance._UserInfo._KeyMoney.ToString();
                    break;
                }
                yield return null;
            }
        }

        // After the poll, or at once when offline, the coroutine waits another two seconds and
        // then ends.
        yield return new WaitForSeconds(2);
    }

    /// <summary>
    /// Clears _IsGoogleDataSave before any wait, so only a save finished after this call ends a
    /// wait. When signed in, it calls SaveGame and waits for the flag. When not signed in, it
    /// starts GPGS sign-in first. Every online path ends by re-running Init, hiding the loading
    /// object and refreshing the key label. Offline none of this happens.
    /// </summary>
    IEnumerator SaveGooglePlayGame()
    {
        MonoSingleton<GameInfoManager>.instance._IsGoogleDataSave = false;

        if (MonoSingleton<NetworkManager>.instance.CheckNetwork())
        {
            if (Social.localUser.authenticated)
            {
                MonoSingleton<GameInfoManager>.instance.SaveGame();

                while (true)
                {
                    if (MonoSingleton<GameInfoManager>.instance._IsGoogleDataSave)
                    {
                        Init();
                        MainMenu.instance._LoadingObj.SetActive(false);
                        _Keyval.text = MonoSingleton<UserDataManager>.instance._UserInfo._KeyMoney.ToString();
                        break;
                    }
                    yield return null;
                }
            }
            else
            {
                MonoSingleton<GPGSManager>.instance.InitializeGPGS();

                // Waits for sign-in to finish. On success it saves; if GPGSManager stops
                // authenticating without success, it leaves with the user still unauthenticated.
                while (true)
                {
                    if (Social.localUser.authenticated)
                    {
                        MonoSingleton<GameInfoManager>.instance.SaveGame();
                        break;
                    }
                    // Without this exit the loop would keep polling after a failed sign-in,
                    // because authenticated never becomes true.
                    if (!MonoSingleton<GPGSManager>.instance._IsAuthenticating)
                        break;
                    yield return null;
                }

                // After a successful sign-in this loop waits for SaveGame to set the save flag;
                // after a failed one it ends on its first check.
                while (true)
                {
                    //로그인하지 못했으면 클라우드 저장 없이 닫는다
                    if (MonoSingleton<GameInfoManager>.instance._IsGoogleDataSave || !Social.localUser.authenticated)
                    {
                        Init();
                        MainMenu.instance._LoadingObj.SetActive(false);
                        _Keyval.text = MonoSingleton<UserDataManager>.instance._UserInfo._KeyMoney.ToString();
                        break;
                    }
                    yield return null;
                }
            }

        }

        yield return null;
    }
}
