/*
 * Shows a loading bar while the NewInGame scene loads in the background. Scene activation is held
 * until the bar reaches 100 percent and a one-second pause has passed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadScene : MonoBehaviour
{
    public UISprite slider;
    AsyncOperation async_operation;
    public UILabel _text;

    private WaitForSeconds _wait = new WaitForSeconds(1f);

    void Start()
    {
        StartCoroutine(StartGame());

    }

    IEnumerator StartGame()
    {
        slider.fillAmount = 0f;
        _text.text = string.Format("0%");
        yield return _wait;

        AsyncOperation async = SceneManager.LoadSceneAsync("NewInGame");

        async.allowSceneActivation = false;
        while (!async.isDone)
        {
            float temp_progress = async.progress;
            slider.fillAmount = temp_progress;
            int temp_persent = (int)(temp_progress * 100);
            _text.text = string.Format("{0}%", temp_persent.ToString());

            // With allowSceneActivation off, Unity holds progress at 0.9 until activation is
            // allowed. This is where the bar is filled and the scene is let through.
            if (temp_progress == 0.9f)
            {
                slider.fillAmount = 1f;
                _text.text = "100%";
                yield return _wait;
                async.allowSceneActivation = true;
            }
            yield return true;
        }

        yield return _wait;
    }
}
