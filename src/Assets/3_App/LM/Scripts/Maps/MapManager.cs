/*
 * Places map blocks along the z axis by weighted random choice, fetching each block by name from
 * the MapPoolManager singleton. Start calls GetMapData, then the coroutine runs BlockCreate for
 * indices 0 to _Num - 1. The pick relies on temp_num and temp_weight being parallel lists whose
 * weights add up to temp_WeightTotal.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MapManager : MonoSingleton<MapManager> {

    public GameObject _Goal;
    public float _Depth;
    public int _Num;
    private List<int> temp_num = new List<int>();
    private List<int> temp_weight = new List<int>();
    private int temp_WeightTotal = 0;

    /// <summary>
    /// Does not call base.Awake, so this MapManager is registered only when MapManager.instance is
    /// first read. It has VT_GameData initialise its data first.
    /// </summary>
    protected override void Awake()
    {
        MonoSingleton<VT_GameData>.instance.InitGD();        
    }
	private void Start () {
        GetMapData();
        StartCoroutine(DynamicCreateBlock());
	}
    public void GetMapData()
    {
    }
    private void SetMapWeight(ref int[] mw, List<Hashtable> md, int i, int j)
    {
        // Reads the "map{j}weight" entry of row i as two integers joined by '|', e.g. "3|7" gives
        // mw = {3, 7}. A text without '|' throws when index 1 is read, and mw is always replaced
        // by a new two-element array.
        mw = new int[2];
        string temp_weightKey;
        string temp_weightText;
        string[] temp_weightS;

        temp_weightKey = string.Format("map{0}weight", j.ToString());
        temp_weightText = System.Convert.ToString(md[i][temp_weightKey]);
        for (int k = 0; k < 2; k++)
        {
            temp_weightS = temp_weightText.Split('|');
            
            mw[0] = System.Convert.ToInt32(temp_weightS[0]);
            mw[1] = System.Convert.ToInt32(temp_weightS[1]);            
        }
    }
    public void TestMapCreater()
    {
        for (int i = 0; i < 200; i++)
        {
            // Same weighted pick as BlockCreate, repeated for 200 fixed positions.
            int temp_RandNum = UnityEngine.Random.Range(0, temp_WeightTotal);
            for (int j = 0; j < temp_weight.Count; j++)
            {
                temp_RandNum -= temp_weight[j];
                if (temp_RandNum < 0)
                {
                    GameObject _obj = null;
                    string temp_name = string.Format("Map_{0}", temp_num[j].ToString());
                    _obj = MonoSingleton<MapPoolManager>.instance.Instantiate(temp_name);
                    Vector3 temp_v3 = new Vector3(0, 0, 0);
                    temp_v3.z = 2400 * i;
                    _obj.transform.position = temp_v3;
                    break;                    
                }
            }
        }
    }
    private IEnumerator DynamicCreateBlock() {

        BlockCreate(0);
        for (int i = 1; i < _Num; i++)
        {
            if(i == _Num)
            {
                break;
            }
            BlockCreate(i);
        }
        yield return null;

    }
    private void BlockCreate(int i)
    {
        // Weighted pick: subtract each weight until the remainder goes negative. With weights {5,
        // 3, 2} and a total of 10, a roll of 6 becomes 1 and then -2, so index 1 is chosen.
        int temp_RandNum = UnityEngine.Random.Range(0, temp_WeightTotal);
        for (int j = 0; j < temp_weight.Count; j++)
        {
            temp_RandNum -= temp_weight[j];
            if (temp_RandNum < 0)
            {
                GameObject _obj = null;
                string temp_name = string.Format("Map_{0}", temp_num[j].ToString());
                _obj = MonoSingleton<MapPoolManager>.instance.Instantiate(temp_name);
                Vector3 temp_v3 = new Vector3(0, 0, 0);
                // Blocks are spaced 2400 units apart on z, so block i starts at 2400 * i.
                temp_v3.z = 2400 * i;
                _obj.transform.position = temp_v3;
                break;
            }
        }
    }
}
