// The scenes, as the host makes them (scenes are engine assets and are not written): in sceneLoaded, only
// the objects the start path uses — the game's real components, the inspector fields they dereference and
// the names they Find. Managers kept by DontDestroyOnLoad are made once.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Scenes
{
    public static readonly string[] PageNames = { "MainTitle", "Lobby", "Infinite", "MultiPlay", "Garage", "Option", "Credit" };

    public static void Install() => SceneManager.sceneLoaded += (scene, mode) =>
    {
        if (scene.name == "Logo") BuildLogo();
        else if (scene.name == "Main") BuildMain();
    };

    /// <summary>The name of the menu page that is active, or null.</summary>
    public static string ActivePage()
    {
        var menu = UnityEngine.Object.FindObjectOfType<MainMenu>();
        return menu == null ? null : menu.UIPages.FirstOrDefault(p => p.activeSelf)?.name;
    }

    static void BuildLogo()
    {
        var logo = Root("LogoManager");
        var manager = logo.AddComponent<LogoManager>();
        Fill(manager);
        logo.SetActive(true);
    }

    static void BuildMain()
    {
        var made = new List<GameObject>();
        if (UnityEngine.Object.FindObjectOfType<GameDataManager>() == null)
        {
            var data = Root("GameDataManager");
            Fill(data.AddComponent<GameDataManager>());   // the font objects
            foreach (var font in data.GetComponentsInChildren<Transform>(true).Skip(1))
                if (font.GetComponent<UIFont>() == null) font.gameObject.AddComponent<UIFont>();
            made.Add(data);
        }
        if (UnityEngine.Object.FindObjectOfType<SoundManager>() == null)
        {
            var sound = Root("SoundManager");
            var manager = sound.AddComponent<SoundManager>();
            Fill(manager);
            manager._arrAudioClip = Clips<BGMCLIP>();
            manager._EffectAClip = Clips<UEFFCLIP>();
            manager._StartVocalClip = Clips<STARTVOCALCLIP>();
            manager._CommonEffClip = Clips<COMMONEFFCLIP>();
            manager._PrologueClip = Clips<PROLOGUECLIP>();
            made.Add(sound);
        }

        var loading = Root("DataLoding");
        Child("Loadobj", loading.transform).SetActive(false);
        made.Add(loading);

        var menuObj = Root("MainMenu");
        var menu = menuObj.AddComponent<MainMenu>();
        menu._LogoManagerObj = Child("LogoManager", menuObj.transform);
        menu._LogoManagerObj.SetActive(false);
        menu._LogoBackGround = Child("LogoBackGround", menu._LogoManagerObj.transform).AddComponent<UITexture>();
        menu._Logo = Child("Logo", menu._LogoManagerObj.transform).AddComponent<UITexture>();
        menu._EarthLight = Child("EarthLight", menuObj.transform);
        menu.UIPages = PageNames.Select(n => Child(n, menuObj.transform)).ToList();
        foreach (var page in menu.UIPages) page.SetActive(false);   // StartGameApp shows one

        var title = menu.UIPages[0].AddComponent<MainTitle>();
        Fill(title);
        foreach (var button in new[] { title._StartBtn, title._InfinityBtn, title._MultiplayBtn, title._TitleLogo })
        {
            button.AddComponent<UISprite>();
            button.AddComponent<TweenAlpha>().enabled = false;
        }
        foreach (var tween in title.GetComponentsInChildren<UITweener>(true)) tween.enabled = false;
        made.Add(menuObj);

        foreach (var go in made) go.SetActive(true);
    }

    // ---- building helpers ----

    /// <summary>A root object, made inactive so that its components wake once it is wired.</summary>
    public static GameObject Root(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    public static GameObject Child(string name, Transform parent)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// Gives every empty public inspector field of an engine or NGUI type (GameObject, Transform, UILabel,
    /// TweenPosition…) a child object of that name carrying that component. Fields of the game's own types
    /// stay empty: the scene sets those it needs.
    /// </summary>
    public static void Fill(Component owner)
    {
        foreach (var f in owner.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            Type t = f.FieldType;
            bool outside = t == typeof(GameObject) || (typeof(Component).IsAssignableFrom(t) && t.Assembly == typeof(GameObject).Assembly);
            if (!outside || f.GetValue(owner) as UnityEngine.Object != null) continue;
            var child = Child(f.Name, owner.transform);
            f.SetValue(owner, t == typeof(GameObject) ? child : t == typeof(Transform) ? child.transform : (object)child.AddComponent(t));
        }
    }

    static AudioClip[] Clips<TEnum>() where TEnum : struct, Enum =>
        Enum.GetNames(typeof(TEnum)).Select(n => Resources.Load<AudioClip>("Sound/" + n)).ToArray();
}
