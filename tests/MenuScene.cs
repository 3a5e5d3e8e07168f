// The menu parts of "Main", added after Scenes builds it (scenes are engine assets, not written): the pages'
// components and fields, popups, ranking, toasts, credits, the key effects' pool, the prefabs they load, and
// buttons as in the scene (UIButtonClick to a method). Taps and the back key are sent as NGUI and Android do.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

public static class MenuScene
{
    /// <summary>
    /// Four control points one unit apart along +z. The same array instance becomes the points of
    /// every page's Road spline.
    /// </summary>
    static readonly Vector3[] Road = { Vector3.zero, Vector3.forward, 2 * Vector3.forward, 3 * Vector3.forward };

    /// <summary>Starts the game as the start does and runs until the title page shows with the player's data loaded.</summary>
    public static MainMenu Start()
    {
        // The prefabs are registered before any scene loads because Build reads MenuKeyEffect
        // through Resources.Load as soon as "Main" loads.
        Prefabs();
        Scenes.Install();
        // This runs on every load of "Main", reloads included, so a reloaded menu gets its
        // components added again.
        SceneManager.sceneLoaded += (scene, mode) => { if (scene.name == "Main") Build(); };
        SceneManager.LoadScene("Logo");
        // Waits up to 30 s for startup to go from Logo to Main. The wait ends when the MainMenu
        // exists, its logo object is off, the title is the active page and "DataLoding/Loadobj"
        // can no longer be found.
        Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<MainMenu>() is MainMenu menu && !menu._LogoManagerObj.activeSelf
            && Scenes.ActivePage() == "MainTitle" && GameObject.Find("DataLoding/Loadobj") == null, 30f));
        return MainMenu.instance;
    }

    /// <summary>A tap on a button, as UICamera sends it: press, release, click.</summary>
    public static void Tap(string button)
    {
        var go = GameObject.Find(button);
        // GameObject.Find skips inactive objects, so this assertion also checks that the button is
        // on screen.
        Assert.True(go != null, button + " is not showing");
        Tap(go);
    }

    public static void Tap(GameObject go)
    {
        // The press and the release are one frame apart so code that reacts in Update sees the
        // held state. DontRequireReceiver lets an object with no handler take the message
        // silently.
        go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        Engine.Step();
        go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
        go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        Engine.Step();
    }

    /// <summary>The back key, held for a frame; AndroidEscape takes the next one after 0.2 s.</summary>
    public static void Escape()
    {
        // The key is held for exactly one frame. The 0.25 s wait outlasts the 0.2 s lockout, so a
        // following Escape is not swallowed.
        Input.HostPress(KeyCode.Escape);
        Engine.Step();
        Input.HostRelease(KeyCode.Escape);
        Engine.Run(0.25f);
    }

    /// <summary>
    /// This catches exceptions that game code logged but that no assert reached.
    /// </summary>
    public static void NoException() => Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Exception"));

    /// <summary>
    /// First throws when no page has the name, so a misspelled page fails at once.
    /// </summary>
    public static GameObject Page(string name) => Object.FindObjectOfType<MainMenu>().UIPages.First(p => p.name == name);

    /// <summary>Runs until the named page is the only one showing.</summary>
    public static void Shows(string name) =>
        Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<MainMenu>().UIPages.All(p => p.activeSelf == (p.name == name)), 5f), name);

    static void Prefabs()
    {
        // The key effect: MenuKeyEffect, plus a clip that fires OnFinish 0.3 s after each time the
        // effect is enabled.
        var key = Engine.NewPrefab("Prefabs/Effect/MenuKeyEffect");
        key.tag = "Effect";
        key.AddComponent<MenuKeyEffect>();
        key.AddComponent<KeyEffectClip>();

        // The shop popup prefab is wired once here, before any copy of it is made.
        Wire(Engine.NewPrefab("Prefabs/UI/ShopPopup_T2").AddComponent<ShopPopup>());
        // These are plain prefabs. Popups loads them into HowtoProlPopup, and the tests find their
        // copies by the "(Clone)" names.
        Engine.NewPrefab("Prefabs/UI/Prologue");
        Engine.NewPrefab("Prefabs/UI/TUtorial_Full");
    }

    static void Build()
    {
        // Each page gets its component, its fields from Wire and its buttons from Clickable, which
        // sends a click to a named method on a target object. Later steps rely on objects made in
        // earlier ones, such as the option page reading its popups and toast.
        var menu = Object.FindObjectOfType<MainMenu>();
        var title = Page("MainTitle").GetComponent<MainTitle>();
        Clickable(title._StartBtn, title, "StageStart");
        Clickable(title._InfinityBtn, title, "InfinityStart");
        Clickable(title._MultiplayBtn, title, "MultiStart");
        Button("OptionBtn", title, title, "OptionPage");
        Button("RankResetBtn", title, title, "RankReset");

        var lobby = Page("Lobby").AddComponent<LobbyPage>();
        // KeyBox returns the Key object, which the menu uses for the lobby's key effects. The page
        // gets the counter label.
        menu._LobbyKeyTrans = KeyBox(lobby, out lobby._KeyText);
        Wire(lobby);
        lobby._PrevBtn.AddComponent<UISprite>();
        lobby._OptionBtn.AddComponent<UISprite>();
        Clickable(lobby._PrevBtn, lobby, "OnBackPage");
        Clickable(lobby._OptionBtn, menu, "ChangeOptionPage");
        // The shop's clickable part is the grandchild Back/Button, which MenuTests taps by its
        // full path.
        Clickable(Scenes.Child("Button", Scenes.Child("Back", lobby._ShopBtn.transform).transform), menu, "ShowKryStore");
        Button("GarageBtn", lobby, menu, "OnGaragePage");
        // The car walks this page's Road spline and takes its parts from a MultiLobbyEnemyCar on
        // the same object. The stage map holds the same walker.
        lobby._StageCar = lobby._StagePlayerCarObj.AddComponent<SplineWalker>();
        lobby._StageCar._Spline = Spline(lobby);
        lobby._StageCar._CarParts = Wire(lobby._StagePlayerCarObj.AddComponent<MultiLobbyEnemyCar>());
        lobby._mStageMap = lobby._StageMapObj.AddComponent<StageMap>();
        lobby._mStageMap._StageCar = lobby._StageCar;

        var infinite = Page("Infinite").AddComponent<InfinitePage>();
        menu._InfinityKeyTrans = KeyBox(infinite, out infinite._KeyText);
        Wire(infinite);
        infinite._InfiCar = infinite._InfiMapObj.AddComponent<SplineWalkerForInfi>();
        infinite._InfiCar._Spline = Spline(infinite);
        infinite._InfiCar._CarParts = Wire(infinite._InfiMapObj.AddComponent<MultiLobbyEnemyCar>());
        Clickable(infinite._PrevBtn, infinite, "OnBackPage");

        var vs = Page("MultiPlay").AddComponent<MultiPage>();
        menu._MultiPlayKeyTrans = KeyBox(vs, out vs._KeyText);
        Wire(vs);
        var multiLobby = Wire(vs.gameObject.AddComponent<MultiLobby>());
        Clickable(multiLobby._PrevBtn, multiLobby, "OnBackPage");
        // Wire returns the camera with _BackRenderer filled, and that object then takes a
        // MeshRenderer.
        Wire(vs.gameObject.AddComponent<LobbyCamera>())._BackRenderer.AddComponent<MeshRenderer>();

        var garage = Wire(Page("Garage").AddComponent<GaragePage>());
        // Six skills: indices 0 and 1 are ACTIVE and go to _ActiveSkillObj, and 2 to 5 are PASSIVE
        // and go to _PassiceSkillObj. Wire on the garage ran first, so both lists exist even if
        // Fill left them null.
        for (int i = 0; i < 6; i++)
        {
            var skill = Wire(Scenes.Child("Skill" + i, garage.transform).AddComponent<SkillItem>());
            skill._ItemType = i < 2 ? SkillItemType.ACTIVE : SkillItemType.PASSIVE;
            (i < 2 ? garage._ActiveSkillObj : garage._PassiceSkillObj).Add(skill);
        }
        Button("GarageBackBtn", garage, garage, "OnBackPage");

        // Wire maps each object to the field "_" plus its name. So the objects named
        // LanguagePopup, HowT_ProlPopup and ToastPopup fill _LanguagePopup, _HowT_ProlPopup and
        // _ToastPopup before Fill runs.
        var option = Wire(Page("Option").AddComponent<OptionPage>(), Popups(Page("Option").transform).Append(Toast(Page("Option").transform)).ToArray());
        menu._OptionPage = option;
        option._BgmBtn.AddComponent<UISprite>();
        option._EffectBtn.AddComponent<UISprite>();
        Clickable(option._BgmBtn, option, "SetBGMSound");
        Clickable(option._EffectBtn, option, "SetEffectSound");
        Button("LanguageBtn", option, option, "OnLanguagePopup");
        Button("HowToBtn", option, option, "OnHowT_ProlPopup");
        Button("AboutBtn", option, option, "ShowAboutSollelia");
        Button("CreditPageBtn", option, menu, "ChangeCreditPage");
        Button("KeyUpBtn", option, option, "SetMagnetKeyUP");
        Button("_PrevBtn", option, option, "OnBackPage");

        var credit = Wire(Page("Credit").AddComponent<CreditPage>());
        Button("CreditBackBtn", credit, menu, "ChangeOptionPage");

        // The credit texture starts hidden at alpha 0. CreditTests expects the about button to
        // bring it to 1 within 0.3 s.
        menu._CreditTex = Scenes.Child("CreditTex", menu.transform).AddComponent<UIPanel>();
        menu._CreditTex.gameObject.SetActive(false);
        menu._CreditTex.alpha = 0f;
        Wire(Scenes.Child("Scroller", menu._CreditTex.transform).AddComponent<creditsScroller>());
        // The title's toast object comes from its own field. The menu's toast is made under the
        // menu and handed to Wire, so it fills the menu's _ToastPopup.
        Toast(title._ToastPopup);
        Wire(menu, Toast(menu.transform));

        var notice = Wire(Scenes.Child("NoticePopup", menu.transform).AddComponent<NoticePopup>());
        notice._PopupObj.SetActive(false);

        // The ranking is built while inactive, so UIRanking's Awake is deferred until its list and
        // buttons exist. It runs at the SetActive(true) below.
        var ranking = Scenes.Child("Ranking", menu.transform);
        ranking.SetActive(false);
        var rank = Wire(ranking.AddComponent<UIRanking>());
        rank._listView = List<RankItem>(rank._popup.transform);
        // The delete button sits on the row template and targets the template's RankItem.
        // Instantiate remaps references inside a copied hierarchy, so each listed row's button
        // calls its own item.
        Button("RankDelBtn", rank._listView._ItemPrefab.transform, rank._listView._ItemPrefab.GetComponent<RankItem>(), "DelRank");
        Button("RankBtn", menu, rank, "RankUIActive");
        Button("RecordBtn", rank._popup.transform, rank, "ClickBtn");
        rank._popup.SetActive(false);
        ranking.SetActive(true);

        var pool = Scenes.Child("MenuPoolManager", menu.transform);
        // The pool is inactive while it is set up, so the manager's Awake waits until the effect
        // list and counts are set. The effect list is the key effect alone, with 5 made up front.
        pool.SetActive(false);
        var manager = pool.AddComponent<MenuPoolManager>();
        manager._EffectGeneralList = new[] { (GameObject)Resources.Load("Prefabs/Effect/MenuKeyEffect") };
        manager._EffectGaneralNum = new[] { 5 };
        pool.SetActive(true);
    }

    // the option page's language and how-to popups, hidden until their buttons open them
    static GameObject[] Popups(Transform option)
    {
        // Each popup is hidden before its components go on, so their Awake is deferred until the
        // option page first shows them.
        var language = Scenes.Child("LanguagePopup", option);
        language.SetActive(false);
        var popup = Wire(language.AddComponent<LanguagePopup>());
        popup._LangUI = Wire(Scenes.Child("LanguageView", language.transform).AddComponent<UILanguageView>());
        popup._LangUI._listView = List<LanguageItem>(popup._LangUI._popup.transform);
        // Every language row is made from this template and carries a LanguageToggle. A tap calls
        // ClickBtn on its LanguageItem, which is how LanguageTests picks a language by tapping a
        // row.
        var row = popup._LangUI._listView._ItemPrefab;
        row.GetComponent<LanguageItem>()._LangToggle = row.AddComponent<LanguageToggle>();
        Clickable(row, row.GetComponent<LanguageItem>(), "ClickBtn");
        Button("ChangeBtn", language.transform, popup, "ChangeBtn");

        var howTo = Scenes.Child("HowT_ProlPopup", option);
        howTo.SetActive(false);
        var how = howTo.AddComponent<HowtoProlPopup>();
        how._ProloguePopup = (GameObject)Resources.Load("Prefabs/UI/Prologue");
        how._TutorialPopup = (GameObject)Resources.Load("Prefabs/UI/TUtorial_Full");
        how._ProToggle = Scenes.Child("PrologueBtn_2", howTo.transform).AddComponent<UIToggle>();
        how._HowToggle = Scenes.Child("HowToBtn_2", howTo.transform).AddComponent<UIToggle>();
        // Both toggles are in group 1, so switching one on switches the other off. Each change
        // calls OnChangeToggle on the popup object.
        foreach (var toggle in new[] { how._ProToggle, how._HowToggle })
        {
            toggle.group = 1;
            toggle.eventReceiver = howTo;
            toggle.functionName = "OnChangeToggle";
        }
        Wire(how);
        return new[] { language, howTo };
    }

    // a list view whose row template carries cUIScrollListBase and T with its fields
    static CUIListView List<T>(Transform parent) where T : Component
    {
        // The row template carries cUIScrollListBase and the item type T with T's fields wired, so
        // each row made from it is complete.
        var list = Scenes.Child("List", parent).AddComponent<CUIListView>();
        list._ItemPrefab = Scenes.Child("Row", list.transform);
        list._ItemPrefab.AddComponent<cUIScrollListBase>();
        Wire(list._ItemPrefab.AddComponent<T>());
        return list;
    }

    // the key counter at the top of a page: Back/NumTxt shows the keys, Back/KeyImg receives the key effects
    static Transform KeyBox(Component page, out UILabel number)
    {
        // Builds Key/Back under the page, with NumTxt as the returned label and KeyImg beside it,
        // and returns Key. For the lobby, the effects then appear under Lobby/Key/Back/KeyImg.
        var back = Scenes.Child("Back", Scenes.Child("Key", page.transform).transform);
        number = Scenes.Child("NumTxt", back.transform).AddComponent<UILabel>();
        Scenes.Child("KeyImg", back.transform);
        return back.transform.parent;
    }

    static BezierSpline Spline(Component page)
    {
        // Each page gets its own Road object, but all of them share the one point array.
        var spline = Scenes.Child("Road", page.transform).AddComponent<BezierSpline>();
        spline.points = Road;
        return spline;
    }

    static GameObject Toast(Transform parent) => Toast(Scenes.Child("ToastPopup", parent));

    static GameObject Toast(GameObject go)
    {
        // The toast is hidden before ToastPopup is added. The object is returned, not the
        // component, so it can be passed to Wire as a named object.
        go.SetActive(false);
        Wire(go.AddComponent<ToastPopup>());
        return go;
    }

    static GameObject Button(string name, Component parent, Component target, string function) =>
        Clickable(Scenes.Child(name, parent.transform), target, function);

    static GameObject Clickable(GameObject go, Component target, string function)
    {
        // An existing collider is kept, and one is added only when missing. UIButtonClick then
        // calls the method by name on the target's GameObject.
        if (go.GetComponent<BoxCollider>() == null) go.AddComponent<BoxCollider>();
        var click = go.AddComponent<UIButtonClick>();
        click._target = target.gameObject;
        click._functionName = function;
        return go;
    }

    /// <summary>
    /// Scenes.Fill, with the given objects first (by the field they fill), and every public list or array
    /// left null made empty, as Unity deserialises them.
    /// </summary>
    public static T Wire<T>(T owner, params GameObject[] named) where T : Component
    {
        // Only public instance fields are used, and First throws when an object's name has no
        // matching field. Fields still null after Fill get a zero-length array of the element type
        // if they are arrays, or a new empty list if they are List<>. Fields of any other type
        // stay null.
        var fields = owner.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public);
        foreach (var go in named)
            fields.First(f => f.Name == "_" + go.name).SetValue(owner, go);
        Scenes.Fill(owner);
        foreach (var f in fields.Where(f => f.GetValue(owner) == null))
            if (f.FieldType.IsArray) f.SetValue(owner, Array.CreateInstance(f.FieldType.GetElementType(), 0));
            else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(owner, Activator.CreateInstance(f.FieldType));
        return owner;
    }
}

// The key effect prefab's animation (an engine asset): each time the effect shows, it plays for 0.3 s and
// its end event calls OnFinish.
class KeyEffectClip : MonoBehaviour
{
    /// <summary>
    /// Invoke by name schedules End 0.3 s after every enable, so a pooled effect gets a fresh end
    /// each time it is shown. SendMessage then reaches OnFinish on any component of the object.
    /// </summary>
    void OnEnable() => Invoke("End", 0.3f);

    void End() => SendMessage("OnFinish");
}
