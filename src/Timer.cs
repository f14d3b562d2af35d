using UnityEngine;

public class Timer
{
	public float duration = 1f;

	private float _startTime;

	public Timer() { }

	public Timer(float duration)
	{
		this.duration = duration;
	}

	public void Start()
	{
		_startTime = Time.time;
	}

	/// <summary>
	/// Progress from Start: 0 at the start, 1 once duration has passed.
	/// </summary>
	public float interpolator
	{
		get {
			if(duration <= 0f) return 1f;
			return Mathf.Clamp01((Time.time - _startTime) / duration);
		}
	}

	public bool isFinished { get { return Time.time - _startTime >= duration; } }
}
