/*
 * Runs the three-page prologue as a singleton. Start fills the localized texts, lays the pages out
 * 780 units apart and hides them, then either fades in through _FadePanel or, in popup mode, shows
 * the pages at once. Page 1's animation starts when that finishes. Pages 1 and 2 call NextPage to
 * slide the strip one page left and start the next page, and page 3 calls StartExit to fade out
 * and destroy _RootObject. In popup mode both exits skip the fade, and StartBtnExit only stops the
 * loop sound.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PrologueManager : MonoSingleton<PrologueManager> {

	public bool _IsPopup;

	public List<Transform> _lPageTrans;
	public List<GameObject> _lPageObj;

	public GameObject _BackGround;
	public UIPanel _FadePanel;

	public GameObject _RootObject;

	public UILabel _DateTxt;
	public UILabel _PageOneTxt;
	public UILabel _PageTwoTxt;
	public UILabel _PageThreeTxt;

	public GameObject _Btn;

	/// <summary>
	/// Starts at -1 before any slide; NextPage moves it to 0 (show page 2), then 1 (show page 3),
	/// and any later call returns without moving anything.
	/// </summary>
	int _PageCnt = -1;

	void Start () {

		init ();

		if (!_IsPopup) {
			StartCoroutine (OnFade ());
		} else {
			for( int i = 0; i < _lPageObj.Count; i++ )
				_lPageObj[i].SetActive(true);
			
			StartCoroutine( _lPageObj[0].GetComponent<ProloguePage_1>().OnStartAnimation() );
		}
	}

	/// <summary>
	/// Alpha rises at 2 per second, so from 0 the fade to opaque takes about 0.5 s. The pages are
	/// switched on while the screen is covered, held for 1 s, then revealed before page 1 animates.
	/// </summary>
	IEnumerator OnFade()
	{
		while (true) {
			_FadePanel.alpha += Time.smoothDeltaTime * 2f;
			if( _FadePanel.alpha >= 1f )
			{
				_FadePanel.alpha = 1f;
				break;
			}
			yield return null;
		}

		for( int i = 0; i < _lPageObj.Count; i++ )
			_lPageObj[i].SetActive(true);

		if (!_IsPopup) {
			_Btn.SetActive(true);
			_BackGround.SetActive (true);
		}
		
		yield return new WaitForSeconds (1f);

		while (true) {
			_FadePanel.alpha -= Time.smoothDeltaTime * 2f;
			if( _FadePanel.alpha <= 0f )
			{
				_FadePanel.alpha = 0f;
				StartCoroutine( _lPageObj[0].GetComponent<ProloguePage_1>().OnStartAnimation() );
				break;
			}
			yield return null;
		}
	}

	float temp_x;
	float temp_sum;

	Vector3 temp_pos1 = new Vector3();
	Vector3 temp_pos2 = new Vector3();
	Vector3 temp_pos3 = new Vector3();

	public void init()
	{
		MonoSingleton<GameDataManager>.instance.SetTextLanguageForPrologue( _DateTxt , 303 );
		MonoSingleton<GameDataManager>.instance.SetTextLanguageForPrologue( _PageOneTxt , 300 );
		MonoSingleton<GameDataManager>.instance.SetTextLanguageForPrologue( _PageTwoTxt , 301 );
		MonoSingleton<GameDataManager>.instance.SetTextLanguageForPrologue( _PageThreeTxt , 302 );

		// Pages sit side by side 780 units apart, the same distance OnNextPage slides them each
		// time.
		_lPageTrans [0].localPosition = new Vector3 (0f, 0f, 0f);
		_lPageTrans [1].localPosition = new Vector3 (780f, 0f, 0f);
		_lPageTrans [2].localPosition = new Vector3 (1560f, 0f, 0f);
		
		for( int i = 0; i < _lPageObj.Count; i++ )
			_lPageObj[i].SetActive(false);

		if (!_IsPopup) {
			_BackGround.SetActive (false);
	}
}

	public void NextPage()
	{
		StartCoroutine (OnNextPage());
	}

	public IEnumerator OnNextPage()
	{
		_PageCnt++;
		if (_PageCnt > 1)
			yield break;

		temp_pos1 = _lPageTrans [0].localPosition;
		temp_pos2 = _lPageTrans [1].localPosition;
		temp_pos3 = _lPageTrans [2].localPosition;

		while (true) {
			// At 500 units per second the 780-unit slide takes about 1.56 s; temp_sum holds the
			// distance moved since this slide began.
			temp_x = Time.smoothDeltaTime * 500f;
			temp_sum += temp_x;

			if( temp_sum >= 780f )
			{
				// The frame that crosses 780 skips its step and snaps all pages to exact slots, so
				// rounding never builds up. It then starts the animation of the page now at x 0.
				if( _PageCnt == 0 )
				{
					_lPageTrans [0].localPosition = new Vector3 (-780f, 0f, 0f);
					_lPageTrans [1].localPosition = new Vector3 (0f, 0f, 0f);
					_lPageTrans [2].localPosition = new Vector3 (780f, 0f, 0f);
					
					_lPageObj[1].GetComponent<ProloguePage_2>().StartAnimation();
				}
				else if (_PageCnt == 1) {
					_lPageTrans [0].localPosition = new Vector3 (-1560f, 0f, 0f);
					_lPageTrans [1].localPosition = new Vector3 (-780f, 0f, 0f);
					_lPageTrans [2].localPosition = new Vector3 (0f, 0f, 0f);

					_lPageObj[2].GetComponent<ProloguePage_3>().StartAnimation();
				}

				// Reset so the next slide measures its distance from zero again.
				temp_sum = 0f;

				break;
			}
		
			temp_pos1.x -= temp_x;
			temp_pos2.x -= temp_x;
			temp_pos3.x -= temp_x;
			_lPageTrans [0].localPosition = temp_pos1;
			_lPageTrans [1].localPosition = temp_pos2;
			_lPageTrans [2].localPosition = temp_pos3;
			yield return null;
		}
	}

	public void StartExit()
	{
		if( !_IsPopup )
			StartCoroutine (OnExit ());
	}

	/// <summary>
	/// Stops the loop sound even in popup mode. The fade-out then hides all three pages, whereas
	/// OnExit hides only page 3.
	/// </summary>
	public void StartBtnExit()
	{
		MonoSingleton<SoundManager>.instance.StopLoopSound ();

		if (!_IsPopup) {
			StartCoroutine (OnBtnExit ());
		}
	}

	IEnumerator OnBtnExit()
	{
		while( true )
		{			
			_FadePanel.alpha += Time.smoothDeltaTime * 2f;
			if( _FadePanel.alpha >= 1f )
			{
				_FadePanel.alpha = 1f;
				
				_lPageObj[0].SetActive(false);
				_lPageObj[1].SetActive(false);
				_lPageObj[2].SetActive(false);

				if (!_IsPopup) {
					_BackGround.SetActive (false);
				}

				break;
			}
			
			yield return null;
		}

		while (true) {
			_FadePanel.alpha -= Time.smoothDeltaTime * 2f;
			if( _FadePanel.alpha <= 0f )
			{
				_FadePanel.alpha = 0f;
				
				DestroyImmediate (_RootObject);

				break;
			}
			
			yield return null;
		}
	}

	IEnumerator OnExit()
	{
		while( true )
		{			
			_FadePanel.alpha += Time.smoothDeltaTime * 2f;
			if( _FadePanel.alpha >= 1f )
			{
				_FadePanel.alpha = 1f;

				_lPageObj[2].SetActive(false);

				if (!_IsPopup) {
					_BackGround.SetActive (false);
				}
				
				break;
			}
			
			yield return null;
		}

		while (true) {
			_FadePanel.alpha -= Time.smoothDeltaTime * 2f;
			if( _FadePanel.alpha <= 0f )
			{
				_FadePanel.alpha = 0f;
				
				DestroyImmediate (_RootObject);

				break;
			}
			
			yield return null;
		}
	}
}
