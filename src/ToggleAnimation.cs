using System;
using UnityEngine;

/// <summary>
/// Animates a value between 0 and 1 on the given MonoBehaviour: On moves it up at speedUp, Off down
/// at speedDown (units per second). Each step is reported to the callback.
/// </summary>
public class ToggleAnimation : SliderAnimation
{
	public ToggleAnimation(MonoBehaviour mono, Action<float> callback) : base(mono, callback)
	{
	}

	public void On() { Index(1); }

	public void Off() { Index(0); }
}
