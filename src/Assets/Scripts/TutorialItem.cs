/*
 * Spins _ObjTrans about its local Y axis at 120 degrees per second while _IsSet is false.
 */
using UnityEngine;

public class TutorialItem : MonoBehaviour
{
    public Transform _ObjTrans;
    public bool _IsSet;

    void LateUpdate()
    {
        if(!_IsSet) { _ObjTrans.Rotate(0.0f, 120.0f * Time.smoothDeltaTime, 0.0f, Space.Self); }
    }
}
