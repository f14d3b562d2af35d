// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

// Plays on no device: the play position follows Time.time, and the output data is read from the clip at that position.
public sealed partial class AudioSource : Behaviour {
	private AudioClip _clip;
	private bool _isPlaying;
	private float _offset;
	private float _startTime;
	private float _pitch = 1f;

	public AudioClip clip {
		get { return _clip; }
		set {
			Stop();
			_clip = value;
		}
	}
	public bool loop { get; set; }
	public bool playOnAwake { get; set; } = true;
	public float volume { get; set; } = 1f;
	public float pitch {
		get { return _pitch; }
		set {
			Rebase();
			_pitch = value;
		}
	}
	public bool isPlaying {
		get {
			Advance();
			return _isPlaying;
		}
	}
	public float time {
		get { return Advance(); }
		set {
			_offset = value;
			_startTime = Time.time;
		}
	}

	public void Play() {
		if (_clip is null) return;
		_startTime = Time.time;
		_isPlaying = true;
	}
	public void Stop() {
		_isPlaying = false;
		_offset = 0f;
	}

	// The latest samples.Length samples of one channel up to the play position, times volume.
	public void GetOutputData(float[] samples, int channel) {
		Array.Clear(samples, 0, samples.Length);
		float t = Advance();
		if (!_isPlaying || _clip.samples == 0) return;
		int frames = _clip.samples;
		int end = Math.Min((int)(t * _clip.frequency), frames);
		for (int i = 0; i < samples.Length; i++) {
			int frame = end - samples.Length + i;
			if (frame < 0) {
				if (!loop) continue;
				frame = (frame % frames + frames) % frames;
			}
			samples[i] = _clip.Sample(frame, channel) * volume;
		}
	}

	private void Rebase() {
		_offset = Advance();
		_startTime = Time.time;
	}

	// Returns the play position, stopping a finished non-looping source.
	private float Advance() {
		if (!_isPlaying) return _offset;
		float length = _clip.length;
		float t = _offset + (Time.time - _startTime) * _pitch;
		if (length <= 0f) return 0f;
		if (loop) return t % length;
		if (t < length) return t;
		Stop();
		return 0f;
	}
}

}
