/*
 * Animates the first prologue page and then hands control back to PrologueManager.
 * OnStartAnimation, started by the manager, shows the text with a pencil sound and slides the
 * player and enemy to fixed x positions. It then grows a bomb from scale 0 to 1, pulses it between
 * 1 and 1.1 for about 4 s, and calls NextPage. OnPencilWrite runs alongside and pauses the loop
 * sound once the typewriter text finishes.
 */
using UnityEngine;
using System.Collections;

public class ProloguePage_1 : MonoBehaviour {

	public Transform _EnemyObj;
	public Transform _PlayerObj;

	public Vector3 _EnemyPos = new Vector3 (-95f, -32f,	0f);
	public Vector3 _CurEnemyPos = new Vector3 ();

	public Vector3 _PlayerPos = new Vector3 (208.4f, 25.4f,	0f);
	public Vector3 _CurPlayerPos = new Vector3 ();

	// Use this for initialization
	void Start () {
		init ();
	}

	public Transform _Bomb;

	public float		_BomobVal;
	
	public Vector3 _BombScale = new Vector3 ();

	public void init()
	{
		_Bomb.gameObject.SetActive (false);
		
		_Bomb.localScale = Vector3.zero;
		_BombScale = Vector3.zero;
	}
	
	/// <summary>
	/// Polls every frame. Pages 2 and 3 resume the paused sound with UnPauseLoopSound, and page 3
	/// stops it.
	/// </summary>
	IEnumerator OnPencilWrite()
	{
		while( true )
		{
			if( !_TextEffect.isActive )
			{
				MonoSingleton<SoundManager>.instance.PauseLoopSound();
				break;
			}
			yield return null;
		}
	}
	
	public TypewriterEffect _TextEffect;
	public GameObject _Text;
	
	public IEnumerator OnStartAnimation()
	{
		_CurEnemyPos = _EnemyObj.localPosition;
		_CurPlayerPos = _PlayerObj.localPosition;

		bool _IsBombMax = false;

		float temp_dTime = 0f;
		
		bool _Isp = false;
		bool _IsE = false;

		_Text.SetActive (true);
		MonoSingleton<SoundManager>.instance.PlayEFM (PROLOGUECLIP.PENCIL, 1f, true);
		StartCoroutine (OnPencilWrite ());

		while (true) {
			// The player moves at 100 and the enemy at 120 units per second, each clamped at its x
			// target. The loop ends only when both have arrived, so whichever arrives last sets
			// its length.
			_CurPlayerPos.x += Time.smoothDeltaTime * 100f;
			if( _CurPlayerPos.x >= 208.4f )
			{
				_CurPlayerPos.x = 208.4f;

				if( !_Isp )
				{
					_PlayerObj.localPosition = _CurPlayerPos;
					_Isp = true;
				}
			}

			_CurEnemyPos.x += Time.smoothDeltaTime * 120f;
			if( _CurEnemyPos.x >= -95f )
			{
				_CurEnemyPos.x = -95f;
				
				if( !_IsE )
				{
					_EnemyObj.localPosition = _CurEnemyPos;
					_IsE = true;
				}
			}
			
			_EnemyObj.localPosition = _CurEnemyPos;
			_PlayerObj.localPosition = _CurPlayerPos;
			
			if( _Isp && _IsE )
				break;
			
			yield return null;
		}

		while (true) {
			// With the enemy left at -95 by the loop above, this loop hits the clamp on its first
			// pass and exits without waiting a frame.
			_CurEnemyPos.x += Time.smoothDeltaTime * 150f;
			if( _CurEnemyPos.x >= -95f )
			{
				_CurEnemyPos.x = -95f;
				
				_EnemyObj.localPosition = _CurEnemyPos;
				break;
			}

			_EnemyObj.localPosition = _CurEnemyPos;

			yield return null;
		}

		yield return new WaitForSeconds (1f);
		_Bomb.gameObject.SetActive (true);
		MonoSingleton<SoundManager>.instance.PlayEFM (PROLOGUECLIP.ECAR_BOMB, 1f);
		while (true) {
			// Grows at 2 per second, so 0 to 1 takes about 0.5 s; _BomobVal holds only the current
			// frame's step.
			_BomobVal = Time.smoothDeltaTime * 2f;
			
			_BombScale.x += _BomobVal;
			_BombScale.y += _BomobVal;
			_BombScale.z += _BomobVal;
			
			_Bomb.localScale = _BombScale;
			
			if( _BombScale.x >= 1f )
			{
				_Bomb.localScale = _BombScale;
				break;
			}
			yield return null;
		}

		while (true) {
						
			// The check runs before time is added, so NextPage fires on the first frame after 4 s
			// of summed smoothDeltaTime. Meanwhile each half pulse between 1 and 1.1, at 0.25 per
			// second, takes about 0.4 s.
			if( temp_dTime >= 4f )
			{				
				MonoSingleton<PrologueManager>.instance.NextPage();
				
				break;
			}
			temp_dTime += Time.smoothDeltaTime;
			
			if( _IsBombMax )
			{
				_BomobVal = Time.smoothDeltaTime * 0.25f;
				
				_BombScale.x -= _BomobVal;
				_BombScale.y -= _BomobVal;
				_BombScale.z -= _BomobVal;
				
				_Bomb.localScale = _BombScale;
				
				if( _BombScale.x <= 1f )
				{
					_Bomb.localScale = _BombScale;
					_IsBombMax = false;
				}
			}
			else
			{
				_BomobVal = Time.smoothDeltaTime * 0.25f;
				
				_BombScale.x += _BomobVal;
				_BombScale.y += _BomobVal;
				_BombScale.z += _BomobVal;
				
				_Bomb.localScale = _BombScale;
				
				if( _BombScale.x >= 1.1f )
				{
					_Bomb.localScale = _BombScale;
					_IsBombMax = true;
				}
			}
			yield return null;
		}
	}
}
