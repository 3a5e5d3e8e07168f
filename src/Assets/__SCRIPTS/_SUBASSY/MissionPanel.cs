/*
 * Tags the mission panel object; its Start and Update callbacks contain no logic.
 */
using UnityEngine;

public class MissionPanel : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
