/*
 * Credits page that fades a full background out each time it is enabled, and fades it back in
 * before handing control to MainMenu.
 */
using UnityEngine;
using System.Collections;

public class CreditPage : CPage
{
    private void OnEnable()
    {
        // Runs on every enable, so the fade-out restarts whenever the page is shown again.
        StartCoroutine(StartPageEvent());
    }

    protected override IEnumerator StartPageEvent()
    {
        _BackGround.alpha = 1;

        while (true)
        {
            // At 1.5 per second the fade from 1 to 0 takes about 0.67 seconds.
            _BackGround.alpha -= Time.smoothDeltaTime * 1.5f;

            if (_BackGround.alpha <= 0)
            {
                break;
            }

            yield return null;
        }
    }

    protected override IEnumerator EndPageEvent()
    {
        _BackGround.alpha = 0;

        while (true)
        {
            // At 2 per second the fade-in takes about 0.5 seconds, after which MainMenu closes
            // this page.
            _BackGround.alpha += Time.smoothDeltaTime * 2;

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
        _BackGround.alpha = 0;

        while (true)
        {
            // Twice as fast as the other overload, about 0.25 seconds. obj is activated only after
            // EndPage has been called for this page.
            _BackGround.alpha += Time.smoothDeltaTime * 4;

            if (_BackGround.alpha >= 1)
            {
                MonoSingleton<MainMenu>.instance.EndPage(gameObject);
                obj.SetActive(true);

                break;
            }

            yield return null;
        }
    }
}
