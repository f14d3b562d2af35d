/*
 * Extends the player contract with read-only amplitude values and a settable amplitude array.
 */
using UnityEngine;

public interface IAudioReader : IAudioPlayer
{
	float amplitude { get; }
	float amplitudeNormalized { get; }
	float[] amplitudes { get; set; }
}
