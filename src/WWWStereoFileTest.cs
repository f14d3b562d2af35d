/*
 * Loads an Ogg file from a TestFiles folder next to the Assets folder, logging download progress
 * each frame. It then logs the clip's channel count and loops it on the AudioSource.
 */
using UnityEngine;
using System.Collections;

public class WWWStereoFileTest : MonoBehaviour {

	IEnumerator Start () {
		string filePath = Application.dataPath + "/../TestFiles/Lead.ogg";
		
		WWW download = new WWW("file://" + filePath);
		
		while(!download.isDone) {
			Debug.Log("progress: " + download.progress);
            yield return 0;
        }
		
		AudioClip clip = download.audioClip;
		
		Debug.Log(clip.channels);
		
		
		GetComponent<AudioSource>().clip = clip;
		GetComponent<AudioSource>().loop = true;
		GetComponent<AudioSource>().Play();
	
	}
	
}
