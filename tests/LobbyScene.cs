// The garage, the stage lobby and the infinite page as the "Main" scene holds them (scenes are engine
// assets and are not written): added to the scene the start builds, with the game's real components, the
// inspector fields they dereference, NGUI buttons and the 3D buttons the lobby camera picks by raycast.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public static class LobbyScene
{
    /// <summary>Starts the game as the start does and runs to the title page.</summary>
    public static MainMenu StartMenu()
    {
        Scenes.Install();
        SceneManager.LoadScene("Logo");
        Assert.True(Engine.RunUntil(() => Scenes.ActivePage() != null, 20f));
        var menu = Object.FindObjectOfType<MainMenu>();
        // Run only once the title page shows, when MainMenu exists.
        Scenes.Fill(menu);   // the page lights, the dust particles
        return menu;
    }

    /// <summary>
    /// First throws when no page has that name.
    /// </summary>
    public static GameObject Page(string name) => Object.FindObjectOfType<MainMenu>().UIPages.First(p => p.name == name);

    /// <summary>An NGUI button: a collider and UIButtonClick sending function to target.</summary>
    public static GameObject Button(string name, Transform parent, GameObject target, string function)
    {
        var go = Scenes.Child(name, parent);
        go.AddComponent<BoxCollider>();
        go.AddComponent<UISprite>();
        var click = go.AddComponent<UIButtonClick>();
        click._target = target;
        click._functionName = function;
        return go;
    }

    /// <summary>A tap as NGUI's UICamera sends it.</summary>
    public static void Tap(GameObject button)
    {
        // Press, one frame, release and click, one frame, the order UICamera uses. Each message
        // needs a receiver on the button, or Unity reports an error; MenuScene.Tap does not
        // require one.
        button.SendMessage("OnPress", true);
        Engine.Step();
        button.SendMessage("OnPress", false);
        button.SendMessage("OnClick");
        Engine.Step();
    }

    /// <summary>A tap on the screen that the lobby camera turns into a raycast.</summary>
    public static void TouchScreen(Vector3 position)
    {
        // Down and up go in separate frames so the lobby camera sees a press and then a release.
        Input.HostMouse(position, 0, true);
        Engine.Step();
        Input.HostMouse(position, 0, false);
        Engine.Step();
    }

    // five parts of each kind (muffler, brake…), one for each step of the skill's level
    static void CarParts(Component car)
    {
        // Every public List<GameObject> field is taken as a part list and gets five children named
        // after the field.
        foreach (var f in car.GetType().GetFields().Where(f => f.FieldType == typeof(List<GameObject>)))
            f.SetValue(car, Enumerable.Range(0, 5).Select(i => Scenes.Child(f.Name + i, car.transform)).ToList());
    }

    // ---- garage ----

    /// <summary>The garage page with its six skill buttons, the car in the garage and the upgrade popup prefab.</summary>
    public static GaragePage Garage()
    {
        var garage = Page("Garage").AddComponent<GaragePage>();
        Scenes.Fill(garage);
        // Created before the loop, which adds each button's collider.
        garage._BtnColliderList = new List<BoxCollider>();
        garage._ToastPopup.AddComponent<ToastPopup>()._nPanel = garage._ToastPopup.AddComponent<UIPanel>();
        garage._ToastPopup.SetActive(false);
        var types = new[] { SKILLTYPE.BOOSTER, SKILLTYPE.SLOW, SKILLTYPE.TIME, SKILLTYPE.BUMPER, SKILLTYPE.MAGNET, SKILLTYPE.LUCKY };
        for (int i = 0; i < types.Length; i++)
        {
            var button = Button(types[i].ToString(), garage.transform, garage.gameObject, "SkillUpgrade");
            // The button passes itself to SkillUpgrade, so the handler knows which skill was
            // tapped.
            button.GetComponent<UIButtonClick>()._GameObjectArg = button;
            button.AddComponent<SkillBtn>()._type = types[i];
            var item = button.AddComponent<SkillItem>();
            Scenes.Fill(item);
            // The order of types counts: the first two (BOOSTER, SLOW) are active, the other four
            // passive.
            item._ItemType = i < 2 ? SkillItemType.ACTIVE : SkillItemType.PASSIVE;
            item._ListStickThree = Enumerable.Range(0, 3).Select(n => Scenes.Child("Stick" + n, item._RankPhaseThree.transform).AddComponent<UISprite>()).ToList();
            item._ListStickTwo = Enumerable.Range(0, 2).Select(n => Scenes.Child("Stick" + n, item._RankPhaseTwo.transform).AddComponent<UISprite>()).ToList();
            (i < 2 ? garage._ActiveSkillObj : garage._PassiceSkillObj).Add(item);
            garage._BtnColliderList.Add(button.GetComponent<BoxCollider>());
        }

        var car = Scenes.Child("GarageMyCar", garage._GarageObj.transform).AddComponent<Testrotation>();
        Scenes.Fill(car);
        CarParts(car);
        car._TwistEff.gameObject.AddComponent<ParticleSystem>();
        car._LeftHeadLight.AddComponent<LensFlare>();
        car._RightHeadLight.AddComponent<LensFlare>();

        var popup = Engine.NewPrefab("Prefabs/UI/GaragePopup").AddComponent<GaragePopup>();
        Scenes.Fill(popup);
        // The popup's own upgrade button also calls SkillUpgrade, but on the popup.
        Button("UpgradeBtn", popup.transform, popup.gameObject, "SkillUpgrade");
        return garage;
    }

    // ---- stage lobby and infinite page ----

    /// <summary>The lobby camera of a page: its touch camera looks down +z from (0, 100, 0).</summary>
    static LobbyCamera Camera(GameObject page)
    {
        var camera = page.AddComponent<LobbyCamera>();
        Scenes.Fill(camera);
        // Together with Button3D's y 100, this puts a button at x 0 on the camera's centre line,
        // the screen's middle.
        camera._TouchCamera.transform.position = new Vector3(0f, 100f, 0f);
        camera._BackRenderer.AddComponent<MeshRenderer>();
        camera._LoadingObj.AddComponent<UIPanel>();
        var logo = camera._InfiLogoObj.AddComponent<TitleObj>();
        logo._mMeshrenderer = new List<MeshRenderer>();
        logo._mObjTrans = new List<Transform>();
        camera._MulBtn.enabled = false;
        return camera;
    }

    /// <summary>A 3D button the touch camera sees at x (screen middle: x = 0).</summary>
    static GameObject Button3D(string name, string tag, Transform parent, float x)
    {
        var go = Scenes.Child(name, parent);
        go.tag = tag;
        // y equals the touch camera's height and z 10 puts the button in front of it, so x alone
        // decides where on the screen it appears.
        go.transform.position = new Vector3(x, 100f, 10f);
        go.AddComponent<BoxCollider>();
        return go;
    }

    static void PageButtons(GameObject prev, GameObject option, UIPanel shop)
    {
        foreach (var button in new[] { prev, option })
        {
            button.AddComponent<UISprite>();
            button.AddComponent<BoxCollider>();
        }
        Scenes.Child("Button", Scenes.Child("Back", shop.transform).transform).AddComponent<BoxCollider>();
    }

    /// <summary>A car with its parts that drives along a straight road 30 long down +z.</summary>
    static T Car<T>(GameObject go, GameObject road) where T : MonoBehaviour
    {
        var spline = road.AddComponent<BezierSpline>();
        spline.points = new[] { Vector3.zero, new Vector3(0f, 0f, 10f), new Vector3(0f, 0f, 20f), new Vector3(0f, 0f, 30f) };
        var parts = go.AddComponent<MultiLobbyEnemyCar>();
        Scenes.Fill(parts);
        CarParts(parts);
        var car = go.AddComponent<T>();
        // Set by reflection because T is generic. T must have public fields _Spline and _CarParts,
        // or GetField returns null and SetValue throws.
        typeof(T).GetField("_Spline").SetValue(car, spline);
        typeof(T).GetField("_CarParts").SetValue(car, parts);
        return car;
    }

    /// <summary>The stage lobby: the map with three stage buttons (the middle one in the screen's middle), the car.</summary>
    public static LobbyPage Lobby()
    {
        var lobby = Page("Lobby").AddComponent<LobbyPage>();
        Scenes.Fill(lobby);
        PageButtons(lobby._PrevBtn, lobby._OptionBtn, lobby._ShopBtn);
        lobby._StageCar = Car<SplineWalker>(lobby._StagePlayerCarObj, lobby._StageRoadObj);
        lobby._mStageMap = lobby._StageMapObj.AddComponent<StageMap>();
        lobby._mStageMap._StageCar = lobby._StageCar;
        var stages = lobby._StageMapObj.AddComponent<StageManager>();
        // Buttons at x −3, 0 and 3. Only the middle one is under the screen centre, and a tap at
        // 0.3 of the width falls between the first two.
        stages._LBtn = new[] { -3f, 0f, 3f }.Select((x, i) =>
        {
            var button = Button3D("StageBtn" + i, "StageBtn", lobby._StageMapObj.transform, x).AddComponent<StageBtn>();
            button._Num = button.gameObject.AddComponent<UILabel>();
            return button;
        }).ToList();
        Camera(lobby.gameObject)._StageCarWalker = lobby._StageCar;
        return lobby;
    }

    /// <summary>The infinite page: its map with the car and the 3D start button in the screen's middle.</summary>
    public static InfinitePage Infinite()
    {
        var page = Page("Infinite").AddComponent<InfinitePage>();
        Scenes.Fill(page);
        PageButtons(page._PrevBtn, page._OptionBtn, page._ShopBtn);
        page._InfiCar = Car<SplineWalkerForInfi>(Scenes.Child("InfiCar", page._InfiMapObj.transform), page._InfiMapObj);
        Button3D("InfiStartBtn", "InfiStartBtn", page._InfiMapObj.transform, 0f);
        Camera(page.gameObject);
        return page;
    }

    /// <summary>
    /// What InfinityPopup needs of the in-game scene, made in the scene loaded: the popup (inactive until the
    /// run ends) with its ad button, and the pool its key effects come from.
    /// </summary>
    public static InfinityPopup InfinityPopup()
    {
        var effect = Engine.NewPrefab("Prefabs/Effect/KeyEffect");
        effect.tag = "Effect";
        effect.AddComponent<KeyEffect>();
        var pool = Scenes.Root("MapPoolManager");
        var manager = pool.AddComponent<MapPoolManager>();
        // Every public field gets an empty array: int[] fields an int array, all others a
        // GameObject array. Any field of another type makes SetValue throw. The effect lists are
        // set right after.
        foreach (var f in typeof(MapPoolManager).GetFields())
            f.SetValue(manager, f.FieldType == typeof(int[]) ? new int[0] : (object)new GameObject[0]);
        manager._EffectGeneralList = new[] { effect };
        manager._EffectGaneralNum = new[] { 4 };
        // Activated last, once the lists are set.
        pool.SetActive(true);

        var popup = Scenes.Root("InfinityPopup").AddComponent<InfinityPopup>();
        // Set before Scenes.Fill, so the ad button is this NGUI button calling ShowAdsForKey.
        popup._AdditionKeyBtn = Button("AddKeyBtn", popup.transform, popup.gameObject, "ShowAdsForKey");
        Scenes.Fill(popup);
        return popup;
    }
}
