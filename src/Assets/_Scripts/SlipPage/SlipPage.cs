/*
 * Loops a slip demo. Each pass starts the tutorial car's slip animation and shows the hey texture
 * with its sounds, then waits 1.5 s. It then animates three left-right hand press pairs before
 * hiding the texture, resetting the car and pausing 2 s. ResetSlipPage does the same hide and
 * reset without stopping the coroutine.
 */
using UnityEngine;
using System.Collections;

public class SlipPage : MonoBehaviour {

	public Transform _LeftHandTrans;
	public Transform _RightHandTrans;
	public GameObject _LeftTouchCircle;
	public GameObject _RightTouchCircle;
	public TutorialSlipCar _SlipCar;

	public GameObject _HeyTexture;

	public bool _IsActive;
	Vector3 _ScaleValue = new Vector3 (0.9f, 0.9f, 0f);
	/// <summary>
	/// Only x is used, as a press timer whose value carries over from one press to the next.
	/// </summary>
	Vector3 temp_Ppos = new Vector3 ();
	
	float temp_move;
	
	void Start () {
		
		Init ();
		
		StartCoroutine (OnSlipTutorial());
	}
	
	public void Init()
	{
		_IsActive = true;

		_LeftTouchCircle.SetActive (false);
		_RightTouchCircle.SetActive (false);
		
		_LeftHandTrans.localScale = Vector3.one;
		_RightHandTrans.localScale = Vector3.one;
	}
	
	public IEnumerator OnSlipTutorial()
	{
		yield return new WaitForSeconds (1f);
		int ClickCnt = 0;
		while (true) {
			_SlipCar.StartAnimation();

			_HeyTexture.SetActive( true );

			if( _IsActive )
			{
				MonoSingleton<SoundManager>.instance.PlayEFM( COMMONEFFCLIP.EFF_SLIDE_LONG );
				MonoSingleton<SoundManager>.instance.PlayEFMForAndroid( COMMONEFFCLIP.EFF_HEY );
			}

			yield return new WaitForSeconds(1.5f);
			
			while (true) {
				_LeftHandTrans.localScale = _ScaleValue;
				
				_LeftTouchCircle.SetActive (true);
				temp_move = Time.smoothDeltaTime * 2f;
				// At 2 units per second with thresholds of -0.1 and 0.1, the first left press
				// lasts about 0.05 s and each later press about 0.1 s.
				temp_Ppos.x -= temp_move;
				if( temp_Ppos.x <= -0.1f )
				{
					_LeftHandTrans.localScale = Vector3.one;
					
					_LeftTouchCircle.SetActive (false);
					
					ClickCnt++;
				}
				else
				{
					yield return null;
					continue;
				}
				
				yield return new WaitForSeconds (0.1f);
				
				while( true )
				{
					_RightHandTrans.localScale = _ScaleValue;
					
					_RightTouchCircle.SetActive (true);
					temp_move = Time.smoothDeltaTime * 2f;
					temp_Ppos.x += temp_move;
					if( temp_Ppos.x >= 0.1f )
					{
						_RightHandTrans.localScale = Vector3.one;
						
						_RightTouchCircle.SetActive (false);
						
						ClickCnt++;
						break;
					}
					yield return null;
				}
				
				yield return new WaitForSeconds (0.1f);
				
				// Checked after each full pair, so three pairs bring ClickCnt to 6 and end the
				// presses.
				if( ClickCnt >= 6 )
					break;
			}

			_HeyTexture.SetActive( false );
			
			ClickCnt = 0;
			
			_SlipCar.ResetCar();
			
			yield return new WaitForSeconds (2f);
		}
	}

	public void ResetSlipPage()
	{
		_HeyTexture.SetActive( false );
		
		_SlipCar.ResetCar();
	}
}
