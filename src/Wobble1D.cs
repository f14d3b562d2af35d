using UnityEngine;

/// <summary>
/// A smooth wobble within range, made of three sines with phase offsets off1..off3.
/// </summary>
public class Wobble1D
{
	public float speed = 1f;
	public float range = 1f;
	public float off1;
	public float off2;
	public float off3;

	private float _lastValue;
	private bool _started;

	private float Value()
	{
		float t = Time.time * speed * Mathf.PI * 2f;
		float sum = Mathf.Sin(t + off1 * Mathf.PI * 2f)
			+ Mathf.Sin(t * 1.7f + off2 * Mathf.PI * 2f)
			+ Mathf.Sin(t * 2.3f + off3 * Mathf.PI * 2f);
		return sum / 3f * range * 0.5f;
	}

	/// <summary>
	/// The change of the wobble since the last call (0 on the first).
	/// </summary>
	public float Delta()
	{
		float value = Value();
		float delta = _started ? value - _lastValue : 0f;
		_lastValue = value;
		_started = true;
		return delta;
	}
}
