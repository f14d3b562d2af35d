using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Animates a value between 0 and 1 on the given MonoBehaviour: On moves it up at speedUp, Off down
/// at speedDown (units per second). Each step is reported to the callback.
/// </summary>
public class ToggleAnimation
{
	public float speedUp = 1f;
	public float speedDown = 1f;

	private MonoBehaviour _mono;
	private Action<float> _callback;
	private float _value;
	private float _target;
	private int _run;

	public ToggleAnimation(MonoBehaviour mono, Action<float> callback)
	{
		_mono = mono;
		_callback = callback;
	}

	public void On() { AnimateTo(1f); }

	public void Off() { AnimateTo(0f); }

	private void AnimateTo(float target)
	{
		_target = target;
		_mono.StartCoroutine(Animate(++_run));
	}

	// A newer call's coroutine takes over: the older one stops at its next step.
	private IEnumerator Animate(int run)
	{
		while(run == _run && _value != _target) {
			float step = (_target > _value ? speedUp : speedDown) * Time.deltaTime;
			_value = System.Math.Abs(_target - _value) <= step ? _target : _value + (_target > _value ? step : -step);
			_callback(_value);
			yield return null;
		}
	}
}
