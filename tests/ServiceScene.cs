// The scenes the service jobs run in, as the host makes them: the start's "Main" with the few objects the
// service paths use (loading cover, shop prefab, notice popup, the title's Google buttons), and the least of
// "NewInGame" that lets a stage run to its end (player car, HUD, result popups, the pools they pop from).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public static class ServiceScene
{
    /// <summary>Starts the game from its logo, as `dotnet run --project play` does, until the title page shows.</summary>
    public static MainMenu StartMenu()
    {
        Scenes.Install();
        // Registered before the Logo load, so the first Main load is patched too, and so is every
        // NewInGame that PlayStage loads.
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.name == "Main") FixMain();
            else if (scene.name == "NewInGame") BuildInGame();
        };
        // The prefabs are registered before any scene can Resources.Load them.
        ShopPrefab();
        InGamePrefabs();
        SceneManager.LoadScene("Logo");
        Assert.True(Engine.RunUntil(() => Scenes.ActivePage() != null, 20f));
        return UnityEngine.Object.FindObjectOfType<MainMenu>();
    }

    /// <summary>The app starts again (signed in to Google Play Games or not); the run before must have gone without exceptions.</summary>
    public static MainMenu Restart(bool signedIn)
    {
        // The previous run's log is checked before Engine.Reset starts the next run.
        NoExceptions();
        Engine.Reset();
        if (signedIn) Social.HostSignIn("ann");
        return StartMenu();
    }

    public static void NoExceptions() => Assert.DoesNotContain(Engine.Log, line => line.StartsWith("Exception"));

    /// <summary>Goes from the menu into the stage as the lobby does, and starts the race (the start popup's GameStart).</summary>
    public static GameManager PlayStage(int stage)
    {
        GameInfoManager.instance._GameMode = GameMode.STAGE;
        GameInfoManager.instance._mCurStage = stage;
        SceneManager.LoadScene("NewInGame");
        Engine.Step();
        Engine.Step();
        var game = GameManager.instance;
        game.StartStage();
        return game;
    }

    /// <summary>A tap as NGUI's UICamera sends it.</summary>
    public static void Tap(GameObject button)
    {
        // The order matters: press down, release, then click, as UICamera sends them.
        button.SendMessage("OnPress", true);
        button.SendMessage("OnPress", false);
        button.SendMessage("OnClick");
    }

    // a button whose UIButtonClick calls target's method (with arg, if any)
    static void Button(GameObject go, GameObject target, string method, GameObject arg = null)
    {
        go.AddComponent<BoxCollider>();
        var click = go.AddComponent<UIButtonClick>();
        click._target = target;
        click._functionName = method;
        click._GameObjectArg = arg;
    }

    static void Toast(GameObject go)
    {
        // Deactivated before AddComponent, so ToastPopup's Awake waits until the popup is shown,
        // and by then _nPanel is set.
        go.SetActive(false);
        go.AddComponent<ToastPopup>()._nPanel = go.AddComponent<UIPanel>();
    }

    static void FixMain()
    {
        var menu = UnityEngine.Object.FindObjectOfType<MainMenu>();
        Scenes.Fill(menu);
        menu._LoadingObj.SetActive(false);
        Toast(menu._ToastPopup);

        var notice = Scenes.Root("NoticePopup").AddComponent<NoticePopup>();
        Scenes.Fill(notice);
        notice._PopupObj.SetActive(false);
        notice.gameObject.SetActive(true);

        // UIPages[0] must carry MainTitle.
        var title = menu.UIPages[0].GetComponent<MainTitle>();
        Button(title._GoogleAchiBtn, title.gameObject, "OnGoogleAchievement");
        Button(title._GoogleLeaderBtn, title.gameObject, "OnGoogleRanking");
    }

    // the store popup MainMenu.ShowKryStore loads: a row per product, each a button to OnPurchase
    static void ShopPrefab()
    {
        var shop = Engine.NewPrefab("Prefabs/UI/ShopPopup_T2").AddComponent<ShopPopup>();
        Scenes.Fill(shop);
        Toast(shop._ToastPopup);
        shop._ProductItems = new List<ProductItem>();
        // The enum range must be contiguous. The nine rows, in order, line up with ShopTests' nine
        // ids.
        for (var p = SHOP_PRODUCT.PRODUCT_1; p <= SHOP_PRODUCT.PRODUCT_9; p++)
        {
            var item = Scenes.Child(p.ToString(), shop.transform).AddComponent<ProductItem>();
            item._ShopProduct = p;
            Scenes.Fill(item);
            // The row itself goes as the argument, so OnPurchase can tell which product was
            // tapped.
            Button(item.gameObject, shop.gameObject, "OnPurchase", item.gameObject);
            shop._ProductItems.Add(item);
        }
    }

    // pooled things the stage pops: an oil can, the item and explosion effects, the keys flying on the result popup
    static void InGamePrefabs()
    {
        var oil = Engine.NewPrefab("Prefabs/Item/Item_Oil");
        oil.tag = "ITEM";
        oil.AddComponent<BoxCollider>();
        var item = oil.AddComponent<AI_Item>();
        item._type = ItemType.OIL;
        item._IsOil = true;
        foreach (var name in new[] { "KeyEffect", "eff_getitem", "eff_explosion" })
            Engine.NewPrefab("Prefabs/Effect/" + name).tag = "Effect";
        // This is the KeyEffect prefab made just above, given its component through the same path
        // the pool loads.
        Resources.Load<GameObject>("Prefabs/Effect/KeyEffect").AddComponent<KeyEffect>();
    }

    static void BuildInGame()
    {
        var gm = Scenes.Root("GameManager").AddComponent<GameManager>();
        Scenes.Fill(gm);
        var car = Scenes.Root("PlayerCar");
        car.tag = "Player";
        car.AddComponent<BoxCollider>();
        gm._PlayerAI = car.AddComponent<AI_Player>();
        gm._PlayerTrans = car.transform;
        gm._SwipeMotions = Scenes.Child("Swipe", gm.transform).AddComponent<SwipeMotions>();
        Scenes.Fill(gm._PlayerInfoUI = Scenes.Child("PlayerInfoUI", gm.transform).AddComponent<PlayerInfoUI>());
        Scenes.Fill(gm._PlayerSkillUI = Scenes.Child("PlayerSkillUI", gm.transform).AddComponent<PlayerSkillUI>());
        gm._ClearPopup = Popup<ClearPopup>(gm);
        gm._ClearPopup._ListSkillLock = Enumerable.Range(0, 5).Select(i => Scenes.Child("Lock" + i, gm._ClearPopup.transform)).ToList();
        gm._FailPopup = Popup<FailPopup>(gm);
        Toast(gm._ToastPopup);

        var pools = Scenes.Root("MapPoolManager").AddComponent<MapPoolManager>();
        // Each array field gets an empty array of its own element type, so unused pools are empty,
        // not null. The item and effect pools are set next.
        foreach (var f in typeof(MapPoolManager).GetFields().Where(f => f.FieldType.IsArray))
            f.SetValue(pools, Array.CreateInstance(f.FieldType.GetElementType(), 0));
        pools._ItemList = new[] { Resources.Load<GameObject>("Prefabs/Item/Item_Oil") };
        pools._ItemNum = new[] { 2 };
        pools._EffectGeneralList = new[] { "KeyEffect", "eff_getitem", "eff_explosion" }.Select(n => Resources.Load<GameObject>("Prefabs/Effect/" + n)).ToArray();
        // The counts follow the list order: 5 KeyEffect, 2 eff_getitem, 2 eff_explosion.
        pools._EffectGaneralNum = new[] { 5, 2, 2 };

        // Activated only after every field is wired, so their Awake and OnEnable see the full
        // setup.
        gm.gameObject.SetActive(true);
        car.SetActive(true);
        pools.gameObject.SetActive(true);
    }

    // a result popup (inactive) on its PopupUI panel, with the ad button the popups enable and disable
    static T Popup<T>(GameManager gm) where T : MonoBehaviour
    {
        var ui = Scenes.Child(typeof(T).Name + "UI", gm.transform).AddComponent<PopupUI>();
        Scenes.Fill(ui);
        ui.gameObject.SetActive(false);
        var popup = Scenes.Child(typeof(T).Name, ui.transform).AddComponent<T>();
        Scenes.Fill(popup);
        // T is only a MonoBehaviour, so these are found by name. Each popup type must have public
        // _parentPopupUI and _AdditionKeyBtn fields, or this throws.
        popup.GetType().GetField("_parentPopupUI").SetValue(popup, ui);
        var adButton = (GameObject)popup.GetType().GetField("_AdditionKeyBtn").GetValue(popup);
        adButton.AddComponent<UISprite>();
        Button(adButton, popup.gameObject, "ShowAdsForKey");
        popup.gameObject.SetActive(false);
        return popup;
    }
}
