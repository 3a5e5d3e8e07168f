// 게임 데이터(테이블) 준비: 아직 읽지 않았으면 (인게임 씬에서 바로 시작한 경우) 모든 테이블을 읽음
public class VT_GameData : MonoSingleton<VT_GameData>
{
    public void InitGD()
    {
        if (MonoSingleton<GameDataManager>.instance._Stagedata.Count == 0)
        {
            MonoSingleton<TableDataLoder>.instance.DataLoadToAll();
        }
    }
}
