// The in-game scene "NewInGame" as the host makes it in sceneLoaded (scenes and prefabs are engine assets): GameManager
// with its inspector fields, the player car, camera, HUD, popups, MapPoolManager with its lists and their prefabs under
// their Resources paths. Hit/Leave deliver contacts as the physics engine would.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class InGameScene
{
    /// <summary>Logo to menu as the start goes, then the mode and stage as the lobby sets them and "NewInGame" (made
    /// again at each later load); <paramref name="player"/> may change the player's data first.</summary>
    public static GameManager Load(GameMode mode, int stage, System.Action<UserInfo> player = null)
    {
        Scenes.Install();
        // Builds the scene on every load of "NewInGame", including the loads after a replay.
        SceneManager.sceneLoaded += (scene, how) => { if (scene.name == "NewInGame") Build(); };
        SceneManager.LoadScene("Logo");
        // The logo has passed once the menu shows a page, allowing up to 20 s.
        Engine.RunUntil(() => Scenes.ActivePage() != null, 20f);
        // Runs after the start has loaded the player's data, so the change is not overwritten, and
        // before the stage reads it.
        player?.Invoke(UserDataManager.instance._UserInfo);
        // Set before the load, since the stage reads these when its GameManager starts.
        GameInfoManager.instance._GameMode = mode;
        GameInfoManager.instance._mCurStage = stage;
        SceneManager.LoadScene("NewInGame");
        return Next(null);
    }

    /// <summary>Runs until "NewInGame" is there (again) and its GameManager has started.</summary>
    public static GameManager Next(GameManager before)
    {
        // Compared with before because the old GameManager can still be found while the new scene
        // comes up.
        Engine.RunUntil(() => Object.FindObjectOfType<GameManager>() is GameManager gm && gm != before, 10f);
        // One more frame so the new GameManager has started.
        Engine.Step();
        return GameManager.instance;
    }

    /// <summary>Taps the start popup's button as NGUI does.</summary>
    public static void Start(GameManager gm)
    {
        var button = gm._PopupObject.transform.Find("StartBtn").gameObject;
        // NGUI sends a press, then a release, then the click.
        foreach (var press in new[] { true, false }) button.SendMessage("OnPress", press);
        button.SendMessage("OnClick");
        Engine.Step();
    }

    /// <summary>A vertical swipe down the screen's middle, a frame a touch; the time it ended.</summary>
    public static float Swipe(float fromY, float toY)
    {
        foreach (var (y, phase) in new[] { (fromY, TouchPhase.Began), (toY, TouchPhase.Ended) })
        {
            // x 540 is the screen's middle. Began and Ended fall on separate frames.
            Input.HostTouch(new Touch { position = new Vector2(540f, y), phase = phase });
            Engine.Step();
        }
        return Time.time;
    }

    /// <summary>Android's back key.</summary>
    public static void Back()
    {
        // Press and release happen on separate frames, so the game sees the key go down and then
        // come up.
        Input.HostPress(KeyCode.Escape);
        Engine.Step();
        Input.HostRelease(KeyCode.Escape);
        Engine.Step();
    }

    /// <summary>Two colliders meet: OnTriggerEnter to both when either is a trigger, else OnCollisionEnter.</summary>
    public static void Hit(GameObject a, GameObject b)
    {
        Collider ca = a.GetComponent<Collider>(), cb = b.GetComponent<Collider>();
        bool trigger = ca.isTrigger || cb.isTrigger;
        // With DontRequireReceiver, an object that has no such handler is skipped without an
        // error.
        a.SendMessage(trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? cb : new Collision(cb), SendMessageOptions.DontRequireReceiver);
        b.SendMessage(trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? ca : new Collision(ca), SendMessageOptions.DontRequireReceiver);
    }

    public static void Leave(GameObject a, GameObject b)
    {
        a.SendMessage("OnTriggerExit", b.GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
        b.SendMessage("OnTriggerExit", a.GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>One of the pool's objects, where the player car is or at x, z.</summary>
    public static GameObject AtPlayer(string name) => Place(name, GameManager.instance._PlayerTrans.position.x, 0f);

    public static GameObject Place(string name, float x, float z)
    {
        var go = MapPoolManager.instance.Instantiate(name);
        go.transform.position = new Vector3(x, 0f, z);
        return go;
    }

    /// <summary>The active objects of that name (pooled clones keep their prefab's name).</summary>
    public static GameObject[] Active(string name) =>
        Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.name == name).ToArray();

    static void Build()
    {
        // Every root is switched on only at the end, so all fields below are set before any
        // component wakes.
        var root = Scenes.Root("GameManager");
        var gm = root.AddComponent<GameManager>();

        var car = Scenes.Root("PlayerCar");
        car.tag = "Player";
        car.AddComponent<BoxCollider>();
        gm._PlayerTrans = car.transform;
        gm._PlayerAI = car.AddComponent<AI_Player>();
        gm._PlayerAI.acceleration = 0.2f;
        // DriveTests gets the car out of a slip with this count.
        gm._PlayerAI.CntToRecovery = 2;
        // Kept off so the slip rotation plays only when the AI starts it. DriveTests reads its
        // to.y.
        gm._PlayerAI._mtr = Off(Child(car, "Body").AddComponent<TweenRotation>());
        gm._SwipeMotions = car.AddComponent<SwipeMotions>();

        var cam = Scenes.Root("Main Camera");
        cam.tag = "MainCamera";
        // 30° down, as the Follow helper in DriveTests expects.
        cam.transform.rotation = Quaternion.Euler(30f, 0f, 0f);
        gm._MainCamera = cam.AddComponent<Camera>();
        var follow = cam.AddComponent<GameCamera>();
        follow._transform = cam.transform;
        follow._Listener = Child(cam, "Listener").transform;
        gm._UiCamera = Child(root, "UI Camera").AddComponent<Camera>();
        gm._UiCamera.orthographic = true;

        var road = Scenes.Root("MAP_DEFULT");   // the first piece of road, left behind for good
        road.AddComponent<MapController>();
        gm._LastMap = road.transform;

        gm._PlayerInfoUI = Filled<PlayerInfoUI>(root);
        gm._PlayerSkillUI = Filled<PlayerSkillUI>(root);
        gm._PopupObject = Popup(root, "PopupUI").gameObject;   // the start popup, then the pause popup
        // The button calls GameStart on the popup object. InGameScene.Start finds it by the name
        // "StartBtn".
        var start = Child(gm._PopupObject, "StartBtn", typeof(BoxCollider));
        var button = start.AddComponent<UIButtonClick>();
        button._target = gm._PopupObject;
        button._functionName = "GameStart";
        gm._ClearPopup = Filled<ClearPopup>(Popup(root, "ClearPopupUI").gameObject);
        // Five Lock children, all under one name.
        gm._ClearPopup._ListSkillLock = Enumerable.Range(0, 5).Select(i => Child(gm._ClearPopup.gameObject, "Lock")).ToList();
        gm._FailPopup = Filled<FailPopup>(Popup(root, "FailPopupUI").gameObject);
        foreach (var popup in new MonoBehaviour[] { gm._ClearPopup, gm._FailPopup })
        {
            // Done by reflection because ClearPopup and FailPopup share these field names but no
            // type. Each popup gets the PopupUI it sits under.
            popup.GetType().GetField("_parentPopupUI").SetValue(popup, popup.transform.parent.GetComponent<PopupUI>());
            var ads = (GameObject)popup.GetType().GetField("_AdditionKeyBtn").GetValue(popup);
            ads.AddComponent<UISprite>();
            ads.AddComponent<BoxCollider>();
            // Both popups and their PopupUIs stay hidden until shown.
            popup.gameObject.SetActive(false);
            popup.transform.parent.gameObject.SetActive(false);
        }
        gm._NextStageLoad = Filled<NextStageLoadMGR>(root);
        // Stage1 to Stage35, all hidden at first.
        gm._NextStageLoad._NumbersObj = Enumerable.Range(1, 35).Select(i => Child(gm._NextStageLoad.gameObject, "Stage" + i)).ToList();
        gm._NextStageLoad._NumbersObj.ForEach(n => n.SetActive(false));
        gm._NextStageLoad.gameObject.SetActive(false);
        Scenes.Fill(gm);   // the time and score labels, toast and clear effect
        Off(gm._TimeLabel.gameObject.AddComponent<TweenScale>());
        gm._ClearEffect.SetActive(false);
        gm._ToastPopup.SetActive(false);

        var poolObj = Scenes.Root("MapPoolManager");
        var pool = poolObj.AddComponent<MapPoolManager>();
        foreach (var f in typeof(MapPoolManager).GetFields().Where(f => f.FieldType.IsArray))   // the inspector's empty lists
            f.SetValue(pool, System.Array.CreateInstance(f.FieldType.GetElementType(), 0));
        // Each list pairs with its count array by index; here that means three copies of the one
        // map.
        pool._MapList = new[] { Map() };
        pool._MapNum = new[] { 3 };
        pool._ObjPosList = new[] { Prefab("Prefabs/ObjectCreater/ObjPos_1", "ObjPrefab") };   // a spot a lane, 10 apart
        // Spots at x -2, 0 and 2, with z 10, 20 and 30.
        for (int lane = -1; lane <= 1; lane++) Child(pool._ObjPosList[0], "Spot").transform.localPosition = new Vector3(2f * lane, 0f, 20f + 10f * lane);
        pool._ObjPosNum = new[] { 1 };
        pool._ItemList = new[] { Item("Item_Gear", ItemType.COMPONENT), Item("Item_Oil", ItemType.OIL) };
        pool._ItemNum = new[] { 8, 4 };
        // The names come from the enum ("Obstacle_OIL" and so on), which is what DriveTests asks
        // the pool for.
        pool._ObstacleList = new[] { ObstacleType.OIL, ObstacleType.OBSTACLE, ObstacleType.SPEEDBUMP }.Select(Obstacle).ToArray();
        pool._ObstacleNum = new[] { 2, 2, 2 };
        pool._CarGeneralList = new[] { Car() };
        pool._CarGaneralNum = new[] { 4 };
        pool._HudGeneralList = new[] { Hud("HudObject"), Hud("ComboHud"), Prefab("Prefabs/UI/KeyEffect", "Hud", typeof(KeyEffect)) };
        pool._HudGeneralNum = new[] { 4, 2, 8 };
        // Two of each, and DriveTests sees both explosions active at once.
        pool._EffectGeneralList = new[] { "eff_getitem", "eff_crush", "eff_explosion", "eff4_enemyeat" }.Select(n => Prefab("Prefabs/Effect/" + n, "Effect")).ToArray();
        pool._EffectGaneralNum = new[] { 2, 2, 2, 2 };

        // the manager wakes first, then the player that the pooled cars look for, then the rest
        foreach (var go in new[] { root, car, cam, road, poolObj }) go.SetActive(true);
    }

    static T Off<T>(T tween) where T : Behaviour
    {
        tween.enabled = false;
        return tween;
    }

    static GameObject Child(GameObject parent, string name, params System.Type[] components)
    {
        var go = Scenes.Child(name, parent.transform);
        foreach (var t in components) go.AddComponent(t);
        return go;
    }

    static GameObject Trigger(GameObject go)
    {
        go.AddComponent<BoxCollider>().isTrigger = true;
        return go;
    }

    static T Filled<T>(GameObject parent) where T : MonoBehaviour
    {
        var c = Child(parent, typeof(T).Name).AddComponent<T>();
        Scenes.Fill(c);
        return c;
    }

    // slides in from above; once slid off it hides itself (DownFinished)
    static PopupUI Popup(GameObject parent, string name)
    {
        var go = Child(parent, name);
        var popup = go.AddComponent<PopupUI>();
        // Both tweens start off, and PopupUI plays them. The on tween slides in from y 1000; the
        // off tween goes back there and then calls DownFinished.
        popup._mTPOn = Off(go.AddComponent<TweenPosition>());
        popup._mTPOn.from = new Vector3(0f, 1000f, 0f);
        popup._mTPOff = Off(go.AddComponent<TweenPosition>());
        popup._mTPOff.to = popup._mTPOn.from;
        popup._mTPOn.duration = popup._mTPOff.duration = 0.3f;
        popup._mTPOff.eventReceiver = go;
        popup._mTPOff.callWhenFinished = "DownFinished";
        Scenes.Fill(popup);
        return popup;
    }

    static GameObject Prefab(string path, string tag, params System.Type[] components)
    {
        var go = Engine.NewPrefab(path);
        go.tag = tag;
        foreach (var t in components) go.AddComponent(t);
        return go;
    }

    // a road block 40 long with two fever spots
    static GameObject Map()
    {
        var map = Prefab("Mapresources/Prefabs/map/Map_1", "MAP");
        var fever = Child(map, "FeverPos");
        // Two fever items at x -1.5 and 1.5, halfway along the block at z 20.
        fever.AddComponent<FeverPos>()._ItemList = new[] { -1.5f, 1.5f }.Select(x =>
        {
            var spot = Child(fever, "FeverItem");
            spot.transform.localPosition = new Vector3(x, 0f, 20f);
            return spot.AddComponent<FeverItem>();
        }).ToList();
        map.AddComponent<MapController>()._FeverPos = fever;
        return map;
    }

    static GameObject Item(string name, ItemType type)
    {
        var go = Prefab("Prefabs/Item/" + name, "ITEM", typeof(BoxCollider));
        var item = go.AddComponent<AI_Item>();
        item._type = type;
        item._IsOil = type == ItemType.OIL;
        item._ObjTrans = Child(go, "Obj").transform;
        Trigger(Child(go, "Combo", typeof(CItemCombo)));        // let by: the combo is over
        return go;
    }

    static GameObject Obstacle(ObstacleType type)
    {
        // A trigger, so Hit sends OnTriggerEnter when the player car meets it.
        var go = Trigger(Prefab("Prefabs/Obstacle/Obstacle_" + type, "Obstacle", typeof(Rigidbody)));
        var obstacle = go.AddComponent<Obstacle>();
        obstacle._Type = type;
        obstacle._Rigidbody = go.GetComponent<Rigidbody>();
        return go;
    }

    // an enemy car with its "Passive" zone and its foresight ahead
    static GameObject Car()
    {
        // Neither this collider nor the player car's is a trigger, so Hit between them sends
        // OnCollisionEnter.
        var go = Prefab("Prefabs/EnemyCharecter/Car_1", "Enemy", typeof(BoxCollider), typeof(Rigidbody));
        var car = go.AddComponent<AI_Enemy>();
        car._Rigidbody = go.GetComponent<Rigidbody>();
        car._mtr = Off(Child(go, "Body").AddComponent<TweenRotation>());
        Trigger(Child(go, "Passive", typeof(CPassive)));
        var sight = Trigger(Child(go, "Foresight", typeof(AI_Foresight)));
        // The foresight zone sits 3 ahead of the car.
        sight.transform.localPosition = new Vector3(0f, 0f, 3f);
        sight.GetComponent<AI_Foresight>()._enemycar = car;
        return go;
    }

    // a number over a world object; when faded, its tween sends it back to the pool (Ddestory)
    static GameObject Hud(string name)
    {
        var go = Prefab("Prefabs/UI/" + name, "Hud");
        var hud = go.AddComponent<HudObject>();
        Scenes.Fill(hud);
        hud._ta.gameObject.AddComponent<UIPanel>();
        hud._ta.to = 0f;
        hud._ta.eventReceiver = go;
        hud._ta.callWhenFinished = "Ddestory";
        return go;
    }
}
