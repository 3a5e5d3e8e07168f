/*
 * Each enable fades the panel in, holds it for _Delay seconds (0.85 by default) in scaled time,
 * fades it out and deactivates the object.
 */
using UnityEngine;
using System.Collections;

public class ToastPopup : MonoBehaviour {

    public UIPanel _nPanel;
    public float   _Delay = 0.85f;

    void OnEnable()
    {
        StartCoroutine(AnimationAlpha());
    }

    IEnumerator AnimationAlpha()
    {
        float temp_alpha = 0.0f;

        while(true)
        {
            // At 60 frames per second each step adds about 0.27, so the panel is fully visible
            // after four frames.
            temp_alpha += Time.smoothDeltaTime * 16.0f;
            _nPanel.alpha = temp_alpha;

            if (temp_alpha >= 1.0f)
            {
                _nPanel.alpha = 1.0f;
                break;
            }

            yield return null;
        }
        
        yield return new WaitForSeconds( _Delay );

        while (true)
        {
            temp_alpha -= Time.smoothDeltaTime * 16.0f;
            _nPanel.alpha = temp_alpha;

            if (temp_alpha <= 0.0f)
            {
                break;
            }

            yield return null;
        }

        gameObject.SetActive( false );
    }
}
