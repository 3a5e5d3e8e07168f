/*
 * Loops a two-hand press demo that drains an oil gauge and then refills it. Start resets the scene
 * through Init and runs OnOilTutorial. That coroutine alternates scaled-down left and right hands
 * with their touch circles, taking 0.1 off _Gauge per press. After six presses the oil object is
 * swapped for its effect, the gauge refills to 0.8 and the loop begins again.
 */
using UnityEngine;
using System.Collections;

public class OilPage : MonoBehaviour {

	public Transform _LeftHandTrans;
	public Transform _RightHandTrans;
	public GameObject _LeftTouchCircle;
	public GameObject _RightTouchCircle;

	public GameObject _OilObj;
	public GameObject _Effect;

	public UISprite _Gauge;

	public bool _IsActive;
	Vector3 _ScaleValue = new Vector3 (0.9f, 0.9f, 0f);
	/// <summary>
	/// Only x is used, as a counter that sets how long each press lasts; it is never reset, so its
	/// value carries across presses and passes.
	/// </summary>
	Vector3 temp_Ppos = new Vector3 ();

	float temp_move;

	void Start () {

		Init ();

		StartCoroutine (OnOilTutorial());
	}
	
	public void Init()
	{
		_IsActive = true;

		_Gauge.fillAmount = 0.8f;
		
		_LeftTouchCircle.SetActive (false);
		_RightTouchCircle.SetActive (false);
		
		_LeftHandTrans.localScale = Vector3.one;
		_RightHandTrans.localScale = Vector3.one;

		_OilObj.SetActive (true);
		_Effect.SetActive (false);
	}
	
	public IEnumerator OnOilTutorial()
	{
		yield return new WaitForSeconds (1f);
		int ClickCnt = 0;
		while (true) {
			_LeftHandTrans.localScale = _ScaleValue;
			
			_LeftTouchCircle.SetActive (true);
			temp_move = Time.smoothDeltaTime * 2f;
			temp_Ppos.x -= temp_move;
			// At 2 units per second the first left press lasts about 0.125 s (0 to -0.25); each
			// right press runs from -0.25 to 0.5, about 0.375 s, and later left presses start near
			// 0.5, so they also take about 0.375 s.
			if( temp_Ppos.x <= -0.25f )
			{
				_LeftHandTrans.localScale = Vector3.one;
				
				_LeftTouchCircle.SetActive (false);

				_Gauge.fillAmount -= 0.1f;

				ClickCnt++;
			}
			else
			{
				yield return null;
				continue;
			}

			yield return new WaitForSeconds (0.25f);

			while( true )
			{
				_RightHandTrans.localScale = _ScaleValue;
				
				_RightTouchCircle.SetActive (true);
				temp_move = Time.smoothDeltaTime * 2f;
				temp_Ppos.x += temp_move;
				if( temp_Ppos.x >= 0.5f )
				{
					_RightHandTrans.localScale = Vector3.one;
					
					_RightTouchCircle.SetActive (false);

					_Gauge.fillAmount -= 0.1f;
					ClickCnt++;
					break;
				}
				yield return null;
			}

			yield return new WaitForSeconds (0.25f);

			// Each left-right pair adds 2, so three pairs reach 6 and drop the gauge from 0.8 to
			// about 0.2 before the refill.
			if( ClickCnt < 6 )
				continue;
		
			yield return new WaitForSeconds (0.5f);

			if( _IsActive )
				MonoSingleton<SoundManager>.instance.PlayEFMForAndroid( COMMONEFFCLIP.EFF_GETOIL );
			
			_OilObj.SetActive (false);
			_Effect.SetActive (true);

			ClickCnt = 0;
			while( true )
			{
				// Refills at about 1 per second, so 0.2 to 0.8 takes about 0.6 s, then clamps to
				// the same 0.8 that Init starts from.
				_Gauge.fillAmount += Time.smoothDeltaTime;
				if( _Gauge.fillAmount >= 0.8f )
				{
					_Gauge.fillAmount = 0.8f;
					break;
				}
				yield return null;
			}

			yield return new WaitForSeconds (2f);

			_OilObj.SetActive (true);
			_Effect.SetActive (false);

			yield return new WaitForSeconds (0.5f);
		}
	}
}
