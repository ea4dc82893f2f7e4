/*
 * FadeIn and FadeOut both only wait _fadeTime seconds of real time, a frame at a time, then call
 * onFaded; nothing is drawn.
 */
using UnityEngine;
using System;
using System.Collections;

public class CameraFader : MonoBehaviour
{
	[SerializeField]
	private float _fadeTime = 0.5f;
	
	public void FadeIn(Action onFaded)
	{
		StartCoroutine(Fade(onFaded));
	}
	
	public void FadeOut(Action onFaded)
	{
		StartCoroutine(Fade(onFaded));
	}
	
	private IEnumerator Fade(Action onFaded)
	{
		float end = Time.realtimeSinceStartup + _fadeTime;
		while(Time.realtimeSinceStartup < end)
		{
			yield return null;
		}
		onFaded();
	}
}
