/*
 * Pulses a renderer's material alpha while fading it in or out. Awake makes the colour transparent
 * and starts a one-second fade in. Each Update lerps fadeAlpha with the timer's interpolator and
 * multiplies it by a sine pulse. FadeIn and FadeOut restart the timer from the current alpha, so a
 * fade can reverse partway without a jump.
 */
using System;
using UnityEngine;

public class AlphaPulse : MonoBehaviour
{	
	public Action<float> OnFadeEndCallback;
	
	private Timer timer;
	
	private float fadeAlpha;

	private float startFadeAlpha;
	private float targetFadeAlpha;
	
	private bool isFading;
	
	// Use this for initialization
	private void Awake ()
	{
		timer = new Timer();
		
		GetComponent<Renderer>().material.color = new Color(1,1,1,0);
		
		FadeIn(1f);
	}
	
	// Update is called once per frame
	private void Update ()
	{
		if(isFading)
		{
			fadeAlpha = Mathf.Lerp(startFadeAlpha, targetFadeAlpha, timer.interpolator);
			
			if(timer.isFinished) {
				fadeAlpha = targetFadeAlpha;
				isFading = false;
				
				if(OnFadeEndCallback != null) OnFadeEndCallback(targetFadeAlpha);
			}
				
			
		}
		Color color = GetComponent<Renderer>().material.color;
		
		// The sine is mapped from -1..1 to 0..1, then to 0.5..1, so the pulse never dims below
		// half of fadeAlpha.
		float alphaMod = Mathf.Lerp(0.5f, 1f, Mathf.Sin(Time.time * 5) * 0.5f + 0.5f);
		
		GetComponent<Renderer>().material.color = new Color(color.r, color.g, color.b, alphaMod * fadeAlpha);
	}
	
	public void FadeIn(float duration)
	{
		startFadeAlpha = fadeAlpha;
		targetFadeAlpha = 1f;
		
		timer.duration = duration;
		timer.Start();
		
		isFading = true;
	}
	
	public void FadeOut(float duration)
	{
		startFadeAlpha = fadeAlpha;
		targetFadeAlpha = 0f;
		
		timer.duration = duration;
		timer.Start();
		
		isFading = true;
	}
}
