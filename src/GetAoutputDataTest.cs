/*
 * Plays a looping clip and scales the object with a smoothed loudness value taken from the live
 * output. Every frame it reads 512 output samples from channel 0 and averages their absolute
 * values. It then rises at once to louder levels and eases down toward quieter ones.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class GetAoutputDataTest : MonoBehaviour {

	public AudioClip clip;
	private float energy;

	void Start () {
		GetComponent<AudioSource>().clip = clip;
		GetComponent<AudioSource>().loop = true;
		GetComponent<AudioSource>().Play();
	}
	
	
	void Update () {
		
		float[] samples = new float[512];
		GetComponent<AudioSource>().GetOutputData(samples, 0);
		
		float sampleStrength = 0;
		
		// Mean absolute amplitude, for example samples of 0.5 and -0.3 average to 0.4.
		for (int i = 0; i < samples.Length; i++) {
			sampleStrength += Mathf.Abs(samples[i]);
		}
		
		sampleStrength /= samples.Length;
		
		// Rises instantly but decays gradually. At 60 fps the factor is about 0.25, so energy 0.4
		// with a sample of 0.2 becomes 0.35.
		if(sampleStrength > energy) {
			energy = sampleStrength;
		} else {
			energy -= (energy - sampleStrength) * Time.deltaTime * 15;
		}
		
		// An energy of 0.35 gives a uniform scale of 7.
		transform.localScale = Vector3.one * energy * 20;
		
	}
}
