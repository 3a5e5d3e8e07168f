// The prologue scene and the tutorial objects, as the host makes them (scenes and prefabs are engine assets
// and are not written): the "Prologue" scene that MainTitle loads additively, built in sceneLoaded, and the
// tutorial popups with their pages — the game's real components and the inspector fields their code uses.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class PrologueScene
{
    /// <summary>
    /// Each call adds another handler, so installing twice would build the prologue twice on every
    /// load.
    /// </summary>
    public static void Install() => SceneManager.sceneLoaded += (scene, mode) =>
    {
        if (scene.name == "Prologue") BuildPrologue();
    };

    /// <summary>Starts the game as the start does, up to the title page.</summary>
    public static void StartGame()
    {
        Scenes.Install();
        Install();
        SceneManager.LoadScene("Logo");
        // If no page is active within 20 s of game time, the test fails here.
        Xunit.Assert.True(Engine.RunUntil(() => Scenes.ActivePage() != null, 20f));
    }

    /// <summary>A tap as NGUI's UICamera sends it.</summary>
    public static void Tap(GameObject button)
    {
        button.SendMessage("OnPress", true);
        button.SendMessage("OnPress", false);
        button.SendMessage("OnClick");
    }

    /// <summary>Makes the object a game button (UIButtonClick) that calls function on target when tapped.</summary>
    public static void Button(GameObject go, GameObject target, string function)
    {
        go.AddComponent<BoxCollider>();
        var click = go.AddComponent<UIButtonClick>();
        click._target = target;
        click._functionName = function;
    }

    static void BuildPrologue()
    {
        var root = Scenes.Root("Prologue");
        var manager = root.AddComponent<PrologueManager>();
        manager._RootObject = root;

        var p1 = Scenes.Child("Page_1", root.transform).AddComponent<ProloguePage_1>();
        // The out parameter hands the page label to the manager in the same step as building the
        // text.
        p1._TextEffect = Text(p1.transform, out manager._PageOneTxt);
        var p2 = Scenes.Child("Page_2", root.transform).AddComponent<ProloguePage_2>();
        p2._TextEffect = Text(p2.transform, out manager._PageTwoTxt);
        var p3 = Scenes.Child("Page_3", root.transform).AddComponent<ProloguePage_3>();
        p3._TextEffect = Text(p3.transform, out manager._PageThreeTxt);
        p1._Text = p1._TextEffect.gameObject;
        p2._Text = p2._TextEffect.gameObject;
        p3._Text = p3._TextEffect.gameObject;
        Scenes.Fill(p1);
        Scenes.Fill(p2);
        Scenes.Fill(p3);
        p1._EnemyObj.localPosition = new Vector3(-335f, -32f, 0f);   // the cars drive in from the left
        p1._PlayerObj.localPosition = new Vector3(8.4f, 25.4f, 0f);

        var pages = new MonoBehaviour[] { p1, p2, p3 };
        manager._lPageTrans = pages.Select(p => p.transform).ToList();
        manager._lPageObj = pages.Select(p => p.gameObject).ToList();
        Scenes.Fill(manager);
        manager._FadePanel.alpha = 0f;
        Button(manager._Btn, root, "StartBtnExit");   // the skip button
        manager._Btn.SetActive(false);
        // The root is activated last, so the components wake with every field already set.
        root.SetActive(true);
    }

    // the page's text: a label typed out by a TypewriterEffect, hidden until its page plays
    static TypewriterEffect Text(Transform page, out UILabel label)
    {
        var text = Scenes.Child("Text", page);
        text.SetActive(false);
        label = text.AddComponent<UILabel>();
        return text.AddComponent<TypewriterEffect>();
    }

    /// <summary>
    /// These two arrays are parallel: index i gives the field name and the component type of page
    /// i. So pageCount can be at most 6.
    /// </summary>
    static readonly string[] PageFields = { "_TouchPage", "_ScorePage", "_OilPage", "_SlipPage", "_BoosterPage", "_SlowPage" };
    static readonly System.Type[] PageTypes = { typeof(TouchPage), typeof(ScorePage), typeof(OilPage), typeof(SlipPage), typeof(BoosterPage), typeof(SlowPage) };

    /// <summary>
    /// A tutorial of that type (its root inactive, to be activated by the test) with its first pageCount pages in the scroll
    /// that its UICenterOnChild centres, a page check sprite for each and a close button in the upper bar.
    /// </summary>
    public static TutorialBase Tutorial(System.Type type, int pageCount)
    {
        var root = Scenes.Root(type.Name);
        var tutorial = (TutorialBase)root.AddComponent(type);
        tutorial._RootObject = root;
        tutorial._Scroll = Scenes.Child("_Scroll", root.transform);
        // The scroll stays hidden until the tutorial itself shows it.
        tutorial._Scroll.SetActive(false);
        tutorial._UICOC = Scenes.Child("Grid", tutorial._Scroll.transform).AddComponent<UICenterOnChild>();
        tutorial._PageCheck = new List<UISprite>();
        for (int i = 0; i < pageCount; i++)
        {
            var page = Scenes.Child(PageFields[i], tutorial._UICOC.transform);
            page.AddComponent<TutorialPage>()._Page = i;
            Scenes.Fill((MonoBehaviour)page.AddComponent(PageTypes[i]));
            // GetField finds only public fields, so each name must be a public field of
            // TutorialBase.
            typeof(TutorialBase).GetField(PageFields[i]).SetValue(tutorial, page);
            tutorial._PageCheck.Add(Scenes.Child("Check", root.transform).AddComponent<UISprite>());
        }

        // ScorePage is page 1, so pageCount must be at least 2 or _ScorePage is unset here.
        var score = tutorial._ScorePage.GetComponent<ScorePage>();
        score._LItems = new List<GameObject>();
        score._Effect = new List<GameObject>();
        for (int i = 0; i < 5; i++)
        {
            var item = Scenes.Child("Item", score.transform).AddComponent<TutorialItem>();
            item._ObjTrans = Scenes.Child("Model", item.transform).transform;
            score._LItems.Add(item.gameObject);
            score._Effect.Add(Scenes.Child("Effect", score.transform));
        }
        // SlipPage is page 3, and it only exists when there are more than three pages.
        if (pageCount > 3)
            tutorial._SlipPage.GetComponent<SlipPage>()._SlipCar = Scenes.Child("Car", tutorial._SlipPage.transform).AddComponent<TutorialSlipCar>();

        Scenes.Fill(tutorial);      // lights, fade panel, upper bar, labels
        tutorial._FadePanel.alpha = 0f;
        tutorial._Upper.SetActive(false);
        // The close button calls CloseTutorial on the root, from inside the hidden upper bar.
        Button(Scenes.Child("CloseBtn", tutorial._Upper.transform), root, "CloseTutorial");
        return tutorial;
    }
}
