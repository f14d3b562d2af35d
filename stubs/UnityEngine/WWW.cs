// Stand-in for the engine: a plain replacement that lets the project's code run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public sealed partial class WWW {
	public WWW(string url) { }
	public AudioClip audioClip { get; set; }
	public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType) { return default; }
	public AudioClip GetAudioClipCompressed(bool threeD, AudioType audioType) { return default; }
	public bool isDone { get; set; }
	public float progress { get; set; }
	public string text { get; set; }
	public Texture2D texture { get; set; }
}

}
