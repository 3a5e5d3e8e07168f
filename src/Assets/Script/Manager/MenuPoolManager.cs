/*
 * Keeps one pool per menu effect prefab, built in Awake. It hands objects out by name and takes
 * them back with the same pop, reset and push steps as MapPoolManager.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using UnityEngine.UI;

public class MenuPoolManager : MonoSingleton<MenuPoolManager>
{
    PoolBase<GameObject> _MapPool;

    public GameObject[] _EffectGeneralList;
    public int[] _EffectGaneralNum;

    List<GameObject> _Maps;
    List<GameObject> _MapRmoveList;


    protected override void Awake()
    {
        base.Awake();

        _Maps = new List<GameObject>();
        _MapRmoveList = new List<GameObject>();

        _MapPool = new PoolBase<GameObject>();

        // Only general effects are pooled here, so Instantiate accepts only names from
        // _EffectGeneralList.
        CreateGeneralEffect();
    }

    //로드하고자 하는 프리팹을 리턴하여 생성시키는 함수
    public GameObject Instantiate(string poolName)
    {

        GameObject obj = _MapPool.pop(poolName);
        obj.transform.position = Vector3.zero;
        obj.SetActive(true);
        _Maps.Add(obj);

        return obj;
    }
    public void Remove(GameObject obj, string name)
    {
        obj.transform.parent = null;
        obj.SetActive(false);
        _MapRmoveList.Add(obj);
        _MapPool.push(obj, name);
        ClearRemoveList();
    }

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

    public void CreateGeneralEffect()
    {
        for (int i = 0; i < _EffectGeneralList.Length; i++)
        {
            // Copied on each pass so the factory, which runs again on refill, reads this entry and
            // not the loop's final index.
            int index = i;
            _MapPool.CreateObjectPool((short)_EffectGaneralNum[i], _EffectGeneralList[i].name, () =>
            {
                string resource = string.Empty;
                if (_EffectGeneralList[index].tag.CompareTo("Effect") == 0)
                {
                    resource = string.Format("{0}{1}", "Prefabs/Effect/", _EffectGeneralList[index].name);
                }
                GameObject loadPrefab = Resources.Load(resource) as GameObject;

                // With three arguments this resolves to Unity's Object.Instantiate, not the pool's
                // Instantiate(string).
                GameObject obj = (GameObject)Instantiate(loadPrefab, new Vector3(0, 0, 0), Quaternion.identity);
                obj.name = _EffectGeneralList[index].name;
                obj.SetActive(false);

                return obj;
            });
        }
    }

}
