/*
 * Loops a booster tutorial. After a one-second wait, the hand rises from the origin. At y 250 it
 * stops, the booster effect replaces the line, and the booster sound plays only while _IsActive is
 * set. After one second everything resets, and there is another second's pause before the next
 * pass. Start runs Init before the coroutine so each pass begins from the reset state.
 */
using UnityEngine;
using System.Collections;

public class BoosterPage : MonoBehaviour {

	public Transform _HandTrans;

	public GameObject _BoosterEffObj;
	public GameObject _LineObj;

	Vector3 HandPos = new Vector3 (0f, 0f, 0f);
	Vector3 temp_Ppos = new Vector3 ();

	public bool _IsActive;

	void Start () {

		Init ();

		StartCoroutine (OnBoosterTutorial());
	}

	public void Init()
	{
		_IsActive = true;

		_HandTrans.localPosition = HandPos;
		_BoosterEffObj.SetActive (false);
		_LineObj.SetActive (true);
	}

	// 손가락이 위로 밀면 부스터
	public IEnumerator OnBoosterTutorial()
	{
		yield return new WaitForSeconds (1f);

		while (true) {
			temp_Ppos = _HandTrans.localPosition;
			// At 300 units per second, the hand takes about 250 / 300 ≈ 0.83 s to reach the top.
			temp_Ppos.y += Time.smoothDeltaTime * 300f;
			_HandTrans.localPosition = temp_Ppos;

			if( temp_Ppos.y >= 250f )
			{
				if( _IsActive )
					MonoSingleton<SoundManager>.instance.PlayEFM( UEFFCLIP.EFF_SKILL_BOOSTER );

				temp_Ppos.y = 250f;
				_HandTrans.localPosition = temp_Ppos;

				_BoosterEffObj.SetActive (true);
				_LineObj.SetActive (false);
			}
			else
			{
				yield return null;
				continue;
			}

			yield return new WaitForSeconds (1f);

			_HandTrans.localPosition = HandPos;
			_BoosterEffObj.SetActive (false);
			_LineObj.SetActive (true);

			yield return new WaitForSeconds (1f);
		}
	}
}
