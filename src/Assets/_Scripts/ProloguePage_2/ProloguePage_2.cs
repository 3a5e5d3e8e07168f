/*
 * Plays the second prologue page on a fixed timetable, started by PrologueManager through
 * StartAnimation after the first slide. It shows smoke and text while resuming the pencil loop
 * sound, then swaps body sprites. Next it shows _AmazObj with three item sounds and calls NextPage
 * to move to page 3. OnPencilWrite pauses the sound once the text is done.
 */
using UnityEngine;
using System.Collections;

public class ProloguePage_2 : MonoBehaviour {

	public GameObject _Smog1;
	public GameObject _Smog2;
	
	public GameObject _AmazObj;
	
	public GameObject _Body1;
	public GameObject _Body2;
	public GameObject _Body3;

	public GameObject _Text;

	// Use this for initialization
	void Start () {
		init ();
	}
	public void init()
	{
		_Smog1.SetActive (false);
		_Smog2.SetActive (false);
		
		_Body1.SetActive (true);
		_Body2.SetActive (false);
		_Body3.SetActive (false);
		
		_AmazObj.SetActive (false);
	}

	public TypewriterEffect _TextEffect;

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

	public void StartAnimation()
	{
		StartCoroutine (OnStartAnimation ());
	}

	public IEnumerator OnStartAnimation()
	{
		_Smog1.SetActive (true);
		_Smog2.SetActive (true);
		
		_Text.SetActive (true);
		MonoSingleton<SoundManager>.instance.UnPauseLoopSound ();
		StartCoroutine (OnPencilWrite ());		

		yield return new WaitForSeconds (5f);
		
		// After 5 s the body switches every 0.5 s. Some steps repeat the state before them, so
		// Body2 shows for 1 s, then Body3 for 1 s, then they alternate every 0.5 s, ending on
		// Body3.
		_Body1.SetActive (false);
		_Smog1.SetActive (false);
		_Smog2.SetActive (false);
		
		_Body2.SetActive (true);
		_Body3.SetActive (false);
		
		yield return new WaitForSeconds (0.5f);
		
		_Body2.SetActive (true);
		_Body3.SetActive (false);
		
		yield return new WaitForSeconds (0.5f);
		
		_Body2.SetActive (false);
		_Body3.SetActive (true);
		
		yield return new WaitForSeconds (0.5f);
		
		_Body2.SetActive (false);
		_Body3.SetActive (true);
		
		yield return new WaitForSeconds (0.5f);
		
		_Body2.SetActive (true);
		_Body3.SetActive (false);
		
		yield return new WaitForSeconds (0.5f);
		
		_Body2.SetActive (false);
		_Body3.SetActive (true);
		
		yield return new WaitForSeconds (0.5f);
		
		_Body2.SetActive (true);
		_Body3.SetActive (false);
		
		yield return new WaitForSeconds (0.5f);
		
		_Body2.SetActive (false);
		_Body3.SetActive (true);
		
		yield return new WaitForSeconds (0.5f);
		
		MonoSingleton<SoundManager>.instance.PlayEFM( PROLOGUECLIP.FIND_ITEM , 0.5f );
		_AmazObj.SetActive (true);
		
		// The three sounds are 0.7, 0.7 and 0.6 s apart, so NextPage comes 2 s after _AmazObj
		// appears, about 11 s after the page starts.
		yield return new WaitForSeconds (0.7f);
		MonoSingleton<SoundManager>.instance.PlayEFM( PROLOGUECLIP.FIND_ITEM , 0.5f );
		yield return new WaitForSeconds (0.7f);
		MonoSingleton<SoundManager>.instance.PlayEFM( PROLOGUECLIP.FIND_ITEM , 0.5f );
		yield return new WaitForSeconds (0.6f);
		
		MonoSingleton<PrologueManager>.instance.NextPage ();

		yield return null;
	}
}
