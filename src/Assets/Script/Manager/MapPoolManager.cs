/*
 * Builds, at scene start, named pools of inactive game objects for cars, items, obstacles, map
 * pieces, HUD, effects and scenery, then hands them out and takes them back by name. Awake chooses
 * which groups to build from the current game mode and stage number. Each Create method registers
 * one pool per inspector prefab, with a factory that loads the real prefab from Resources.
 * Instantiate pops an object from the pool with that name, resets it and enables it. Remove
 * disables an object and pushes it back under the given name; a name that was never pooled fails
 * at the dictionary lookup.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using UnityEngine.UI;

public class MapPoolManager : MonoSingleton<MapPoolManager>
{
    /// <summary>
    /// One pool shared by every category below. Its keys are prefab names, so the same name in two
    /// lists would collide when the second pool is registered.
    /// </summary>
    PoolBase<GameObject> _MapPool;

    /// <summary>
    /// Inspector prefabs whose name and tag choose the Resources asset to load. Each List array
    /// below pairs with the Num array after it: Num[i] is how many copies of List[i] to prebuild,
    /// and how many to add each time that pool runs dry.
    /// </summary>
    public GameObject[] _CarGeneralList;
    public int[] _CarGaneralNum;

    public GameObject[] _CarNormalList;
    public int[] _CarNormalNum;

    public GameObject[] _CarMultiList;
    public int[] _CarMultiNum;

    public GameObject[] _CarAdsList;
    public int[] _CarAdsNum;

    public GameObject[] _ItemList;
    public int[] _ItemNum;

    public GameObject[] _ObstacleList;
    public int[] _ObstacleNum;

    public GameObject[] _ObstacleSpeedList;
    public int[] _ObstacleSpeedNum;

    public GameObject[] _MapList;
    public int[] _MapNum;

    public GameObject[] _Map2List;
    public int[] _Map2Num;

    public GameObject[] _Map3List;
    public int[] _Map3Num;

    public GameObject[] _Map4List;
    public int[] _Map4Num;

    public GameObject[] _ObjPosList;
    public int[] _ObjPosNum;

    public GameObject[] _HudStageList;
    public int[] _HudStageNum;

    public GameObject[] _HudGeneralList;
    public int[] _HudGeneralNum;


    public GameObject[] _EffectStageList;
    public int[] _EffectStageNum;

    public GameObject[] _EffectGeneralList;
    public int[] _EffectGaneralNum;

  
    public GameObject[] _DangerCarList;
    public int[] _DangerCarNum;


    public GameObject[] _ProbList;
    public int[] _ProbNum;

    public GameObject[] _CloudList;
    public int[] _CloudNum;


    /// <summary>
    /// Objects handed out by Instantiate and not yet returned through Remove.
    /// </summary>
    List<GameObject> _Maps;
    /// <summary>
    /// Scratch list that Remove fills and ClearRemoveList drains straight away, so it is empty
    /// outside those calls.
    /// </summary>
    List<GameObject> _MapRmoveList;


    /// <summary>
    /// Builds every pool the current mode needs up front. GameInfoManager.instance must already
    /// hold the mode and stage when this runs.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        _Maps = new List<GameObject>();
        _MapRmoveList = new List<GameObject>();

        // The lists and the pool must exist before the Create calls below, which all register into
        // _MapPool.
        _MapPool = new PoolBase<GameObject>();

        // A mode other than the three handled here builds no pools, and every later Instantiate
        // then fails on its lookup.
        switch (GameInfoManager.instance._GameMode)
        {
            // Stage mode is the only one that also pools items, stage HUD, stage effects and
            // signs.
            case GameMode.STAGE:
                CreateGeneralCar();
                CreateNormalCar();
                CreateAdsCar();
                CreateItem();
                CreateObstacleOilBari(); 
                CreateObstacleSpeedB();
                // Higher stages pool more map sets: stage 61 and up gets all four, 46 to 60 three,
                // 6 to 45 two, and 5 and below only the first. For stage 50 the first test (>60)
                // fails and the second (>45) holds, so Map, Map2 and Map3 are built.
                if (GameInfoManager.instance._mCurStage > 60)
                {
                    CreateMap(); CreateMap2(); CreateMap3(); CreateMap4();
                }
                else if (GameInfoManager.instance._mCurStage > 45)
                {
                    CreateMap(); CreateMap2(); CreateMap3();
                }
                else if (GameInfoManager.instance._mCurStage > 5)
                {
                    CreateMap(); CreateMap2();
                }
                else
                {
                    CreateMap();
                }
                
                CreateObjPos();
                CreateStageHud();
                CreateGeneralHud();
                CreateStageEffect(); 
                CreateGeneralEffect();
                CreateDangerCar();
                CreateSign();
                CreateCloud();
                break;
            // Infinity mode pools all four map sets whatever the stage, and no items, stage HUD,
            // stage effects or signs.
            case GameMode.INFINITY:
                CreateGeneralCar();
                CreateNormalCar();
                CreateAdsCar();
                CreateObstacleOilBari();
                CreateObstacleSpeedB();
                CreateMap(); CreateMap2(); CreateMap3(); CreateMap4();
                CreateObjPos();
                CreateGeneralHud();
                CreateGeneralEffect();
                CreateDangerCar();
                CreateCloud();
                break;
            // Multiplayer uses the multiplayer car list in place of normal and ad cars, and skips
            // the first obstacle list.
            case GameMode.MULTIPLAY:
                CreateGeneralCar();
                CreateMultiCar();
                CreateObstacleSpeedB();
                CreateMap(); CreateMap2(); CreateMap3(); CreateMap4();
                CreateObjPos();
                CreateGeneralHud();
                CreateGeneralEffect();
                CreateDangerCar();
                CreateCloud();
                break;
        }
    }

    //로드하고자 하는 프리팹을 리턴하여 생성시키는 함수
    public GameObject Instantiate(string poolName)
    {

        // pop refills an empty pool with another batch of its registered size before taking one.
        GameObject obj = _MapPool.pop(poolName);
        // A pooled object keeps the position it had when it was returned, so it is reset to the
        // origin here.
        obj.transform.position = Vector3.zero;
        obj.SetActive(true);
        // Tracked until Remove takes it back.
        _Maps.Add(obj);

        return obj;
    }
    /// <summary>
    /// Returns obj to the pool filed under name. The name must be the key obj came from, or obj
    /// lands in another pool's stack; a name with no pool throws.
    /// </summary>
    public void Remove(GameObject obj, string name)
    {
        // Detaches the object from any parent so the pooled object no longer follows that
        // hierarchy.
        obj.transform.parent = null;
        obj.SetActive(false);
        // Queued here and dropped from _Maps at once by the ClearRemoveList call below.
        _MapRmoveList.Add(obj);
        _MapPool.push(obj, name);
        ClearRemoveList();
    }

    /// <summary>
    /// Removes every queued object from _Maps and empties the queue, and does nothing when nothing
    /// is queued. Remove calls it each time, so the queue never holds more than the one object just
    /// returned.
    /// </summary>
    public void ClearRemoveList()
    {
        if (_MapRmoveList.Count > 0)
        {
            _MapRmoveList.ForEach((obj) =>
            {
                _Maps.Remove(obj);
            });
            _MapRmoveList.Clear();
        }
    }

    /// <summary>
    /// Registers one pool per general car prefab. The factory runs count times now and again each
    /// time that pool is empty. Entries tagged Enemy load from the enemy character folder under
    /// Resources; the inspector object supplies only its name and tag.
    /// </summary>
    public void CreateGeneralCar()
    {
        for (int i = 0; i < _CarGeneralList.Length; i++)
        {
            // Copied on each pass because the lambda also runs later on refill. Capturing i would
            // read its final value, equal to the list length, and index past the end.
            int index = i;
            // The cast to short keeps only the low 16 bits, so counts must stay between 0 and
            // 32767. The list entry's name becomes the pool key.
            _MapPool.CreateObjectPool((short)_CarGaneralNum[i], _CarGeneralList[i].name, () =>
            {
                string resource = string.Empty;
                // The Resources path is built only for entries tagged Enemy.
                if (_CarGeneralList[index].tag.CompareTo("Enemy") == 0)
                {
                    resource = string.Format("{0}{1}", "Prefabs/EnemyCharecter/", _CarGeneralList[index].name);
                }
                GameObject loadPrefab = Resources.Load(resource) as GameObject;

                // With three arguments this resolves to Unity's Object.Instantiate, not this
                // class's Instantiate(string). The copy starts at the origin with no rotation.
                GameObject obj = (GameObject)Instantiate(loadPrefab, new Vector3(0, 0, 0), Quaternion.identity);
                // Overwrites Unity's clone suffix so the object's name matches its pool key.
                obj.name = _CarGeneralList[index].name;
                // Stored inactive; Instantiate activates it when it is handed out.
                obj.SetActive(false);

                return obj;
            });
        }
    }

    /// <summary>
    /// Same pattern as CreateGeneralCar for the normal car list with counts from _CarNormalNum,
    /// built in stage and infinity modes.
    /// </summary>
    public void CreateNormalCar()
    {
        for (int i = 0; i < _CarNormalList.Length; i++)
        {
            int index = i;
            _MapPool.CreateObjectPool((short)_CarNormalNum[i], _CarNormalList[i].name, () =>
            {
                string resource = string.Empty;
                if (_CarNormalList[index].tag.CompareTo("Enemy") == 0)
                {
                    resource = string.Format("{0}{1}", "Prefabs/EnemyCharecter/", _CarNormalList[index].name);
                }
                GameObject loadPrefab = Resources.Load(resource) as GameObject;

                GameObject obj = (GameObject)Instantiate(loadPrefab, new Vector3(0, 0, 0), Quaternion.identity);
                obj.name = _CarNormalList[index].name;
                obj.SetActive(false);

                return obj;
            });
        }
    }

    /// <summary>
    /// Same pattern for multiplayer cars, built only in multiplayer mode. Entries also need the
    /// Enemy tag to get a load path.
    /// </summary>
    public void CreateMultiCar()
    {
        for (int i = 0; i < _CarMultiList.Length; i++)
        {
            int index = i;
            _MapPool.CreateObjectPool((short)_CarMultiNum[i], _CarMultiList[i].name, () =>
            {
                string resource = string.Empty;
                if (_CarMultiList[index].tag.CompareTo("Enemy") == 0)
                {
                    resource = string.Format("{0}{1}", "Prefabs/EnemyCharecter/", _CarMultiList[index].name);
                }
                GameObject loadPrefab = Resources.Load(resource) as GameObject;

                GameObject obj = (GameObject)Instantiate(loadPrefab, new Vector3(0, 0, 0), Quaternion.identity);
                obj.name = _CarMultiList[index].name;
                obj.SetActive(false);

                return obj;
            });
        }
    }

    /// <summary>
    /// Same pattern for the ad car list, built in stage and infinity modes.
    /// </summary>
    public void CreateAdsCar()
    {
        for (int i = 0; i < _CarAdsList.Length; i++)
        {
            int index = i;
            _MapPool.CreateObjectPool((short)_CarAdsNum[i], _CarAdsList[i].name, () =>
            {
                string resource = string.Empty;
                if (_CarAdsList[index].tag.CompareTo("Enemy") == 0)
                {
                    resource = string.Format("{0}{1}", "Prefabs/EnemyCharecter/", _CarAdsList[index].name);
                }
                GameObject loadPrefab = Resources.Load(resource) as GameObject;

                GameObject obj = (GameObject)Instantiate(loadPrefab, new Vector3(0, 0, 0), Quaternion.identity);
                obj.name = _CarAdsList[index].name;
                obj.SetActive(false);

                return obj;
            });
        }
    }

    /// <summary>
    /// Pools item prefabs in stage mode only. Entries tagged ITEM load from the Item folder under
    /// Resources.
    /// </summary>
    public void CreateItem()
    {
        for (int i = 0; i < _ItemList.Length; i++)
        {
            int index = i;
            _MapPool.CreateObjectPool((short)_ItemNum[i], _ItemList[i].name, () =>
            {
                string resource = string.Empty;
                if (_ItemList[index].tag.CompareTo("ITEM") == 0)
                {
                    resource = string.Format("{0}{1}", "Prefabs/Item/", _ItemList[index].name);
                }
                GameObject loadPrefab = Resources.Load(resource) as GameObject;

                GameObject obj = (GameObject)Instantiate(loadPrefab, new Vector3(0, 0, 0), Quaternion.identity);
                obj.name = _ItemList[index].name;
                obj.SetActive(false);

                return obj;
            });
        }
    }

    /// <summary>
    /// Pools the first obstacle list for stage and infinity modes. Entries tagged Obstacle load
    /// from the Obstacle folder.
    /// </summary>
    public void CreateObstacleOilBari()
    {
        for (int i = 0; i < _ObstacleList.Length; i++)
        {
            int index = i;
            _MapPool.CreateObjectPool((short)_ObstacleNum[i], _ObstacleList[i].name, () =>
            {
                string resource = string.Empty;
                if (_ObstacleList[index].tag.CompareTo("Obstacle") == 0)
                {
                    resource = string.Format("{0}{1}", "Prefabs/Obstacle/", _ObstacleList[index].name);
                }
                GameObject loadPrefab = Resources.Load(resource) as GameObject;

                GameObject obj = (GameObject)Instantiate(loadPrefab, new Vector3(0, 0, 0), Quaternion.identity);
                obj.name = _ObstacleList[index].name;
                obj.SetActive(false);

                return obj;
            });
        }
    }
    /// <summary>
    /// Pools the second obstacle list in every handled mode. It shares the Obstacle tag and folder
    /// with the first list, so a prefab name in both lists would collide as a pool key.
    /// </summary>
    public void CreateObstacleSpeedB()
    {
        for (int i = 0; i < _ObstacleSpeedList.Length; i++)
        {
            int index = i;
            _MapPool.CreateObjectPool((short)_ObstacleSpeedNum[i], _ObstacleSpeedList[i].name, () =>
            {
                string resource = string.Empty;
                if (_ObstacleSpeedList[index].tag.CompareTo("Obstacle") == 0)
                {
                    resource = string.Format("{0}{1}", "Prefabs/Obstacle/", _ObstacleSpeedList[index].name);
                }
                GameObject loadPrefab = Resources.Load(resource) as GameObject;

                GameObject obj = (GameObject)Instantiate(loadPrefab, new Vector3(0, 0, 0), Quaternion.identity);
                obj.name = _ObstacleSpeedList[index].name;
                obj.SetActive(false);

                return obj;
            });
        }
    }

    /// <summary>
    /// Pools the first map piece set in every handled mode. Entries tagged MAP load from the map
    /// folder under Mapresources. Map2 to Map4 below use the same tag and folder and differ only in
    /// their lists and in when Awake builds them.
    /// </summary>
    public void CreateMap()
    {
        for (int i = 0; i < _MapList.Length; i++)
        {
            int index = i;
            _MapPool.CreateObjectPool((short)_MapNum[i], _MapList[i].name, () =>
            {
                string resource = string.Empty;
                if (_MapList[index].tag.CompareTo("MAP") == 0)
                {
                    resource = string.Format("{0}{1}", "Mapresources/Prefabs/map/", _MapList[index].name);
                }
                GameObject loadPrefab = Resources.Load(resource) as GameObject;

                GameObject obj = (GameObject)Instantiate(loadPrefab, new Vector3(0, 0, 0), Quaternion.identity);
                obj.name = _MapList[index].name;
                obj.SetActive(false);

                return obj;
            });
        }
    }

    /// <summary>
    /// Second map set: stage 6 and up in stage mode, and always in infinity and multiplayer.
    /// </summary>
    public void CreateMap2()
    {
        for (int i = 0; i < _Map2List.Length; i++)
        {
            int index = i;
            _MapPool.CreateObjectPool((short)_Map2Num[i], _Map2List[i].name, () =>
            {
                string resource = string.Empty;
                if (_Map2List[index].tag.CompareTo("MAP") == 0)
                {
                    resource = string.Format("{0}{1}", "Mapresources/Prefabs/map/", _Map2List[index].name);
                }
                GameObject loadPrefab = Resources.Load(resource) as GameObject;

                GameObject obj = (GameObject)Instantiate(loadPrefab, new Vector3(0, 0, 0), Quaternion.identity);
                obj.name = _Map2List[index].name;
                obj.SetActive(false);

                return obj;
            });
        }
    }

    /// <summary>
    /// Third map set: stage 46 and up in stage mode, and always in the other two modes.
    /// </summary>
    public void CreateMap3()
    {
        for (int i = 0; i < _Map3List.Length; i++)
        {
            int index = i;
            _MapPool.CreateObjectPool((short)_Map3Num[i], _Map3List[i].name, () =>
            {
                string resource = string.Empty;
                if (_Map3List[index].tag.CompareTo("MAP") == 0)
                {
                    resource = string.Format("{0}{1}", "Mapresources/Prefabs/map/", _Map3List[index].name);
                }
                GameObject loadPrefab = Resources.Load(resource) as GameObject;

                GameObject obj = (GameObject)Instantiate(loadPrefab, new Vector3(0, 0, 0), Quaternion.identity);
                obj.name = _Map3List[index].name;
                obj.SetActive(false);

                return obj;
            });
        }
    }
    /// <summary>
    /// Fourth map set: stage 61 and up in stage mode, and always in the other two modes.
    /// </summary>
    public void CreateMap4()
    {
        for (int i = 0; i < _Map4List.Length; i++)
        {
            int index = i;
            _MapPool.CreateObjectPool((short)_Map4Num[i], _Map4List[i].name, () =>
            {
                string resource = string.Empty;
                if (_Map4List[index].tag.CompareTo("MAP") == 0)
                {
                    resource = string.Format("{0}{1}", "Mapresources/Prefabs/map/", _Map4List[index].name);
                }
                GameObject loadPrefab = Resources.Load(resource) as GameObject;

                GameObject obj = (GameObject)Instantiate(loadPrefab, new Vector3(0, 0, 0), Quaternion.identity);
                obj.name = _Map4List[index].name;
                obj.SetActive(false);

                return obj;
            });
        }
    }

    /// <summary>
    /// Pools prefabs tagged ObjPrefab from the ObjectCreater folder, in every handled mode.
    /// </summary>
    public void CreateObjPos()
    {
        for (int i = 0; i < _ObjPosList.Length; i++)
        {
            int index = i;
            _MapPool.CreateObjectPool((short)_ObjPosNum[i], _ObjPosList[i].name, () =>
            {
                string resource = string.Empty;
                if (_ObjPosList[index].tag.CompareTo("ObjPrefab") == 0)
                {
                    resource = string.Format("{0}{1}", "Prefabs/ObjectCreater/", _ObjPosList[index].name);
                }
                GameObject loadPrefab = Resources.Load(resource) as GameObject;

                GameObject obj = (GameObject)Instantiate(loadPrefab, new Vector3(0, 0, 0), Quaternion.identity);
                obj.name = _ObjPosList[index].name;
                obj.SetActive(false);
                
                return obj;
            });
        }
    }

    /// <summary>
    /// Pools stage-only HUD prefabs tagged Hud from the UI folder.
    /// </summary>
    public void CreateStageHud()
    {
        for (int i = 0; i < _HudStageList.Length; i++)
        {
            int index = i;
            _MapPool.CreateObjectPool((short)_HudStageNum[i], _HudStageList[i].name, () =>
            {
                string resource = string.Empty;
                if (_HudStageList[index].tag.CompareTo("Hud") == 0)
                {
                    resource = string.Format("{0}{1}", "Prefabs/UI/", _HudStageList[index].name);
                }
                GameObject loadPrefab = Resources.Load(resource) as GameObject;

                GameObject obj = (GameObject)Instantiate(loadPrefab, new Vector3(0, 0, 0), Quaternion.identity);
                obj.name = _HudStageList[index].name;
                obj.SetActive(false);

                return obj;
            });
        }
    }
    /// <summary>
    /// Pools HUD prefabs for every handled mode, using the same tag and folder as the stage HUD
    /// list.
    /// </summary>
    public void CreateGeneralHud()
    {
        for (int i = 0; i < _HudGeneralList.Length; i++)
        {
            int index = i;
            _MapPool.CreateObjectPool((short)_HudGeneralNum[i], _HudGeneralList[i].name, () =>
            {
                string resource = string.Empty;
                if (_HudGeneralList[index].tag.CompareTo("Hud") == 0)
                {
                    resource = string.Format("{0}{1}", "Prefabs/UI/", _HudGeneralList[index].name);
                }
                GameObject loadPrefab = Resources.Load(resource) as GameObject;

                GameObject obj = (GameObject)Instantiate(loadPrefab, new Vector3(0, 0, 0), Quaternion.identity);
                obj.name = _HudGeneralList[index].name;
                obj.SetActive(false);

                return obj;
            });
        }
    }

    /// <summary>
    /// Pools stage-only effect prefabs tagged Effect from the Effect folder.
    /// </summary>
    public void CreateStageEffect()
    {
        for (int i = 0; i < _EffectStageList.Length; i++)
        {
            int index = i;
            _MapPool.CreateObjectPool((short)_EffectStageNum[i], _EffectStageList[i].name, () =>
            {
                string resource = string.Empty;
                if (_EffectStageList[index].tag.CompareTo("Effect") == 0)
                {
                    resource = string.Format("{0}{1}", "Prefabs/Effect/", _EffectStageList[index].name);
                }
                GameObject loadPrefab = Resources.Load(resource) as GameObject;

                // Unlike the other factories, this copy keeps the prefab's own rotation instead of
                // identity.
                GameObject obj = (GameObject)Instantiate(loadPrefab, new Vector3(0, 0, 0), loadPrefab.transform.rotation);
                obj.name = _EffectStageList[index].name;
                obj.SetActive(false);

                return obj;
            });
        }
    }
    /// <summary>
    /// Pools effects for every handled mode. These copies start with identity rotation, unlike the
    /// stage effects.
    /// </summary>
    public void CreateGeneralEffect()
    {
        for (int i = 0; i < _EffectGeneralList.Length; i++)
        {
            int index = i;
            _MapPool.CreateObjectPool((short)_EffectGaneralNum[i], _EffectGeneralList[i].name, () =>
            {
                string resource = string.Empty;
                if (_EffectGeneralList[index].tag.CompareTo("Effect") == 0)
                {
                    resource = string.Format("{0}{1}", "Prefabs/Effect/", _EffectGeneralList[index].name);
                }
                GameObject loadPrefab = Resources.Load(resource) as GameObject;

                GameObject obj = (GameObject)Instantiate(loadPrefab, new Vector3(0, 0, 0), Quaternion.identity);
                obj.name = _EffectGeneralList[index].name;
                obj.SetActive(false);

                return obj;
            });
        }
    }

    /// <summary>
    /// Pools danger cars tagged DangerCar from the DangerCar subfolder of the enemy character
    /// folder, in every handled mode.
    /// </summary>
    public void CreateDangerCar()
    {
        for (int i = 0; i < _DangerCarList.Length; i++)
        {
            int index = i;
            _MapPool.CreateObjectPool((short)_DangerCarNum[i], _DangerCarList[i].name, () =>
            {
                string resource = string.Empty;
                if (_DangerCarList[index].tag.CompareTo("DangerCar") == 0)
                {
                    resource = string.Format("{0}{1}", "Prefabs/EnemyCharecter/DangerCar/", _DangerCarList[index].name);
                }
                GameObject loadPrefab = Resources.Load(resource) as GameObject;

                GameObject obj = (GameObject)Instantiate(loadPrefab, new Vector3(0, 0, 0), Quaternion.identity);
                obj.name = _DangerCarList[index].name;
                obj.SetActive(false);

                return obj;
            });
        }
    }
    /// <summary>
    /// Pools _ProbList entries tagged Prob from the Probs folder, in stage mode only.
    /// </summary>
    public void CreateSign()
    {
        for (int i = 0; i < _ProbList.Length; i++)
        {
            int index = i;
            _MapPool.CreateObjectPool((short)_ProbNum[i], _ProbList[i].name, () =>
            {
                string resource = string.Empty;
                if (_ProbList[index].tag.CompareTo("Prob") == 0)
                {
                    resource = string.Format("{0}{1}", "Prefabs/Probs/", _ProbList[index].name);
                }
                GameObject loadPrefab = Resources.Load(resource) as GameObject;

                GameObject obj = (GameObject)Instantiate(loadPrefab, new Vector3(0, 0, 0), Quaternion.identity);
                obj.name = _ProbList[index].name;
                obj.SetActive(false);

                return obj;
            });
        }
    }
    /// <summary>
    /// Pools entries tagged Cloud from the Cloud folder, in every handled mode.
    /// </summary>
    public void CreateCloud()
    {
        for (int i = 0; i < _CloudList.Length; i++)
        {
            int index = i;
            _MapPool.CreateObjectPool((short)_CloudNum[i], _CloudList[i].name, () =>
            {
                string resource = string.Empty;
                if (_CloudList[index].tag.CompareTo("Cloud") == 0)
                {
                    resource = string.Format("{0}{1}", "Prefabs/Cloud/", _CloudList[index].name);
                }
                GameObject loadPrefab = Resources.Load(resource) as GameObject;

                GameObject obj = (GameObject)Instantiate(loadPrefab, new Vector3(0, 0, 0), Quaternion.identity);
                obj.name = _CloudList[index].name;
                obj.SetActive(false);

                return obj;
            });
        }
    }
}
