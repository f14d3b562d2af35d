/*
 * Provides Play and Stop buttons, a loop toggle and a time / length readout for the attached
 * AudioSource.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundLoopTest : MonoBehaviour {

	void Start () {
		GetComponent<AudioSource>().Play();
	}
	
	void OnGUI() {
		if(GUILayout.Button("Play")) {
			GetComponent<AudioSource>().Play();
		}
		
		if(GUILayout.Button("Stop")) {
			GetComponent<AudioSource>().Stop();
		}
		
		// The toggle starts from the source's current loop flag. GUI.changed then writes the flag
		// back only after an interaction.
		bool loop = GUILayout.Toggle(GetComponent<AudioSource>().loop, "loop");
		
		if(GUI.changed) {
			GetComponent<AudioSource>().loop = loop;
		}
		
		GUILayout.Label(GetComponent<AudioSource>().time + " / " + GetComponent<AudioSource>().clip.length);
	
	}
}
