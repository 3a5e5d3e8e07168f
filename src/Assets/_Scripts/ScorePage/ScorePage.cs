/*
 * Plays a score demo. Five items are collected in turn, each filling a fifth of _Gauge, then the
 * clear object grows in and pulses forever. Init resets the gauge, the items and their
 * TutorialItem flags, and the effects, and sets the clear object's scale to zero before
 * OnScoreTutorial runs. _IsActive only gates the pickup sounds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScorePage : MonoBehaviour {

	public UISprite _Gauge;

	/// <summary>
	/// _LItems and _Effect are used in pairs at indexes 0 to 4, so each list needs at least five
	/// entries, and each item needs a TutorialItem component.
	/// </summary>
	public List<GameObject> _LItems;
	public List<GameObject> _Effect;

	public Transform _ClearObjTrans;
	Vector3 _ClearScale = new Vector3 ();
	float temp_Scale;

	public bool _IsActive;
	// Use this for initialization
	void Start () {

		Init ();

		StartCoroutine (OnScoreTutorial());
	}
	
	public void Init()
	{
		_IsActive = true;

		_Gauge.fillAmount = 0f;

		for (int i = 0; i < _LItems.Count; i++) {
			_LItems[i].SetActive(true);
			_LItems[i].GetComponent<TutorialItem>()._IsSet = false;
		}

		for (int i = 0; i < _Effect.Count; i++) {
			_Effect[i].SetActive(false);
		}

		_ClearObjTrans.gameObject.SetActive (false);
		_ClearObjTrans.localScale = Vector3.zero;
		temp_Scale = 0f;
	}
	
	public IEnumerator OnScoreTutorial()
	{
		
		yield return new WaitForSeconds (1.5f);

		// Pulse direction for the last loop, separate from TutorialItem._IsSet: true shrinks
		// toward 0.9, false grows toward 1.
		bool _IsSet = false;
		// Runs once: the break at the end leaves after five pickups 0.4 s apart, which take the
		// gauge to 0.2, 0.4, 0.6, 0.8 and 1.0.
		while (true) {
						
			if( _IsActive )
				MonoSingleton<SoundManager>.instance.PlayEFMForAndroid( COMMONEFFCLIP.EFF_GETITEM );

			_LItems [0].GetComponent<TutorialItem> ()._IsSet = true;
			
			_LItems [0].SetActive (false);
			_Effect [0].SetActive (true);
			_Gauge.fillAmount += 0.2f;

			yield return new WaitForSeconds (0.4f);

			if( _IsActive )
				MonoSingleton<SoundManager>.instance.PlayEFMForAndroid( COMMONEFFCLIP.EFF_GETITEM );

			_LItems [1].GetComponent<TutorialItem> ()._IsSet = true;

			_LItems [1].SetActive (false);
			_Effect [1].SetActive (true);
			_Gauge.fillAmount += 0.2f;

			yield return new WaitForSeconds (0.4f);

			if( _IsActive )
				MonoSingleton<SoundManager>.instance.PlayEFMForAndroid( COMMONEFFCLIP.EFF_GETITEM );

			_LItems [2].GetComponent<TutorialItem> ()._IsSet = true;

			_LItems [2].SetActive (false);
			_Effect [2].SetActive (true);
			_Gauge.fillAmount += 0.2f;

			yield return new WaitForSeconds (0.4f);

			if( _IsActive )
				MonoSingleton<SoundManager>.instance.PlayEFMForAndroid( COMMONEFFCLIP.EFF_GETITEM );

			
			_LItems [3].GetComponent<TutorialItem> ()._IsSet = true;

			_LItems [3].SetActive (false);
			_Effect [3].SetActive (true);
			_Gauge.fillAmount += 0.2f;

			yield return new WaitForSeconds (0.4f);

			if( _IsActive )
				MonoSingleton<SoundManager>.instance.PlayEFMForAndroid( COMMONEFFCLIP.EFF_GETITEM );

			
			_LItems [4].GetComponent<TutorialItem> ()._IsSet = true;

			_LItems [4].SetActive (false);
			_Effect [4].SetActive (true);
			_Gauge.fillAmount += 0.2f;

			yield return new WaitForSeconds (0.4f);

			break;
		}

		while( true )
		{
			_ClearObjTrans.gameObject.SetActive (true);
			
			// Grows at 2 per second, so 0 to 1 takes about 0.5 s; z stays 0.
			temp_Scale += Time.smoothDeltaTime * 2f;
			
			_ClearScale.x = temp_Scale;
			_ClearScale.y = temp_Scale;
			_ClearScale.z = 0f;

			if( temp_Scale >= 1f )
			{
				_ClearScale.x = 1f;
				_ClearScale.y = 1f;
				_ClearScale.z = 0f;
				
				_ClearObjTrans.localScale = _ClearScale;
			
				break;
			}
			
			_ClearObjTrans.localScale = _ClearScale;
			yield return null;
		}

		// Never exits. At 0.25 per second each swing between 0.9 and 1 takes about 0.4 s. Because
		// _IsSet starts false, the first frame passes 1 and switches to shrinking.
		while (true) {
			_ClearObjTrans.gameObject.SetActive (true);
			
			if( _IsSet )
			{
				temp_Scale -= Time.smoothDeltaTime * 0.25f;
				_ClearScale.x = temp_Scale;
				_ClearScale.y = temp_Scale;
				_ClearScale.z = 0f;
				
				if( temp_Scale <= 0.9f )
				{
					_ClearScale.x = 0.9f;
					_ClearScale.y = 0.9f;
					_ClearScale.z = 0f;
					
					_IsSet = false;
				}
			}
			else
			{
				temp_Scale += Time.smoothDeltaTime * 0.25f;
				_ClearScale.x = temp_Scale;
				_ClearScale.y = temp_Scale;
				_ClearScale.z = 0f;
				
				if( temp_Scale >= 1f )
				{
					_ClearScale.x = 1f;
					_ClearScale.y = 1f;
					_ClearScale.z = 0f;
					
					_IsSet = true;
				}
			}
			
			_ClearObjTrans.localScale = _ClearScale;
			yield return null;
		}
	}
}
