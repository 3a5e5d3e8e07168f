/*
 * Serializable plain record holding one stage's _StageID, _Star, _MaxScore and _IsClear values.
 */
using UnityEngine;
using System;

[System.Serializable]
public class StageInfo{

    public int _StageID { get; set; }
    public int _Star { get; set; }
    public int _MaxScore { get; set; }
    public bool _IsClear { get; set; }
}
