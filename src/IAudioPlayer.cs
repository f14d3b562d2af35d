/*
 * Contract for playable audio: clip and volume access, play, stop, clip disposal.
 */
using UnityEngine;
public interface IAudioPlayer
{
	bool isPlaying { get; }
	float volume { get; set; }
	AudioClip clip { get; set; }
	void Play();
	void Stop();
	void DestroyClip();
}
