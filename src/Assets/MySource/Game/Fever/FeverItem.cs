using UnityEngine;

public class FeverItem : MonoBehaviour
{
    public bool _IsCreate;
    public Transform _Trans;

    // Use this for initialization
    void Start()
    {
        // _Trans stays unset until Start runs on this item.
        _Trans = transform;
    }
}
