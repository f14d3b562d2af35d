/*
 * Downloads a WAV file from the Assets path through a file URL and copies the whole decoded clip
 * into a float array.
 */
using UnityEngine;
using System.Collections;

public class SoundWWWGetDataTest : MonoBehaviour {

	IEnumerator Start() {
        string path = "File://" + Application.dataPath + "/Test Files/EA0101_Loop_6strings.wav";
		
        WWW download = new WWW(path);
        yield return download;
		bool threeD = false;
        bool stream = false;
        // Asks for a 2D, non-streamed clip so that every sample can be read.
        AudioClip clip = download.GetAudioClip(threeD, stream, AudioType.WAV);
        // Samples are interleaved, so the buffer needs one slot per sample per channel.
        float[] samples = new float[clip.samples * clip.channels];
        clip.GetData( samples, 0 );
		
	}

	void Update () {
	
	}
	
	void OnGUI() {
		
	}
	
}
