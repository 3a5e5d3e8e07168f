/*
 * Drives two effects on a set of meshes. Init adds a disabled TweenScale that OnTweenScale and
 * OffTweenScale replay between unit and double scale over 0.1 s. OnStartingAnimation runs a
 * per-frame coroutine that eases every listed renderer's alpha toward 135/255 and every listed
 * transform's z scale from 140 toward 1. OffStartingAnimation stops that coroutine by the same
 * string name. temp_color and temp_Scale persist between runs, so a restart resumes from the last
 * values.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TitleObj : MonoBehaviour {

	public List<MeshRenderer> _mMeshrenderer;
	public List<Transform> _mObjTrans;

	public Vector2 touchpos;

	private TweenScale _tweenscale;

	private Color temp_color = new Color(0,0,0,0);
	private Vector3 temp_Scale;

	private void Start()
	{
		Init();
	}
	public void Init() {

		_tweenscale = gameObject.AddComponent<TweenScale>();

		SetTweenScale();

		temp_color.r = 0.9955556f;
		temp_color.g = 178 / 255f;
		temp_color.b = 74 / 255f;
		temp_color.a = 0;

		temp_Scale = new Vector3(140,140,140);
	}

	private void SetTweenScale()
	{
		_tweenscale.enabled = false;
	}

	public void OnTweenScale()
	{
		_tweenscale.from = Vector3.one;
		_tweenscale.to = new Vector3(2f, 2f, 2f);
		_tweenscale.duration = 0.1f;
		_tweenscale.style = UITweener.Style.Once;
		_tweenscale.enabled = true;
		_tweenscale.ResetToBeginning();
		_tweenscale.PlayForward();
	}

	public void OffTweenScale()
	{
		_tweenscale.to = Vector3.one;
		_tweenscale.from = new Vector3(2f, 2f, 2f);
		_tweenscale.duration = 0.1f;
		_tweenscale.style = UITweener.Style.Once;
		_tweenscale.enabled = true;
		_tweenscale.ResetToBeginning();
		_tweenscale.PlayForward();
	}

	public void ResetShadowAlpha()
	{
		temp_color.a = 0f;
		for(int i = 0; i < _mMeshrenderer.Count; ++i)
		{
			_mMeshrenderer[i].material.color = temp_color;
		}
	}

	public void OnStartingAnimation()
	{
		StartCoroutine("BlendingShadowAlpha");
	}

	public void OffStartingAnimation()
	{
		StopCoroutine("BlendingShadowAlpha");
	}

	private IEnumerator BlendingShadowAlpha()
	{
		float temp_a = 135 / 255f;
		float temp_Time = 0;
		while (true)
		{
			temp_Time = Time.smoothDeltaTime;
			temp_color.a = Mathf.Lerp(temp_color.a, temp_a, 0.5f * temp_Time);
			for(int i = 0; i < _mMeshrenderer.Count; ++i)
			{
				_mMeshrenderer[i].material.color = temp_color;
			}

			// With dt = 0.02 the step factor is 0.11, so z goes from 140 to 140 - 0.11*139 =
			// 124.71 on the first frame, while x and y stay at 140.
			temp_Scale.z = Mathf.Lerp(temp_Scale.z, 1f, 5.5f * temp_Time);
			for(int i = 0; i < _mObjTrans.Count; ++i)
			{
				_mObjTrans[i].localScale = temp_Scale;
			}
			yield return null;
		}
	}
}
