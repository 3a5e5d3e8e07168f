/*
 * Singleton ranking popup: reads the name-to-score map from GameInfoManager, turns it into
 * RANK_INFO rows sorted from the highest score down, numbers them from 1 and hands them to a
 * CUIListView through the callbacks wired in Awake. Open and ClickBtn rebuild with focus handling;
 * RefreshInfo rebuilds without it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class UIRanking : MonoSingleton<UIRanking>
{
    public GameObject _popup;

    public CUIListView _listView = null;
    public UIInput _name;

    private List<RANK_INFO> _rankInfo = new List<RANK_INFO>();


    protected override void Awake()
    {
        base.Awake();
        _listView.OnGetItemCount = OnGetItemCount;
        _listView.OnUpdateItem   = OnUpdateItem;
        _listView.Init();
    }

    public int OnGetItemCount()
    {
        return _rankInfo.Count;
    }

    public void OnUpdateItem(int index, GameObject item)
    {
        item.GetComponent<RankItem>().Init( _rankInfo[index] );
    }

    public void Open()
    {
        _popup.SetActive(true);
        Init();
    }

    private void Init()
    {
        _rankInfo.Clear();

        Dictionary<string, float> cData = MonoSingleton<GameInfoManager>.instance.GetRankData();

        IEnumerator iter = cData.Keys.GetEnumerator();

        while (iter.MoveNext())
        {
            RANK_INFO info = new RANK_INFO();
            info._name = (string)iter.Current;
            info._score = cData[info._name];
            _rankInfo.Add(info);
        }

        // Equal scores compare as 0 and List.Sort is not stable, so their order is not fixed;
        // scores 900, 500, 500 get ranks 1, 2, 3.
        _rankInfo.Sort(new SortRankScore());

        for(int i = 0; i < _rankInfo.Count; i++)
        {
            // Each entry is copied out, given its rank and stored back, which updates the list
            // whether RANK_INFO is a struct or a class.
            RANK_INFO temp = _rankInfo[i];
            temp._rank = i + 1;
            _rankInfo[i] = temp;
        }

        // Focus only applies with more than 13 rows; a pending temp_Ranking is focused once and
        // reset to -1, otherwise the top row is focused.
        if (_rankInfo.Count > 13)
        {
            _listView.Refresh();

            if (MonoSingleton<GameInfoManager>.instance.temp_Ranking != -1)
            {
                
                _listView.SetFocus( MonoSingleton<GameInfoManager>.instance.temp_Ranking );
                MonoSingleton<GameInfoManager>.instance.temp_Ranking = -1;
            }
            else
            {
                _listView.SetFocus(0);
            }
        }
        else
        {
            _listView.Refresh();
        }


        
    }

    /// <summary>
    /// Ranking 정보를 추가합니다. 테스트용
    /// </summary>
    /// <param name="num">추가할 정보의 갯수</param>
    public void AddRanking(int num)
    {
        string tempName = string.Empty;
        float  tempScore = 0.0f;

        for(int i = 0; i < num; i ++)
        {
            // Names are Number_0_Man, Number_1_Man and so on, each with a random float score
            // between 100 and 1500.
            tempName = string.Format( "Number_{0}_Man", i );
            tempScore = Random.Range(100.0f, 1500.0f);
            MonoSingleton<GameInfoManager>.instance.RecordRank(tempName, tempScore);
        }
    }

    public void RefreshInfo()
    {
        _rankInfo.Clear();
        Dictionary<string, float> cData = MonoSingleton<GameInfoManager>.instance.GetRankData();

        IEnumerator iter = cData.Keys.GetEnumerator();

        while (iter.MoveNext())
        {
            RANK_INFO info = new RANK_INFO();
            info._name = (string)iter.Current;
            info._score = cData[info._name];
            _rankInfo.Add(info);
        }

        _rankInfo.Sort(new SortRankScore());

        for (int i = 0; i < _rankInfo.Count; i++)
        {
            RANK_INFO temp = _rankInfo[i];
            temp._rank = i + 1;
            _rankInfo[i] = temp;
        }
        
        // Same rebuild as Init, without any focus change.
        _listView.Refresh();
    }

    public void ClickBtn()
    {
        // Only a non-empty name is recorded; its score comes from integer Random.Range(10, 100),
        // which excludes 100, so it falls between 10 and 99.
        if (string.IsNullOrEmpty(_name.value))
        {
            return;
        }
        
        // 임시적 점수
        MonoSingleton<GameInfoManager>.instance.RecordRank(_name.value, Random.Range(10, 100));

        Init();
    }

    public void RankUIActive()
    {
        if (_popup.activeSelf == false)
        {
            Open();
        }
    }

    void Close(string param)
    {
        _popup.SetActive(false);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
}

public class SortRankScore : IComparer<RANK_INFO>
{
    /// <summary>
    /// Orders by score from highest down: 900 against 500 returns -1, placing 900 first.
    /// </summary>
    public int Compare(RANK_INFO a, RANK_INFO b)
    {
            if (a._score > b._score)
            {
                return -1;
            }
            if (a._score < b._score)
            {
                return 1;
            }
        
        return 0;
    }
}
