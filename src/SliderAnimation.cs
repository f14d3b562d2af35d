using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Animates a value towards the index given to Index on the given MonoBehaviour: up at speedUp,
/// down at speedDown (units per second). Each step is reported to the callback.
/// </summary>
public class SliderAnimation
{
	public float speedUp = 1f;
	public float speedDown = 1f;

	private MonoBehaviour _mono;
	private Action<float> _callback;
	private float _value;
	private float _target;
	private int _run;

	public SliderAnimation(MonoBehaviour mono, Action<float> callback)
	{
		_mono = mono;
		_callback = callback;
	}

	public void Index(int index)
	{
		_target = index;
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
