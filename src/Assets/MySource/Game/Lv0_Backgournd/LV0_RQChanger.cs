/*
 * Runs in the editor too, copying _renderQueue onto the renderer's first shared material every
 * update, which changes every renderer sharing that material. In play, the component destroys
 * itself once level time passes zero.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LV0_RQChanger : MonoBehaviour
{
    public Material _mat;
    public int _renderQueue;
    public MeshRenderer _meshRender;

    private void Update()
    {
        if(_meshRender != null)
        {
            _mat = _meshRender.sharedMaterials[0];
        }

        if (_mat != null)
        {
            if (Time.timeSinceLevelLoad > 0)
            {
                DestroyImmediate(this);
            }
            else
            {
                _mat.renderQueue = _renderQueue;
            }
        }
    }
}
