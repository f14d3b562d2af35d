// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public sealed partial class AudioClip : Object {
	public int channels { get; set; }
	public int frequency { get; set; }
	public bool GetData(float[] data, int offsetSamples) { return default; }
	public float length { get; set; }
	public AudioDataLoadState loadState { get; set; }
	public int samples { get; set; }
}

}
