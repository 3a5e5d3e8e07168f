/*
 * Relays this object's drag deltas and press or release state to the linked Testrotation, which
 * does the actual car rotation.
 */
using UnityEngine;

public class GCarController : MonoBehaviour
{
    public Transform _CarTrans;
    public Testrotation _TestRotation;
    public GameObject _Car;
    public int i;
    void OnDrag(Vector2 delta)
    {
        _TestRotation.RotationCar(delta);
    }

    void OnPress(bool isDown)
    {
        _TestRotation.SetTouch(isDown);
    }
}
