/*
 * Reads JSON tables from Resources and copies their rows into GameDataManager's dictionaries.
 * DataLoadToAll calls Load once per table; Load reads the TextAsset under Table/ and maps it with
 * LitJson. Each row is then stored by its _index or _level, so when a key repeats, the last row
 * wins. The tables load in a fixed sequence, so a failure partway stops every table after it.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

// 테이블 데이터 (Resources/Table/*.json) 를 읽어서 GameDataManager 에 넣어준다.
public class TableDataLoder : MonoSingleton<TableDataLoder>
{
    /// <summary>
    /// Rows overwrite entries that have the same key, but no table is cleared first. A second call
    /// therefore keeps old keys that the new data lacks.
    /// </summary>
    public void DataLoadToAll()
    {
        GameDataManager gdm = MonoSingleton<GameDataManager>.instance;

        //게임 텍스트 (로딩 팁 포함), 언어별 13개
        foreach (GameTextData data in Load<List<GameTextData>>("GameText"))
            gdm._GameTextData[data._index] = data;

        //스테이지
        foreach (StageData data in Load<List<StageData>>("StageData"))
            gdm._Stagedata[data._index] = data;

        //스테이지가 가리키는 맵 블록 위 오브젝트 가중치 (차 종류, 차 성향, 아이템, 장애물)
        foreach (CarTypeData data in Load<List<CarTypeData>>("CarType"))
            gdm._Cartypedata[data._index] = data;

        foreach (CarPassiveData data in Load<List<CarPassiveData>>("CarPassive"))
            gdm._CarPassivedata[data._index] = data;

        foreach (ItempropData data in Load<List<ItempropData>>("Itemprop"))
            gdm._ItempropData[data._index] = data;

        foreach (ObstacleData data in Load<List<ObstacleData>>("Obstacle"))
            gdm._ObstacleData[data._index] = data;

        foreach (StageMapPosData data in Load<List<StageMapPosData>>("StageMapPos"))
            gdm._StageMapPosData[data._index] = data;

        foreach (InfiniteModeData data in Load<List<InfiniteModeData>>("InfiniteMode"))
            gdm._InfiniteModeData[data._index] = data;

        foreach (KeyValuePair<int, List<int>> data in Load<Dictionary<int, List<int>>>("MultiMode"))
            gdm._MultiModeData[data.Key] = data.Value;

        //스킬 (레벨별)
        Dictionary<string, List<SkillData>> skills = Load<Dictionary<string, List<SkillData>>>("SkillData");
        // Each of the six skill names must be a key in the SkillData object. A missing one throws
        // KeyNotFoundException from the dictionary indexer, and the skills after it and SkillPrice
        // are not loaded.
        SetSkillData(gdm._BoosterSkillData, skills["Booster"]);
        SetSkillData(gdm._SlowSkillData, skills["Slow"]);
        SetSkillData(gdm._TimeSkillData, skills["Time"]);
        SetSkillData(gdm._BumperSkillData, skills["Bumper"]);
        SetSkillData(gdm._LuckySkillData, skills["Lucky"]);
        SetSkillData(gdm._MagnetSkillData, skills["Magnet"]);

        foreach (SkillPrice data in Load<List<SkillPrice>>("SkillPrice"))
            gdm._SkillPriceData[data._level] = data;
    }

    void SetSkillData(Dictionary<int, SkillData> table, List<SkillData> rows)
    {
        foreach (SkillData data in rows)
            table[data._level] = data;
    }

    T Load<T>(string name)
    {
        // Resources.Load returns null when the asset is absent, so a missing table file makes
        // asset.text throw NullReferenceException.
        TextAsset asset = Resources.Load<TextAsset>("Table/" + name);
        return JsonMapper.ToObject<T>(asset.text);
    }
}
