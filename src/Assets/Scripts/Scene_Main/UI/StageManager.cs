/*
 * Numbers stage buttons in list order: each stores its zero-based index and displays the index
 * plus one.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageManager : MonoBehaviour {

    public List<StageBtn> _LBtn;

    void Start () 
    {
        Init();
    }

    private void Init()
    {
        for(int i = 0; i < _LBtn.Count; i ++)
        {
            _LBtn[i]._mStageNum = i;
            _LBtn[i]._Num.text = (i + 1).ToString();
        }
    }
}
