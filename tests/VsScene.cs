// The VS mode's scenes as the host makes them: the menu's VS page (MultiPage, LobbyCamera and MultiLobby with
// the 3D search button, the opponent's lobby car, PhotonProtocol with its PhotonView) and a bare "NewInGame"
// with the objects GameManager's VS path uses (player car, AI_MultiCar, HUD, result popups, pools).
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class VsScene
{
    static readonly Vector3 s_ScreenCentre = new Vector3(540f, 960f, 0f);   // the touch camera looks at the search button

    public static void Install()
    {
        Scenes.Install();
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.name == "Main") BuildVsPage();
            else if (scene.name == "NewInGame") BuildGame();
        };
    }

    /// <summary>Runs the start to the title page, then opens the VS page as MainTitle's button does.</summary>
    public static MultiLobby OpenVsPage()
    {
        SceneManager.LoadScene("Logo");
        Engine.RunUntil(() => Scenes.ActivePage() != null, 20f);
        MonoSingleton<MainMenu>.instance.ChangeVSPage();
        Engine.RunUntil(() => Scenes.ActivePage() == "MultiPlay", 5f);
        Engine.Run(1f);
        return MonoSingleton<MultiLobby>.instance;
    }

    /// <summary>A tap on the 3D search button, picked by LobbyCamera's raycast.</summary>
    public static void TapSearch()
    {
        Input.HostMouse(s_ScreenCentre, 0, true);
        Engine.Step();
        Input.HostMouse(s_ScreenCentre, 0, false);
        Engine.Step();
    }

    static void BuildVsPage()
    {
        if (Object.FindObjectOfType<PhotonProtocol>() == null)
        {
            var photon = Scenes.Root("PhotonProtocol");
            photon.AddComponent<PhotonView>();
            photon.AddComponent<PhotonProtocol>();
            photon.SetActive(true);
        }

        var menu = Object.FindObjectOfType<MainMenu>();
        menu._DustPS = Scenes.Child("Dust", menu.transform).AddComponent<ParticleSystem>();
        var page = menu.UIPages.First(p => p.name == "MultiPlay");
        Scenes.Fill(page.AddComponent<MultiPage>());
        var cam = page.AddComponent<LobbyCamera>();
        var lobby = page.AddComponent<MultiLobby>();
        Scenes.Fill(lobby);
        lobby._3DBtnObj.tag = "VSSearchBtn";
        lobby._3DBtnObj.transform.position = new Vector3(0f, 0f, 10f);
        cam._MulBtn = lobby._3DBtnObj.AddComponent<BoxCollider>();
        Scenes.Fill(cam);
        cam._BackRenderer.AddComponent<MeshRenderer>();
        cam._LoadingObj.AddComponent<UIPanel>();
        var logo = cam._VSLogoObj.AddComponent<TitleObj>();
        logo._mMeshrenderer = new List<MeshRenderer>();
        logo._mObjTrans = new List<Transform>();
        foreach (var button in new[] { lobby._PrevBtn, lobby._OptionBtn })
        {
            button.AddComponent<BoxCollider>();
            button.AddComponent<UISprite>();
            button.transform.position = new Vector3(-5f, 5f, 10f);   // out of the search button's way
        }

        lobby._EnemyCar.localPosition = new Vector3(6f, 0f, 0f);   // drives in from the right
        var enemy = lobby._MLEC = lobby._EnemyCar.gameObject.AddComponent<MultiLobbyEnemyCar>();
        Scenes.Fill(enemy);
        enemy._ListAntenna = Parts("Antenna", enemy.transform);
        enemy._ListBrake = Parts("Brake", enemy.transform);
        enemy._ListBumper = Parts("Bumper", enemy.transform);
        enemy._ListGauge = Parts("Gauge", enemy._GaugeObj.transform);
        enemy._ListMuffler = Parts("Muffler", enemy.transform);
        enemy._ListSpoiler = Parts("Spoiler", enemy.transform);
    }

    static List<GameObject> Parts(string name, Transform parent) =>
        Enumerable.Range(1, 5).Select(i => Scenes.Child(name + i, parent)).ToList();

    static void BuildGame()
    {
        var root = Scenes.Root("NewInGame");
        var gm = root.AddComponent<GameManager>();
        var car = Scenes.Child("PlayerCar", root.transform);
        gm._PlayerTrans = car.transform;
        gm._PlayerAI = car.AddComponent<AI_Player>();
        gm._SwipeMotions = car.AddComponent<SwipeMotions>();
        gm._SwipeMotions._player = gm._PlayerAI;
        gm._MultiCar = Scenes.Child("MultiCar", root.transform).AddComponent<AI_MultiCar>();
        gm._MultiCar.transform.localPosition = new Vector3(1.5f, 0f, 0f);
        gm._PlayerInfoUI = Scenes.Child("PlayerInfoUI", root.transform).AddComponent<PlayerInfoUI>();
        gm._PlayerSkillUI = Scenes.Child("PlayerSkillUI", root.transform).AddComponent<PlayerSkillUI>();
        Scenes.Fill(gm._PlayerInfoUI);
        Scenes.Fill(gm._PlayerSkillUI);

        var popup = Scenes.Child("ResultPopup", root.transform).AddComponent<PopupUI>();
        Scenes.Fill(popup);
        popup.gameObject.SetActive(false);
        gm._ClearPopup = Scenes.Child("ClearPopup", popup.transform).AddComponent<ClearPopup>();
        gm._ClearPopup._ListSkillLock = new List<GameObject>();
        gm._FailPopup = Scenes.Child("FailPopup", popup.transform).AddComponent<FailPopup>();
        foreach (var result in new MonoBehaviour[] { gm._ClearPopup, gm._FailPopup })
        {
            Scenes.Fill(result);
            var addKey = (GameObject)result.GetType().GetField("_AdditionKeyBtn").GetValue(result);
            addKey.AddComponent<UISprite>();
            addKey.AddComponent<BoxCollider>();
            result.gameObject.SetActive(false);
        }
        gm._ClearPopup._parentPopupUI = gm._FailPopup._parentPopupUI = popup;
        Scenes.Fill(gm);

        // the pools: nothing but two bare road blocks, the explosion and the result popup's flying keys
        var pool = Scenes.Child("MapPoolManager", root.transform).AddComponent<MapPoolManager>();
        foreach (var f in typeof(MapPoolManager).GetFields(BindingFlags.Instance | BindingFlags.Public))
            f.SetValue(pool, f.FieldType == typeof(int[]) ? new int[0] : new GameObject[0]);
        pool._EffectGeneralList = new[] { Prefab("Prefabs/Effect/eff_explosion", "Effect") };
        pool._EffectGaneralNum = new[] { 1 };
        pool._HudGeneralList = new[] { Prefab("Prefabs/UI/KeyEffect", "Hud") };
        pool._HudGeneralNum = new[] { 1 };
        pool._MapList = new[] { Prefab("Mapresources/Prefabs/map/Map_1", "MAP"), Prefab("Mapresources/Prefabs/map/Map_2", "MAP") };
        pool._MapNum = new[] { 3, 3 };
        pool._ObjPosList = new[] { Prefab("Prefabs/ObjectCreater/ObjPos_1", "ObjPrefab") };
        pool._ObjPosNum = new[] { 1 };

        root.SetActive(true);
    }

    static GameObject Prefab(string path, string tag)
    {
        var prefab = Engine.NewPrefab(path);
        prefab.tag = tag;
        return prefab;
    }
}
