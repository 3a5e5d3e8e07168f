/*
 * Drives a popup panel with two position tweens, one bringing it on screen and one taking it off,
 * and routes its buttons to GameManager, scene loading, leaderboards and ads. Start plays the on
 * tween, and keys A and B trigger the same two animations. DownFinished rewinds both tweens,
 * re-enables the on tween, parks the panel at y 1000 and deactivates it together with its
 * background.
 */
using UnityEngine;

public class PopupUI : MonoBehaviour {

    public TweenPosition _mTPOn;

    public TweenPosition _mTPOff;

    private Transform _trans;

    public GameObject _BackGround;

    void Start ()
    {
        _trans = GetComponent<Transform>();
        
        OnPopupAnimation();
    }

    void Update ()
    {
        if(Input.GetKeyUp(KeyCode.A))
        {
            OnPopupAnimation();
        }

        if (Input.GetKeyUp(KeyCode.B))
        {
            OffPopupAnimation();
        }
    }

    public void OnPopupAnimation()
    {
        if(_mTPOn != null)
        {
            _mTPOn.enabled = true;
        }
    }

    public void OffPopupAnimation()
    {
        _mTPOff.enabled = true;
    }

    public void OnResumeBtn()
    {
        OffPopupAnimation();
    }

    public void OnStageBtn()
    {

    }

    public void OnRankBtn()
    {

    }

    public void OnReplayBtn()
    {

    }

    public void OnNextBtn()
    {

    }

    public void GameStart()
    {
        OffPopupAnimation();
        MonoSingleton<GameManager>.instance.StartStage();
    }

    public void DownFinished()
    {
        // Rewinding lets the off tween play again the next time it is enabled.
        _mTPOff.ResetToBeginning();

        if (_mTPOn != null)
        {
            _mTPOn.ResetToBeginning();
            _mTPOn.enabled = true;
        }

        Vector3 temp = new Vector3(0, 1000, 0);
        _trans.localPosition = temp;
        this.gameObject.SetActive(false);
        _BackGround.SetActive(false);
    }

    public void PopupButton(PopupBtn type)
    {
        switch (type)
        {
            case PopupBtn.STAGE:
                UnityEngine.SceneManagement.SceneManager.LoadScene("Main");
			break;

            case PopupBtn.RANK:
                MonoSingleton<GPGSManager>.instance.ShowSpecificLeaderboard();
            break;
			    
			case PopupBtn.NEXT:
                // Loads from the current stage number to the next one, e.g. from 3 to 4.
                MonoSingleton<GameManager>.instance.StartLoading(MonoSingleton<GameManager>.instance._StageNum, MonoSingleton<GameManager>.instance._StageNum + 1);
            break;
			
			case PopupBtn.REPLAY:
                MonoSingleton<GameManager>.instance.ShowAdsReplayGame();

                // Replay hides the panel at once instead of running the off tween.
                this.gameObject.SetActive(false);
                _BackGround.SetActive(false);
                break;

            case PopupBtn.RESUME:
                OffPopupAnimation();
                MonoSingleton<GameManager>.instance.Resume();
                break;

            case PopupBtn.START:
                OffPopupAnimation();
                MonoSingleton<GameManager>.instance.StartStage();
                break;

            case PopupBtn.CONTINUE:
                MonoSingleton<GameManager>.instance._IsGamePlaying = true;
                // Game time and the playing flag are restored before the ad and ContinueGame
                // calls, so the game is already running when they execute.
                Time.timeScale = 1.0f;
                OffPopupAnimation();
                MonoSingleton<ADsManager>.instance.ShowPlayCountAds(ADsManager.ADsTYPE.PLAYCNT);
                MonoSingleton<GameManager>.instance.ContinueGame();
                break;
		}
    }
}
