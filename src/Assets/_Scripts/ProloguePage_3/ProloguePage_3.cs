/*
 * Plays the last prologue page. It resumes the pencil loop sound for the text and stops it once
 * the typewriter finishes, plays one sound after 1 s, and 2 s later asks PrologueManager to fade
 * out and close.
 */
using UnityEngine;
using System.Collections;

public class ProloguePage_3 : MonoBehaviour {

	public GameObject _Text;

	public TypewriterEffect _TextEffect;

	public void StartAnimation()
	{
		StartCoroutine (OnStartAnimation ());
	}
	
	IEnumerator OnPencilWrite()
	{
		while( true )
		{
			if( !_TextEffect.isActive )
			{
				MonoSingleton<SoundManager>.instance.StopLoopSound();
				break;
			}
			yield return null;
		}
	}

	public IEnumerator OnStartAnimation()
	{
		_Text.SetActive (true);
		MonoSingleton<SoundManager>.instance.UnPauseLoopSound ();
		StartCoroutine (OnPencilWrite ());

		yield return new WaitForSeconds (1f);

		MonoSingleton<SoundManager>.instance.PlayEFM( PROLOGUECLIP.MUBBLE , 0.5f );

		yield return new WaitForSeconds (2f);
		
		MonoSingleton<PrologueManager>.instance.StartExit ();
	}
}
