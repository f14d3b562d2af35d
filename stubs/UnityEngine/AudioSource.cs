// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public sealed partial class AudioSource : Behaviour {
	public AudioClip clip { get; set; }
	public void GetOutputData(float[] samples, int channel) { }
	public bool loop { get; set; }
	public void Play() { }
	public bool playOnAwake { get; set; }
	public void Stop() { }
	public float time { get; set; }
}

}
