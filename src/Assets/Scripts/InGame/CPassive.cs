using UnityEngine;
using System.Collections;

// 적 차의 "Passive" 자식 : 플레이어가 다가오면 차의 성향(회피, 추격, 사이코…)이 잠시 살아난다
public class CPassive : MonoBehaviour
{
    public AI_Enemy.PassiveType _passivetype;

    private AI_Enemy _enemy;
    private WaitForSeconds _wait_100 = new WaitForSeconds(1.0f);

    void Awake()
    {
        _enemy = GetComponentInParent<AI_Enemy>();
    }

    void OnTriggerEnter(Collider col)
    {
        if (!col.gameObject.CompareTag("Player"))
            return;

        _enemy.SetPassiveType(_passivetype);
        StartCoroutine("ResetPosition");
    }

    // 성향을 끄고 제 차선대로 달린다
    IEnumerator ResetPosition()
    {
        yield return _wait_100;
        _enemy.SetPassiveType(AI_Enemy.PassiveType.NONE);
    }

    // 풀로 돌아갈 때 성향을 지운다
    public void ResetAmbulance()
    {
        _passivetype = AI_Enemy.PassiveType.NONE;
        _enemy.SetPassiveType(AI_Enemy.PassiveType.NONE);
    }
}
