/*
 * Turns trigger contacts ahead of an enemy car into steering targets. An ITEM-tagged object, or an
 * Obstacle whose type is OBSTACLE, sets the car's _Enemystatetype and _ObjectTrans, which
 * AI_Enemy.LateUpdate then steers against. Leaving the trigger clears them again. The two
 * emergency states are never overwritten here.
 */
using UnityEngine;

public class AI_Foresight : MonoBehaviour
{
    public AI_Enemy _enemycar;
    private Transform _Trans;

    void Start()
    {
        _Trans = transform;
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.CompareTag("ITEM"))
        {
            // A newer contact replaces an earlier ITEM or OBSTACLE target.
            if (_enemycar._Enemystatetype != EnemyStateType.EMERGENCY_AVOID && _enemycar._Enemystatetype != EnemyStateType.EMERGENCY_RETURN)
            {
                _enemycar._Enemystatetype = EnemyStateType.ITEM;
                _enemycar._ObjectTrans = col.gameObject.transform;
            }
        }

        if (col.gameObject.CompareTag("Obstacle"))
        {
            // Obstacles of any other type are ignored.
            if (col.gameObject.GetComponent<Obstacle>()._Type != ObstacleType.OBSTACLE)
            {
                return;
            }

            if (_enemycar._Enemystatetype != EnemyStateType.EMERGENCY_AVOID && _enemycar._Enemystatetype != EnemyStateType.EMERGENCY_RETURN)
            {
                _enemycar._Enemystatetype = EnemyStateType.OBSTACLE;
                _enemycar._ObjectTrans = col.gameObject.transform;
            }
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.CompareTag("ITEM") || col.gameObject.CompareTag("Obstacle"))
        {
            // Any tagged object leaving the trigger clears the state, whichever object was being
            // tracked.
            if (_enemycar._Enemystatetype == EnemyStateType.ITEM || _enemycar._Enemystatetype == EnemyStateType.OBSTACLE)
            {
                _enemycar._Enemystatetype = EnemyStateType.NONE;
                _Trans.root.gameObject.GetComponent<AI_Enemy>()._ObjectTrans = null;
            }
        }
    }
}
