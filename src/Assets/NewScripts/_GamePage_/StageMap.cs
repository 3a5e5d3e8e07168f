using UnityEngine;

// 스테이지 지도: 로비 차를 유저가 마지막으로 깬 스테이지 자리까지 보냄
public class StageMap : MonoBehaviour
{
    public SplineWalker _StageCar;

    public void SetStageMap()
    {
        int temp_stage = MonoSingleton<UserDataManager>.instance._UserInfo._LastStage;

        _StageCar._GoalProgress = MonoSingleton<GameDataManager>.instance._StageMapPosData[temp_stage]._progressvalue;
    }
}
