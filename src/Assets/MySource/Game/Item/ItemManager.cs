/*
 * While the game is playing, moves every registered driving item each LateUpdate. Items that fall
 * behind z -10 are handed to their own TakeItem. Items join and leave the list through AddItem and
 * RemoveItem.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemManager : MonoSingleton<ItemManager>
{
    private GameManager _gameManagerInstance;
    public List<AI_Item> _lItems;

    protected Vector3 _VForward = Vector3.forward;
    protected Vector3 _VBack = Vector3.back;
    float temp_deltaTime = 0.0f;
    public Vector3 temp_direction;
    private static Vector3 _rot = new Vector3(0, 120f, 0);

    private void Start()
    {
        _gameManagerInstance = MonoSingleton<GameManager>.instance;
    }

    void LateUpdate()
    {
        // 게임 시작이면
        if (!_gameManagerInstance._IsGamePlaying)
        {
            return;
        }

        temp_deltaTime = Time.smoothDeltaTime;

        for (int i = 0; i < _lItems.Count; i++)
        {
            if (!_lItems[i]._isDrive)
            {
                continue;
            }

            // While the player is dead, items turn around and drive forward, starting at 2 and
            // capped at 8. Otherwise they move backward at two less than the player's speed, so
            // with non-negative acceleration a player at speed 10 sees items pass at 8.
            if (_gameManagerInstance.IsPlayerDie)
            {
                _lItems[i].currentSpeed = 2f;
                _lItems[i].maxspeeed = 8f;
                temp_direction = _VForward;
            }
            else
            {
                _lItems[i].currentSpeed = _gameManagerInstance.PlayerCurspeed - 2f;
                _lItems[i].maxspeeed = _gameManagerInstance.PlayerCurspeed - 2f;
                temp_direction = _VBack;
            }


            _lItems[i].currentSpeed += _lItems[i].acceleration;
            _lItems[i].currentSpeed = Mathf.Min(_lItems[i].currentSpeed, _lItems[i].maxspeeed);

            _lItems[i].Trans.Translate(temp_direction * _lItems[i].currentSpeed * temp_deltaTime, Space.Self);
            if (!_lItems[i]._IsOil)
            {
                // Non-oil items spin about y at 120 degrees per second.
                _lItems[i]._ObjTrans.Rotate(_rot * temp_deltaTime, Space.Self);
            }
        }

        // This pass checks every item, whether it is driving or not.
        for (int i = 0; i < _lItems.Count; i++)
        {
            if (_lItems[i].Trans.position.z <= -10f)
            {
                _lItems[i].TakeItem();
            }
        }
    }

    public void RemoveItem(AI_Item item)
    {
        _lItems.Remove(item);
    }

    public void AddItem(AI_Item item)
    {
        _lItems.Add(item);
    }
}
