/*
 * Holds the fever item slots and caches the game manager in Start. CreateFeverItem waits one
 * frame, then ends as soon as fever is off; otherwise it walks the list, skipping slots already
 * marked created.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FeverPos : MonoBehaviour
{
    public List<FeverItem> _ItemList;

    protected GameManager _gameManagerInstance;

    // Use this for initialization
    void Start()
    {
        _gameManagerInstance = MonoSingleton<GameManager>.instance;
    }

    IEnumerator CreateFeverItem()
    {
        yield return null;
        while (true)
        {
            if (!_gameManagerInstance._IsFever)
            {
                yield break;
            }

            for (int i = 0; i < _ItemList.Count; i++)
            {
                if (_ItemList[i]._IsCreate)
                {
                    continue;
                }
            }
        }
    }
}
