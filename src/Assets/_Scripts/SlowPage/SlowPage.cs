/*
 * Loops a slow-skill demo. The hand drops from y 250 to 0 at 300 units per second, which takes
 * about 0.83 s. The slow effect then replaces the line for 1 s, everything resets, and a 1 s pause
 * comes before the next drop.
 */
using UnityEngine;
using System.Collections;

public class SlowPage : MonoBehaviour {

	public Transform _HandTrans;

	public GameObject _SlowEfrfObj;
	public GameObject _LineObj;

	Vector3 HandPos = new Vector3 (0f, 250f, 0f);
	Vector3 temp_Ppos = new Vector3 ();

	public bool _IsActive;
	// Use this for initialization
	void Start () {

		Init ();

		StartCoroutine (OnSlowTutorial());
	}

	public void Init()
	{
		_IsActive = true;

		_HandTrans.localPosition = HandPos;
		_SlowEfrfObj.SetActive (false);
		_LineObj.SetActive (true);
	}

	public IEnumerator OnSlowTutorial()
	{
		yield return new WaitForSeconds (1f);
		
		while (true) {
			temp_Ppos = _HandTrans.localPosition;
			temp_Ppos.y -= Time.smoothDeltaTime * 300f;
			_HandTrans.localPosition = temp_Ppos;

			if( temp_Ppos.y <= 0f )
			{
				// _IsActive only gates the sound; the visual steps run either way.
				if( _IsActive )
					MonoSingleton<SoundManager>.instance.PlayEFM( UEFFCLIP.EFF_SKILL_SLOW );
				
				temp_Ppos.y = 0f;
				_HandTrans.localPosition = temp_Ppos;

				_SlowEfrfObj.SetActive (true);
				_LineObj.SetActive (false);
			}
			else
			{
				yield return null;
				continue;
			}

			yield return new WaitForSeconds (1f);

			_HandTrans.localPosition = HandPos;
			_SlowEfrfObj.SetActive (false);
			_LineObj.SetActive (true);

			yield return new WaitForSeconds (1f);

			yield return null;
		}
	}
}
