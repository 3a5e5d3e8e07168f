/*
 * Pulses a warning texture's material alpha between 0 and 1 at 3 units per second, about a third
 * of a second each way, and restarts on each enable. RemoveObj stops the pulse and hands the
 * object back to MapPoolManager.
 */
using UnityEngine;
using System.Collections;

public class WarnUI : MonoBehaviour {

	Material _Material;

	public GameObject _Texture;

	public bool _IsCreate;

	bool _IsFadeIn = true;

	void OnEnable()
	{
		if(_Material == null)
			_Material = _Texture.GetComponent<Renderer>().material;

		StartCoroutine("PlayUIAnimation");
	}

	private IEnumerator PlayUIAnimation()
	{
		Color temp_Color = Color.white;
		float temp_a = 0f;
		while (true)
		{
			if(_IsFadeIn)
			{
				temp_a += Time.smoothDeltaTime * 3;

				if(temp_a >= 1)
				{
					temp_a = 1;
					_IsFadeIn = false;
				}

				temp_Color.a = temp_a;
				_Material.SetColor("_Color", temp_Color);
			}
			else
			{
				// Alpha can dip below zero for one frame before the direction flips.
				temp_a -= Time.smoothDeltaTime * 3;

				temp_Color.a = temp_a;
				_Material.SetColor("_Color", temp_Color);

				if(temp_a <= 0)
				{
					_IsFadeIn = true;
				}
			}

			yield return null;
		}
	}

	private void RemoveObj()
	{
		StopCoroutine("PlayUIAnimation");

		MonoSingleton<MapPoolManager>.instance.Remove(gameObject,gameObject.name);
	}
}
