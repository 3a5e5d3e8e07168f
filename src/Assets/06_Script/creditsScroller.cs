/*
 * After a 2 s wait, moves _Label up at 100 units per second from y = -1021 and jumps back on
 * reaching 1040, so one pass of 2061 units takes about 20.6 s; disabling resets the label.
 */
using UnityEngine;
using System.Collections;

public class creditsScroller : MonoBehaviour {

	public float textMaxOffset = 3500;
	public float scrollSpeed = -1;
	public Transform _Label;
	Vector3 temp_Initpos = new Vector3(0,-1021,0);
	Vector3 temp_Curpos = new Vector3(0,0,0);
	float temp_dTime = 0f;

	void OnEnable()
	{
		temp_Curpos = temp_Initpos;
		StartCoroutine(OnCreditAnimation());
	}
	void OnDisable()
	{
		_Label.localPosition = temp_Initpos;
	}

	private IEnumerator OnCreditAnimation()
	{
		yield return new WaitForSeconds(2f);
		while (true)
		{
			temp_dTime = Time.smoothDeltaTime;
			temp_Curpos.y += temp_dTime * 100;
			_Label.localPosition = temp_Curpos;
			if(temp_Curpos.y >= 1040f)
			{
				_Label.localPosition = temp_Initpos;
				temp_Curpos = temp_Initpos;
			}
			yield return null;
		}
	}
}
