/*
 * Plays the startup logo. The logo fades in at 2 alpha per second (about half a second), stays
 * fully visible for one second, fades out at the same rate, and then the Main scene loads.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LogoManager : MonoBehaviour
{
    public UITexture _LogoBackGround;
    public UITexture _Logo;

    void Start()
    {
        StartCoroutine(PlayLogo());
    }

    IEnumerator PlayLogo()
    {
        float temp_alpha = 0.0f;

        while (true)
        {
            temp_alpha += Time.smoothDeltaTime * 2.0f;
            _Logo.alpha = temp_alpha;

            // Clamped to exactly 1 because the last step can overshoot.
            if (temp_alpha >= 1)
            {
                _Logo.alpha = 1;
                break;
            }

            yield return null;
        }

        yield return new WaitForSeconds(1.0f);

        while (true)
        {
            temp_alpha -= Time.smoothDeltaTime * 2.0f;
            _Logo.alpha = temp_alpha;

            if (temp_alpha <= 0)
            {
                break;
            }
            yield return null;
        }

        SceneManager.LoadScene("Main");
    }
}
