/*
 * Shows the multiplayer page with the player's key count and a background fade. Entering fades the
 * cover out at 1.5x (about 0.67 s), and the camera comes on at alpha 0.95. Both exits fade the
 * cover in, then call MainMenu.EndPage. One exit also activates a given page object from alpha
 * 0.7.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MultiPage : CPage {
    public UILabel _KeyText;
    public GameObject _MapObject;
    public UIPanel temp_panel;
    public GameObject _Camera;

    private void OnEnable()
    {
        // Clears the pause flag before the page starts.
        MonoSingleton<GameInfoManager>.instance._IsPause = false;
        StartCoroutine(StartPageEvent());

        Init();
    }

    private void Init()
    {
        _KeyText.text = MonoSingleton<UserDataManager>.instance._UserInfo._KeyMoney.ToString();
    }

    protected override IEnumerator StartPageEvent()
    {
        _BackGround.alpha = 1f;
        _MapObject.SetActive(true);
        _Camera.SetActive(false);

        while (true)
        {
            _BackGround.alpha -= Time.smoothDeltaTime * 1.5f;

            if (_BackGround.alpha <= 0)
                break;

            // At 1.5x the alpha reaches 0.95 after about two frames at 60 fps, so the camera comes
            // on almost at once.
            if (_BackGround.alpha <= 0.95f)
                _Camera.SetActive(true);

            yield return null;
        }
    }

    protected override IEnumerator EndPageEvent()
    {
        _BackGround.alpha = 0f;
        while (true)
        {
            _BackGround.alpha += Time.smoothDeltaTime * 2.0f;

            if (_BackGround.alpha >= 1)
            {
                MonoSingleton<MainMenu>.instance.EndPage(gameObject);
                break;
            }

            yield return null;
        }
    }

    protected override IEnumerator EndPageEvent(GameObject obj)
    {
        _BackGround.alpha = 0f;
        while (true)
        {
            _BackGround.alpha += Time.smoothDeltaTime * 4.0f;

            if (_BackGround.alpha >= 1)
            {
                MonoSingleton<MainMenu>.instance.EndPage(gameObject);
                // Also activates obj when one frame jumps from below 0.7 straight to 1.
                obj.SetActive(true);
                break;
            }

            if (_BackGround.alpha >= 0.7f && !obj.activeSelf)
                obj.SetActive(true);

            yield return null;
        }
    }
}
