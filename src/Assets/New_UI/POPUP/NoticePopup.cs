/*
 * One popup serves two notices. Assigning text to AppExit or InAppPurchase records the kind, sets
 * the label and shows the popup. OnConfirmBtn acts on the recorded kind, either quitting or buying
 * "no_ads" through InAppPurchaser, and then closes. Closing resets the kind to NONE.
 * ClosePopupToADs, used by the Vungle callbacks, also clears GameInfoManager._IsAdsSound.
 */
using UnityEngine;

// 알림 팝업 : 앱 종료, 광고 제거 구매 확인
public class NoticePopup : MonoSingleton<NoticePopup>
{
    public enum NOTICE
    {
        NONE,
        APP_EXIT,
        INAPP_PURCHASE,
    }

    public GameObject _PopupObj;
    public UILabel _NoticeTxt;
    /// <summary>
    /// Decides what the confirm button does; with NONE, confirming only closes the popup.
    /// </summary>
    public NOTICE _Notice = NOTICE.NONE;

    /// <summary>
    /// A write-only property: assigning the message opens the popup as an app-exit notice.
    /// </summary>
    public string AppExit
    {
        set { ShowPopup(NOTICE.APP_EXIT, value); }
    }

    public string InAppPurchase
    {
        set { ShowPopup(NOTICE.INAPP_PURCHASE, value); }
    }

    void ShowPopup(NOTICE notice, string text)
    {
        _Notice = notice;
        _NoticeTxt.text = text;
        _PopupObj.SetActive(true);
    }

    // 확인 버튼
    public void OnConfirmBtn()
    {
        switch (_Notice)
        {
            case NOTICE.APP_EXIT:
                Application.Quit();
                break;
            case NOTICE.INAPP_PURCHASE:
                // The purchase continues through the store's callbacks, and the popup closes right
                // away.
                MonoSingleton<InAppPurchaser>.instance.BuyProductID("no_ads");
                break;
        }
        ClosePopup();
    }

    // 취소 버튼
    public void ClosePopup()
    {
        _Notice = NOTICE.NONE;

        // The null check lets the ad callbacks close the popup even when no popup object is wired.
        if (_PopupObj != null)
            _PopupObj.SetActive(false);
    }

    // 광고가 끝나면 광고 소리를 되돌리고 팝업을 닫는다.
    public void ClosePopupToADs()
    {
        MonoSingleton<GameInfoManager>.instance._IsAdsSound = false;
        ClosePopup();
    }
}
