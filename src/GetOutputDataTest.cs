/*
 * Reads 512 output samples from channel 0 once at start and logs each one.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class GetOutputDataTest : MonoBehaviour {

	void Start () {
		float[] samples = new float[512];
		GetComponent<AudioSource>().GetOutputData(samples, 0);
		
		for (int i = 0; i < samples.Length; i++) {
			Debug.Log(samples[i]);	
		}
	}
}
