/*
 * Loads a Sound from a data directory under the project's Assets path with a coroutine, then loops
 * its clip. Start sets Global.isStudio before loading begins. The coroutine polls sound.isLoaded
 * once per frame, then hands sound.clip to the AudioSource.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AudioSource))]
public class SoundAmplitudesTest : MonoBehaviour {

	private Sound sound;
	private float perfectAudioTime;
	
	void Start () {
		
		Global.isStudio = true;
		
		// The coroutine is started by its name, so renaming LoadAndPlay means updating this
		// string.
		StartCoroutine("LoadAndPlay");
	}
	
	IEnumerator LoadAndPlay() {
		string testFileName = "superfly";
		sound = new Sound(testFileName + ".wav");
		
		
		string dataDirectoryPath = Application.dataPath + "/Tests/SoundAmplitudes/TestFiles/" + testFileName + "/data";
		sound.Load(this, dataDirectoryPath, new Progress("sound"));
		
		// Yields one frame per check until Load has finished.
		while(!sound.isLoaded) {
			yield return 0;
		}
		
		
		Debug.Log(sound.clip.name);
		
		
		
		GetComponent<AudioSource>().clip = sound.clip;
		GetComponent<AudioSource>().loop = true;
		GetComponent<AudioSource>().playOnAwake = false;
		GetComponent<AudioSource>().Play();
	
	}
	
	void Update () {
	}
}
