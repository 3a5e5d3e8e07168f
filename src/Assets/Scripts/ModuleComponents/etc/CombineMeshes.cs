/*
 * Defines a component whose Start method is empty, so it does nothing at run time.
 */
using UnityEngine;

public class CombineMeshes : MonoBehaviour
{
    private void Start()
    {
    }
}
